/*
 * Base class for player abilities. Subclass constructors set player and the ability level, then
 * call SetupAbility, which sends the level to one Level method to fill in cooldown, duration and
 * extras. Each frame the owner calls Update, which counts down the cooldown, calls Deactivate once
 * the duration passes, and recomputes a keyboard aim point in front of the player. Activate and
 * Deactivate are hooks that subclasses override.
 */
using UnityEngine;

public class Ability  
{
    protected float cooldown;
    protected float duration;
    protected float timeAbilityUsed;

    /// <summary>
    /// Starts equal to cooldown and is only recomputed while above zero. Once it reaches zero or
    /// below it stays there until StartCooldown runs again.
    /// </summary>
    protected float cooldownRemaining;

    protected PlayerController player;
    protected bool activated;

    protected Vector3 keyboardTargetPos;
    protected float keyboardTargetDistance;
    protected float keyboardTargetDistanceMax;
    protected float keyboardTargetDistanceMid;
    protected float keyboardTargetDistanceMin;

    protected int abilityLevel;

    //Abilitys with targeting should set pauseOnActivate to true so when thier button is clicked this will also pause the game and unpause on targeting completion.
    protected bool pauseOnActivate;
    protected GameObject targetParticals;
    protected ParticleSystem targetParticleSystem;
    protected bool validTarget;

    /// <summary>
    /// Found once, when each ability is created. Every ability updates whichever
    /// ActivateAbilityButton this call returns.
    /// </summary>
    protected ActivateAbilityButton abilityButton = GameObject.FindObjectOfType<ActivateAbilityButton>();

    public bool PauseOnActivate()
    {
        return pauseOnActivate;
    }


    public virtual void Update()
    {
        if (cooldownRemaining > 0)
        {
            // Example: cooldown 15 used at fixedTime 100 gives 5 at time 110. After 115 the value
            // drops to zero or below, and the next Update marks the button ready.
            cooldownRemaining = timeAbilityUsed + cooldown - Time.fixedTime;
        }
        else
        {
            abilityButton.SetReady(true);
        }

        // as soon as duration is ended deactivate the ability.
        if (timeAbilityUsed + duration <= Time.fixedTime && activated)
        {
            Deactivate();
            activated = false;
        }

        if (Input.GetKey(KeyCode.Alpha1))
        {
            keyboardTargetDistance = keyboardTargetDistanceMin;
        }
        else if (Input.GetKey(KeyCode.Alpha2))
        {
            keyboardTargetDistance = keyboardTargetDistanceMid;
        }
        else if (Input.GetKey(KeyCode.Alpha3))
        {
            keyboardTargetDistance = keyboardTargetDistanceMax;
        }
        // Example: Blink's middle distance of 3 puts the point 3 units along the player's forward
        // direction. The ray drawn below is only a debug aid.
        keyboardTargetPos = player.gameObject.transform.position + player.gameObject.transform.forward * keyboardTargetDistance;
        Vector3 raycastStartPos = new Vector3(keyboardTargetPos.x, 1, keyboardTargetPos.z);
        Debug.DrawRay(raycastStartPos, Vector3.down, Color.green);
    }

    public void StartCooldown()
    {
        abilityButton.SetReady(false);
        timeAbilityUsed = Time.fixedTime;
        // Because timeAbilityUsed was just set to the current time, this equals cooldown.
        cooldownRemaining = timeAbilityUsed + cooldown - Time.fixedTime;
    }

    public virtual void Activate()
    {

    }


    public virtual void Deactivate()
    {

    }

   

    protected void SetupAbility(int level)
    {
        // A level outside 1 to 5 runs no Level method, so cooldown and duration keep whatever the
        // constructor left, which is 0 unless it set them.
        switch (level)
        {
            case 1:
                Level1();
                break;
            case 2:
                Level2();
                break;
            case 3:
                Level3();
                break;
            case 4:
                Level4();
                break;
            case 5:
                Level5();
                break;
            default:
                break;
        }
    }

 
    protected virtual void Level1()
    {

    }
    protected virtual void Level2()
    {

    }
    protected virtual void Level3()
    {

    }
    protected virtual void Level4()
    {

    }
    protected virtual void Level5()
    {

    }

    public float GetRemainingCooldown()
    {
        return cooldownRemaining;
    }
   
}
