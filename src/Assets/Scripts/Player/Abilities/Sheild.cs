/*
 * Makes the player invincible for 7.5 to 10 seconds, with cooldowns from 30 down to 20. Activate
 * turns invincibility on and starts the cooldown, and the base Update calls Deactivate to turn it
 * off when the duration ends. An emergency entry point fires the same activation only at level 5.
 */
using UnityEngine;

public class Sheild : Ability
{
    private bool emergencySheild;

    public Sheild(GameObject _player)
    {
        player = _player.GetComponent<PlayerController>();
        abilityLevel = GameControl.control.GetAbilityLevel("sheild");
        SetupAbility(abilityLevel);
    }
   
    protected override void Level1()
    {
        duration = 7.5f;
        cooldown = 30;
        emergencySheild = false;

    }

    protected override void Level2()
    {
        duration = 7.5f;
        cooldown = 25;
        emergencySheild = false;

    }
    protected override void Level3()
    {
        duration = 10;
        cooldown = 25;
        emergencySheild = false;

    }
    protected override void Level4()
    {
        duration = 10;
        cooldown = 20;
        emergencySheild = false;

    }
    protected override void Level5()
    {
        duration = 10;
        cooldown = 20;
        emergencySheild = true;

    }

    /// <summary>
    /// Does nothing below level 5 or while on cooldown. Otherwise it behaves exactly like a normal
    /// activation.
    /// </summary>
    public void ActivateEmergencySheild()
    {
        if (emergencySheild && cooldownRemaining <= 0)
        {
            Activate();
        }
    }
    public override void Activate()
    {
        if (cooldownRemaining <= 0)
        {
            activated = true;
            player.SetIsInvincible(true);
            StartCooldown();
        }
    }

    public override void Deactivate()
    {
        player.SetIsInvincible(false);
    }
}
