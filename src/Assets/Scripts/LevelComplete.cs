/*
 * Handles the level's exit teleport. It starts locked with its particle effect stopped, and
 * unlocks either immediately on the first level or once enough glowstones are collected. When the
 * player enters it while unlocked, progress is advanced, the time and ability experience are
 * recorded and saved, and the victory menu opens. A ghost entering it defeats the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelComplete : MonoBehaviour {


    private LevelTimer timer;
    private GameObject player;
    private GameObject ghost;
    private bool m_unlocked;

    private ParticleSystem m_openParticals;

    // Use this for initialization
    void Awake ()
    {
        timer = GameObject.FindGameObjectWithTag("LevelTimer").GetComponent<LevelTimer>();

        player = GameObject.FindGameObjectWithTag("Player");
        ghost = GameObject.FindGameObjectWithTag("Ghost");
        m_unlocked = false;

        SetupParticals();
    }

    private void SetupParticals()
    {
        // Requires a ParticleSystem on the same object. It is stopped so the effect only shows
        // once the exit unlocks.
        m_openParticals = gameObject.GetComponent<ParticleSystem>();
        m_openParticals.playOnAwake = false;

        if (m_openParticals.isPlaying)
        {
            m_openParticals.Stop();
        }

        // Build index 1 in normal mode, and the first endless level, need no glowstones.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            UnlockExit();
        }

        if (GameControl.control.endlessMode && GameControl.control.endlessLevelReached == 1)
        {
            UnlockExit();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // A player entering while the exit is still locked is ignored.
        if(other.gameObject == player && m_unlocked == true)
        {

            if (GameControl.control.endlessMode)
            {
                // Progress only advances when the finished level is at or beyond the highest
                // reached. Replaying an earlier level changes nothing.
                if (GameControl.control.levelSelected >= GameControl.control.endlessLevelReached)
                {
                    GameControl.control.endlessLevelReached++;
                }
            }
            else
            {
                if (GameControl.control.levelSelected >= GameControl.control.levelReached)
                {
                    GameControl.control.levelReached++;
                }
            }

            GameControl.control.SetCompleationTime(timer.GetTimeElapsed());
            // The last selected ability gains 1 experience. If it is null or unknown,
            // GetAbilityIndex gives -1 and nothing changes.
            GameControl.control.AddAbilityExp(GameControl.control.GetLastAbilitySelected(), 1);
            GameControl.control.Save();
            MenuHandler.menuHandler.DisplayMenuFromTag("VictoryMenu");
        }

        if (other.gameObject.tag == "Ghost")
        {
            GameControl.control.PlayerDefeated("The ghost reached the teliport.");
        }
    }

    public void GlowstoneCollected()
    {
        // Unlocks only once, even if this is called after every later pickup.
        if (GameControl.control.pickupsCollected >= GameControl.control.pickupsRequired)
        {
            if (m_unlocked == false)
            {
                UnlockExit();
            }
        }
    }

    public void UnlockExit()
    {
        m_openParticals.Play();
        m_unlocked = true;
    }

}
