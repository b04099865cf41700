/*
 * Temporarily raises the player's speed by a fraction of base speed, from 60% at level 1 to 80% at
 * level 5. Activate adds the boost and starts the cooldown. The base Update calls Deactivate once
 * the duration passes, and Deactivate subtracts the same amount.
 */
using UnityEngine;

public class Boost :Ability
{
    private float speedBoost;

    public Boost(GameObject _player)
    {
        // player must be set before SetupAbility, because each Level method reads the player's
        // base speed.
        player = _player.GetComponent<PlayerController>();
        abilityLevel = GameControl.control.GetAbilityLevel("boost");
        SetupAbility(abilityLevel);
    }
   
    protected override void Level1()
    {
        // Computed once, so the same value is added and removed. Example: base speed 5 at level 3
        // adds 3.5 for 6 seconds.
        speedBoost = player.GetBasePlayerSpeed() * 0.6f;
        duration = 5;
        cooldown = 15;

    }

    protected override void Level2()
    {
        speedBoost = player.GetBasePlayerSpeed()*0.6f;
        duration = 6;
        cooldown = 15;

    }
    protected override void Level3()
    {
        speedBoost = player.GetBasePlayerSpeed()*0.7f;
        duration = 6;
        cooldown = 15;

    }
    protected override void Level4()
    {
        speedBoost = player.GetBasePlayerSpeed()*0.7f;
        duration = 7;
        cooldown = 15;

    }
    protected override void Level5()
    {
        speedBoost = player.GetBasePlayerSpeed()*0.8f;
        duration = 8;
        cooldown = 15;

    }

    public override void Activate()
    {
        if (cooldownRemaining <= 0)
        {
            activated = true;
            StartCooldown();
            player.ChangeSpeed(speedBoost);
        }
    }

    public override void Deactivate()
    {
        player.ChangeSpeed(-speedBoost);
    }
}
