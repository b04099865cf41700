/*
 * Spawns a guide orb whose lifetime equals this ability's level duration, from 5 to 10 seconds.
 * Activate creates the orb from a prefab and calls its two-argument Setup, and the orb then moves
 * and expires on its own.
 */
using UnityEngine;

public class Guide : Ability
{
    private bool revealsInvisibleUnits;
    private InvisiBot[] m_invisiBots;

    public Guide(GameObject _player)
    {
        player = _player.GetComponent<PlayerController>();
        // The level is read from the "flares" entry, so the guide's durations follow the flares
        // level.
        abilityLevel = GameControl.control.GetAbilityLevel("flares");
        SetupAbility(abilityLevel);
        // Always false, and m_invisiBots is never filled, so the orb gets the overload without
        // reveal data.
        revealsInvisibleUnits = false;
    }

    protected override void Level1()
    {
        duration = 5;
        cooldown = 15;

    }

    protected override void Level2()
    {
        duration = 6;
        cooldown = 15;

    }
    protected override void Level3()
    {
        duration = 7.5f;
        cooldown = 15;




    }
    protected override void Level4()
    {
        duration = 7.5f;
        cooldown = 15;

    }
    protected override void Level5()
    {
        duration = 10;
        cooldown = 15;

    }
   

    public override void Activate()
    {
        if (cooldownRemaining <= 0)
        {
            activated = true;
            StartCooldown();
            GameObject guideObj = (GameObject)GameObject.Instantiate(Resources.Load("PLayer/Guide Orb"));
            GuideOrb orb = guideObj.GetComponent<GuideOrb>();
            // Setup must run right after instantiation, because the orb stamps its spawn time
            // there.
            orb.Setup(duration, revealsInvisibleUnits);
        }
    }
}
