/*
 * Click-to-teleport ability. Activate only arms a targeting mode. Each Update then raycasts from
 * the mouse and colours a marker green over a GridSegment and red elsewhere. A left click on a
 * valid target moves the player to that segment's centre, plays start and end particles, starts
 * the cooldown and resumes the game. Because pauseOnActivate is true, activating the ability
 * pauses the game until targeting ends or Deactivate is called.
 */
using UnityEngine;

public class Blink : Ability
{
  
    /// <summary>
    /// Set from level 3 upward. Level 5 also sets emergencyBlink.
    /// </summary>
    private bool blinkBack;
    private bool emergencyBlink;

    private GameObject m_endParticals;
    private GameObject m_startParticals;

    private ParticleSystem m_startParticleSystem;
    private ParticleSystem m_endParticalSystem;

    /// <summary>
    /// True while the ability waits for a target click. It is set by Activate and cleared by a
    /// successful click or by Deactivate.
    /// </summary>
    private bool teliportPause;


    public Blink(GameObject _player)
    {

        player = _player.GetComponent<PlayerController>();

        pauseOnActivate = true;

        abilityLevel = GameControl.control.GetAbilityLevel("blink");
        SetupAbility(abilityLevel);

        // Keyboard aim distances that the base Update switches between with keys 1, 2 and 3. The
        // default is the middle value, 3 units ahead of the player.
        keyboardTargetDistanceMin = 2;
        keyboardTargetDistanceMid = 3;
        keyboardTargetDistanceMax = 4;
        keyboardTargetDistance = keyboardTargetDistanceMid;

        // Particle objects are created once, when the ability is built, and are moved into place
        // on each teleport.
        m_endParticals = (GameObject)GameObject.Instantiate(Resources.Load("Particals/Blink End"));
        m_endParticalSystem = m_endParticals.GetComponent<ParticleSystem>();

        m_startParticals = (GameObject)GameObject.Instantiate(Resources.Load("Particals/Blink Start"));
        m_startParticleSystem = m_startParticals.GetComponent<ParticleSystem>();

        targetParticals = (GameObject)GameObject.Instantiate(Resources.Load("Particals/Blink Target"));
        targetParticleSystem = targetParticals.GetComponentInChildren<ParticleSystem>();
        validTarget = false;
    }

    protected void EmergencyBlink()
    {
        if (emergencyBlink)
        {
        }
    }

    protected override void Level1()
    {
        cooldown = 20;
        duration = 5;
    }

    protected override void Level2()
    {
        cooldown = 17;
        duration = 5;
    }

    protected override void Level3()
    {
        cooldown = 17;
        blinkBack = true;
        duration = 7.5f;
    }
    protected override void Level4()
    {
   
        cooldown = 15;
        blinkBack = true;
        duration = 10;

    }

    protected override void Level5()
    {
        cooldown = 15;
        blinkBack = true;
        emergencyBlink = true;
        duration = 10;

    }

    private void Teliport(RaycastHit hit)
    {
        m_startParticals.transform.position = player.transform.position;
        m_startParticleSystem.Play();
        // The player lands at the x and z of the hit segment's transform, not the exact hit point,
        // which snaps the player to the grid cell's centre. The height comes from
        // player.GetYPos().
        Vector3 pos = new Vector3(hit.collider.gameObject.transform.position.x, player.GetYPos(), hit.collider.gameObject.transform.position.z);
        player.gameObject.transform.position = pos;
        m_endParticals.transform.position = pos;
        m_endParticalSystem.Play();
        StartCooldown();
        MenuHandler.menuHandler.Resume();
    }

    private void Teliport(Vector3 targetPos)
    {
        // Casts straight down from height 1 at the target's x and z. Only a GridSegment hit
        // teleports the player; any other hit or a miss leaves the player where they are.
        Vector3 start = new Vector3(targetPos.x, 1, targetPos.z);
        RaycastHit hit = new RaycastHit();
        // The mask is inverted, so the ray hits every layer except layer 8.
        int layerMask = 1 << 8;
        layerMask = ~layerMask;
        if (Physics.Raycast(start, Vector3.down, out hit, Mathf.Infinity, layerMask))
        {
            if (hit.collider.gameObject.tag == "GridSegment")
            {
                m_startParticals.transform.position = player.transform.position;
                m_startParticleSystem.Play();
                Vector3 pos = new Vector3(hit.collider.gameObject.transform.position.x, player.GetYPos(), hit.collider.gameObject.transform.position.z);
                player.gameObject.transform.position = pos;
                m_endParticals.transform.position = pos;
                m_endParticalSystem.Play();
                StartCooldown();
                MenuHandler.menuHandler.Resume();
            }
        }
    }

    public override void Activate()
    {
        // The call does nothing while the cooldown is running. Otherwise the cooldown starts only
        // when a teleport actually happens.
        if (cooldownRemaining <= 0)
        {
            teliportPause = true;
        }
    }

    public override void Deactivate()
    {
        targetParticleSystem.Stop();
        teliportPause = false;
        MenuHandler.menuHandler.Resume();
    }

    public override void Update()
    {
        base.Update();
        if (teliportPause)
        {
            targetParticleSystem.Play();
            Ray checkRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            int layerMask = 1 << 8;
            layerMask = ~layerMask;
            // Reset every frame, so a click on a frame where the ray misses or hits anything but a
            // GridSegment does nothing.
            validTarget = false;

            if (Physics.Raycast(checkRay, out hit, 25, layerMask))
            {
                Vector3 newPos = new Vector3(hit.point.x, hit.point.y+1, hit.point.z);
                // The marker moves at most 1 unit per frame toward a point 1 unit above the hit,
                // so it trails the cursor smoothly.
                targetParticals.transform.position = Vector3.MoveTowards(targetParticals.transform.position,newPos,1);
                if (hit.collider.gameObject.tag == "GridSegment")
                {
                    targetParticleSystem.startColor = Color.green;
                    validTarget = true;
                }
                else
                {
                    targetParticleSystem.startColor = Color.red;
                    validTarget = false;
                }
            }

            if (Input.GetMouseButtonDown(0) && validTarget)
            {
                teliportPause = false;
                targetParticleSystem.Stop();
                // Uses this frame's raycast result, which is the same hit that set validTarget.
                Teliport(hit); ;
            }
        }
       
    }

    

}
