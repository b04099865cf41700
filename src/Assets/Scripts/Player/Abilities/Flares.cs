/*
 * Targeted flare launch. Activate arms targeting. Each Update then raycasts from the mouse and
 * shows a marker at whatever the ray hits. A left click launches a Player Flare over the hit
 * object's centre, passes it the level's lifetime and reveal settings, resumes the game and starts
 * the cooldown. From level 3, flares are told to reveal InvisiBots within 2 to 4 units.
 */
using UnityEngine;

public class Flares : Ability
{

    private float flareLifeTime;
    private bool revealsInvisibleUnits;


    private bool flarePause;
    private InvisiBot[] m_invisiBots;
    private float revealRange;


    public Flares(GameObject _player)
    {
        pauseOnActivate = true;
        player = _player.GetComponent<PlayerController>();
        // The Level methods never set duration, so it stays 5 at every level.
        duration = 5;
        abilityLevel = GameControl.control.GetAbilityLevel("flares");
        SetupAbility(abilityLevel);

        //particals
        targetParticals = (GameObject)GameObject.Instantiate(Resources.Load("Particals/Blink Target"));
        targetParticleSystem = targetParticals.GetComponentInChildren<ParticleSystem>();

        keyboardTargetDistanceMin = 0;
        keyboardTargetDistanceMid = 2.5f;
        keyboardTargetDistanceMax = 5;
        keyboardTargetDistance = keyboardTargetDistanceMid;

        validTarget = false;

        // Captured once at construction, so only InvisiBots present then are handed to flares.
        m_invisiBots = GameObject.FindObjectsOfType<InvisiBot>();
    }

    protected override void Level1()
    {
       
        flareLifeTime = 10;
        cooldown = 5;
        revealsInvisibleUnits = false;
        revealRange = 0;

    }

    protected override void Level2()
    {
        flareLifeTime = 10;
        cooldown = 4.5f;
        revealsInvisibleUnits = false;
        revealRange = 0;


    }
    protected override void Level3()
    {
        flareLifeTime = 12;
        cooldown = 4;
        revealsInvisibleUnits = true;
        revealRange = 2;
    }
    protected override void Level4()
    {
    
        flareLifeTime = 12;
        cooldown = 3.5f;
        revealsInvisibleUnits = true;
        revealRange = 3;

    }
    protected override void Level5()
    {
        flareLifeTime = 12;
        cooldown = 3;
        revealsInvisibleUnits = true;
        revealRange = 4;

    }


    private void LaunchFlairs(RaycastHit hit)
    {
        // The flare is placed at the hit object's x and z at a fixed height of 2, not at the exact
        // hit point.
        Vector3 pos = new Vector3(hit.collider.gameObject.transform.position.x, 2, hit.collider.gameObject.transform.position.z);
        GameObject flareObj = (GameObject)GameObject.Instantiate(Resources.Load("Player/Player Flare"));
        PlayerFlare playerFlare = flareObj.GetComponent<PlayerFlare>();
        playerFlare.Launch(flareLifeTime,pos,revealsInvisibleUnits,m_invisiBots,revealRange);
        MenuHandler.menuHandler.Resume();
    }

    public override void Update()
    {
        base.Update();
        if (flarePause)
        {
            targetParticleSystem.Play();

            Ray checkRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            int layerMask = 1 << 8;
            layerMask = ~layerMask;
            // Unlike Blink, any hit on an unmasked layer counts as a valid target.
            validTarget = false;

            if (Physics.Raycast(checkRay, out hit, 25, layerMask))
            {
                Vector3 newPos = new Vector3(hit.point.x, hit.point.y + 1, hit.point.z);
                targetParticals.transform.position = Vector3.MoveTowards(targetParticals.transform.position, newPos, 1);
                targetParticleSystem.startColor = Color.green;
                validTarget = true;
            }

            if (Input.GetMouseButtonDown(0) && validTarget)
            {
                flarePause = false;
                targetParticleSystem.Stop();
                LaunchFlairs(hit); ;
                // The cooldown starts only after a successful launch, so arming targeting alone
                // costs nothing.
                StartCooldown();
            }
        }
    }

    public override void Activate()
    {
        if (cooldownRemaining <= 0)
        {
            flarePause = true;
        }
    }
   
    
}
