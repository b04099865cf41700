/*
 * Keeps one persistent music player that switches audio mixer snapshots to match the game state.
 * All attached AudioSources play continuously from Start, and Update chooses which snapshot mixes
 * them. Scene 0 gets the menu mix. Later scenes get detected or undetected from the enemy
 * controller's sighting, or defeat and victory from the current menu's tag. m_current records the
 * last snapshot so each transition starts only once.
 */
using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicHandler : MonoBehaviour
{
    public static MusicHandler musicHandler;

    public AudioMixerSnapshot undetected;
    public AudioMixerSnapshot detected;
    public AudioMixerSnapshot menu;
    public AudioMixerSnapshot defeat;
    public AudioMixerSnapshot victory;

    public AudioClip[] undetectedClips;
    public AudioClip[] detectedClips;

    AudioMixerSnapshot m_current;

    float m_fastTransitionTime;
    float m_slowTransitionTime;
    float m_quarterNote;

    public float bpm = 128f;

    AudioSource[] m_audioScources;
    bool m_isMuted;

    private void Awake()
    {
        if (musicHandler == null)
        {
            // The first instance survives scene loads; later copies destroy themselves so the
            // music is not doubled.
            DontDestroyOnLoad(gameObject);
            musicHandler = this;
            m_audioScources = GetComponents<AudioSource>();
        }
        else if (musicHandler != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        foreach(AudioSource source in m_audioScources)
        {
            source.Play();
        }
        m_current = menu;

        // At the default 128 bpm a quarter note is 0.46875 s, so fast transitions take that long
        // and slow ones take 7.5 s.
        m_quarterNote = 60.0f / bpm;
        m_fastTransitionTime = m_quarterNote;
        m_slowTransitionTime = m_quarterNote * 16;
    }

    public void SetClips()
    {
        // Dark levels use the second clip of each array. Source 0 gets the undetected clip and
        // source 1 the detected clip, and both restart from the beginning.
        if (GameControl.control.levelType == "Dark")
        {
            m_audioScources[0].clip = undetectedClips[1];
            m_audioScources[1].clip = detectedClips[1];
        }
        else
        {
            m_audioScources[0].clip = undetectedClips[0];
            m_audioScources[1].clip = detectedClips[0];
        }
        m_audioScources[0].Play();
        m_audioScources[1].Play();
    }
    void Update()
    {
        Scene scene = SceneManager.GetActiveScene();
        if (scene.buildIndex >= 1) // Everything > 0. If it's in the menu then it won't apply.
        {
            // Reads the active menu from MenuHandler, so a menu must be current in every level
            // scene.
            string menuTag = MenuHandler.menuHandler.CurrentMenu.gameObject.tag;
            bool levelOver = menuTag == "DefeatMenu" || menuTag == "VictoryMenu";
            // Sighting changes are ignored once the level is over, so the defeat or victory mix is
            // not overridden.
            if (!levelOver && EnemyControler.enemyControl.PlayerSighted() && m_current != detected) // if detected
            {
                Transition(detected, m_fastTransitionTime);
            }
            if (!levelOver && !EnemyControler.enemyControl.PlayerSighted() && m_current != undetected) // if undetected
            {
                Transition(undetected, m_slowTransitionTime);
            }

            if (menuTag == "DefeatMenu" && m_current != defeat) // if defeat
            {
                Transition(defeat, m_fastTransitionTime);
            }
            if (menuTag == "VictoryMenu" && m_current != victory) // if victory
            {
                Transition(victory, m_fastTransitionTime);
            }
        }
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (m_current != menu) // if menu
            {
                Transition(menu, m_fastTransitionTime);
            }
        }
    }

    public void Transition(AudioMixerSnapshot snapshot, float time)
    {
        snapshot.TransitionTo(time);
        m_current = snapshot;
    }

    public void SetIsMuted(bool muted)
    {
        m_isMuted = muted;
        if (m_isMuted)
        {
            foreach(AudioSource audioSource in m_audioScources)
            {
                audioSource.mute = true;
            }
        }
        else
        {
            foreach (AudioSource audioSource in m_audioScources)
            {
                audioSource.mute = false;
            }
        }
    }

    public bool IsMuted()
    {
        return m_isMuted;
    }
}
