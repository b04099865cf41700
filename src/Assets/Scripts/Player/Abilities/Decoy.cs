/*
 * Spawns one to three decoys, depending on level, each time it comes off cooldown. Nothing is
 * overridden for deactivation, so this class never removes the decoys.
 */
using UnityEngine;

public class Decoy : Ability
{
    private int decoyAmount;
  
    public Decoy(GameObject _player)
    {
        player = _player.GetComponent<PlayerController>();
        abilityLevel = GameControl.control.GetAbilityLevel("decoy");
        SetupAbility(abilityLevel);
    }
    protected override void Level1()
    {
        duration = 10;
        cooldown = 15;
        decoyAmount = 1;
    }

    protected override void Level2()
    {
        duration = 11;
        cooldown = 15;
        decoyAmount = 1;

    }
    protected override void Level3()
    {
        duration = 11;
        cooldown = 15;
        decoyAmount = 2;

    }
    protected override void Level4()
    {
        duration = 12;
        cooldown = 15;
        decoyAmount = 2;

    }
    protected override void Level5()
    {
        duration = 12;
        cooldown = 15;
        decoyAmount = 3;

    }
    public override void Activate()
    {
        if (cooldownRemaining <= 0)
        {
            activated = true;
            StartCooldown();
            for(int i = 0;i< decoyAmount; i++)
            {
                // Loads the resource named "Decoy" with no position set, so each copy appears at
                // the prefab's own transform.
                GameObject.Instantiate(Resources.Load("Decoy"));
            }
           
        }
    }
}
