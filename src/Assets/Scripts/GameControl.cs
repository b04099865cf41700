/*
 * Holds player progress in one persistent object across scenes. It tracks levels reached, best
 * times and six abilities with their level and experience, plus per-level rules such as level type
 * and glowstones required. Awake keeps the first instance, loads playerdata.dat through a
 * restricted binder, then fills in defaults for anything missing. OnLevelWasLoaded prepares each
 * non-menu level in normal mode. Save and Load convert ability experience to and from plain int
 * arrays held in PlayerData.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{
    private float[] levelTimes;
    private int[] abilityLevels;
    /// <summary>
    /// Per ability, x is the experience collected so far and y is the amount needed for the next
    /// level.
    /// </summary>
    private Vector2[] abilityExperiencePoints;
    private string lastAbilitySelected;
    /// <summary>
    /// The ghost, dark and explosion lists share no number, so at most one level type matches a
    /// given level.
    /// </summary>
    private ArrayList ghostLevels = new ArrayList { 5, 15, 25, 35, 45, 55, 65, 75 };
    private ArrayList darkLevels = new ArrayList { 7, 17, 27, 37, 47, 57, 67, 77 };
    private ArrayList explosionLevels = new ArrayList { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
    private float pauseTime = 0;
    private CollectablesHandler collectablesHandler;
    private GameObject player;
    private int maxLevel = 25;
    

    /// <summary>
    /// The single live instance that the other scripts reach through GameControl.control.
    /// </summary>
    public static GameControl control;
    public bool exitAttemt;
    public bool endlessMode = false;
    public string levelType;

    public bool paused = true;
    public int levelReached;
    public int endlessLevelReached;
    public int levelSelected;

    public int pickupsCollected;
    public int pickupsRequired;
    public bool allpickupsCollected;

    public bool keyboardControls = false;


    void Awake()
    {
        // The first instance survives scene loads. A later copy, such as one placed in a reloaded
        // scene, destroys its own game object.
        if (control == null)
        {
            DontDestroyOnLoad(gameObject);
            control = this;
        }
       

        else if (control != this)
        {
            Destroy(gameObject);
        }

        try
        {
            Load();
        }
        catch (SerializationException) // A save file that can't be read leaves the defaults below
        {
        }

        if (levelReached < 1)
        {
            levelReached = 1;
        }

        if (endlessLevelReached < 1)
        {
            endlessLevelReached = 1;
        }

         // Load may leave these null when no save exists. There are 100 time slots, indexed by
         // level minus 1.
         if (levelTimes == null || levelTimes.Length == 0)
        {
            levelTimes = new float[100];
        }
        if (abilityLevels == null || abilityLevels.Length == 0)
        {
            abilityLevels = new int[6];
            for (int i = 0; i < abilityLevels.Length; i ++)
            {
                abilityLevels[i] = 1;
            }
        }
        // Each ability starts with 0 experience and a threshold of 10.
        if (abilityExperiencePoints == null || abilityExperiencePoints.Length == 0)
        {
            abilityExperiencePoints = new Vector2[6];
            for(int i = 0; i < abilityExperiencePoints.Length; i ++)
            {
                abilityExperiencePoints[i].x = 0;
                abilityExperiencePoints[i].y = 10;
            }
        }

        keyboardControls = false;
        paused = true;
    }

    void OnLevelWasLoaded()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (!endlessMode)
        {
            // Build index 0 is skipped, and so is any instance that is not the live one.
            if (SceneManager.GetActiveScene().buildIndex != 0 && control == this)
            {
                levelType = SetLevelType();
                MusicHandler.musicHandler.SetClips();
                pickupsRequired = CalculateGlowstonesRequired();
                pickupsCollected = 0;
            }
        }
    }

    public int GetMaxLevel()
    {
        return maxLevel;
    }

    /// <summary>
    /// Casts straight down from the player and activates the Fire component on whatever it hits. A
    /// hit whose collider has a Fire component is required.
    /// </summary>
    public void StartExplosion()
    {
        if (GameControl.control.levelType == "Explosion")
        {
            RaycastHit hit = new RaycastHit();
            Physics.Raycast(player.transform.position, Vector3.down, out hit);
            Fire fire = hit.collider.gameObject.GetComponent<Fire>();
            fire.SetActive(3f);
        }
    }

    public ArrayList GetGhostLevels()
    {
        return ghostLevels;
    }

    public ArrayList GetDarkLevels()
    {
        return darkLevels;
    }

    public ArrayList GetExplosionLevels()
    {
        return explosionLevels;
    }

    /// <summary>
    /// Chooses the type from levelSelected. Dark levels also dim the ambient light, remove the main
    /// light and change the player's light before returning.
    /// </summary>
    private string SetLevelType()
    {
        int level = levelSelected;
        GameObject mainLight = GameObject.FindGameObjectWithTag("MainLight");

        if (ghostLevels.Contains(level))
        {
            return "Ghost";
        }
        else if (darkLevels.Contains(level))
        {
            RenderSettings.ambientIntensity = 0.2f;
            if (mainLight != null)
            {
                Destroy(mainLight.gameObject);
            }
            PlayerController.player.AdjustPlayerLight(4, 1f);
            return "Dark";
        }
        else if (explosionLevels.Contains(level))
        {
            return "Explosion";
        }

        return "Normal";
    }

    /// <summary>
    /// Uses the active scene's build index, not levelSelected, both for the band and for the
    /// explosion check.
    /// </summary>
    private int CalculateGlowstonesRequired()
    {
        GameObject[] pickups = GameObject.FindGameObjectsWithTag("Pickup");
        int pickupCount = pickups.Length;
        int level = SceneManager.GetActiveScene().buildIndex;

        // Example: 12 pickups in a non-explosion scene at index 5 need 12 - 4 = 8. At index 10, an
        // explosion level, they need 12 / 2 = 6.
        if (level > 0 && level <= 10)
        {
            if (explosionLevels.Contains(level))
            {
                return (pickupCount / 2);
            }

            return pickupCount - (pickupCount / 3);
        }
        else if (level > 10 && level <= 40)
        {
            if (explosionLevels.Contains(level))
            {
                return (pickupCount / 3);
            }

            return pickupCount - (pickupCount / 3);
        }
        else if (level > 40 && level <= 70)
        {
            if (explosionLevels.Contains(level))
            {
                return (pickupCount / 4);
            }

            return  (pickupCount - (pickupCount / 4));
        }
        else if (level > 70)
        {
            if (explosionLevels.Contains(level))
            {
                return (pickupCount / 5);
            }
            return pickupCount - (pickupCount / 5);
        }
        else
        {
            // A build index of 0 or less gives -1.
            return -1;
        }
    }

    /// <summary>
    /// Maps an ability name to its slot in both ability arrays. An unknown name, including null,
    /// gives -1.
    /// </summary>
    private int GetAbilityIndex(string abilityName)
    {
        switch (abilityName)
        {
            case "flares":
                return 0;
            case "boost":
                return 1;
            case "blink":
                return 2;
            case "decoy":
                return 3;
            case "stun":
                return 4;
            case "sheild":
                return 5;
            default:
                return -1;
        }
    }

    public void AddAbilityExp(string abilityName, int xp)
    {
        int i = GetAbilityIndex(abilityName);

        if (i > -1)
        {
            abilityExperiencePoints[i].x += xp;

            // Only one level-up happens per call. Example: x=8, y=10, adding 5 gives 13, so x
            // becomes 3, y becomes 20 and the level rises by 1.
            if (abilityExperiencePoints[i].x >= abilityExperiencePoints[i].y)
            {
                abilityExperiencePoints[i].x -= abilityExperiencePoints[i].y;
                abilityExperiencePoints[i].y += 10;
                abilityLevels[i]++;
            }

        }
    }

    /// <summary>
    /// These getters index the arrays directly, so the name must be one of the six known ones, or
    /// index -1 throws.
    /// </summary>
    public int GetAbilityLevel(string abilityName)
    {
        return abilityLevels[GetAbilityIndex(abilityName)];
    }
    public int GetAbilityCurrentExp(string abilityName)
    {
        return (int)abilityExperiencePoints[GetAbilityIndex(abilityName)].x;
    }
    public int GetAbilityExpNeeded(string abilityName)
    {
        return (int)abilityExperiencePoints[GetAbilityIndex(abilityName)].y;
    }

    public void SetLevelReached(int level)
    {
        // Saves before loading scene 0, so the new level is on disk when the scene changes.
        levelReached = level;
        Save();
        SceneManager.LoadScene(0);
    }

    public void SetPauseTime()
    {
        pauseTime = Time.fixedTime;
    }

    public float GetPauseTime()
    {
        return pauseTime;
    }

    public void PlayerDefeated(string reason)
    {
        Text text = GameObject.FindGameObjectWithTag("DefeatReason").GetComponent<Text>();
        MenuHandler.menuHandler.DisplayMenuFromTag("DefeatMenu");
        text.text = reason;
    }

    public string GetLastAbilitySelected()
    {
        return lastAbilitySelected;
    }

    public void SetLastAbilitySelected(string _ability)
    {
        lastAbilitySelected = _ability;
    }

    public void SetCompleationTime(float time)
    {
        // Keeps the larger of the stored and new time. A slot still at 0 takes any positive time.
        if (levelTimes[levelSelected - 1] < time )
        {
            levelTimes[levelSelected - 1] = time;
        }
    }

    public float GetCompleationTime(int level)
    {
        return levelTimes[level - 1];
    }

    /// <summary>
    /// Resets level progress and times, then saves through ResetEndless. Ability levels and
    /// experience are kept.
    /// </summary>
    public void Reset()
    {
        levelReached = 1;
        levelTimes = new float[100];
        ResetEndless();
    }

    public void ResetEndless()
    {
        endlessLevelReached = 1;
        Save();
    }

    public void Save()
    {
        int[] xpPoints = new int[6];
        int[] xpPointsNeeded = new int[6];

        // Splits each Vector2 into two int arrays. The save then holds only the types that
        // PlayerDataBinder accepts.
        for(int i = 0; i < abilityExperiencePoints.Length; i ++)
        {
            xpPoints[i] = (int)abilityExperiencePoints[i].x;
            xpPointsNeeded[i] = (int)abilityExperiencePoints[i].y;
        }

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates any existing file, so each save replaces the previous one.
        FileStream filestream = File.Create(Application.persistentDataPath + "/playerdata.dat");
        PlayerData data = new PlayerData(levelReached, endlessLevelReached, levelTimes, abilityLevels, xpPoints, xpPointsNeeded);
        bf.Serialize(filestream, data);
        filestream.Close();

    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/playerdata.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new PlayerDataBinder();
            PlayerData data;
            using (FileStream filestream = File.Open(Application.persistentDataPath + "/playerdata.dat", FileMode.Open))
            {
                data = (PlayerData)bf.Deserialize(filestream);
            }
            // Overwrites the fields wholesale. Awake then replaces any null or empty arrays with
            // defaults.
            this.levelReached = data.GetLevel();
            this.endlessLevelReached = data.GetEndlessLevel();
            this.levelTimes = data.GetLevelTimes();
            this.abilityLevels = data.GetAbilityLevels();
            this.abilityExperiencePoints = data.GetAbilityExperiencePoints();
        }
    }

    /// <summary>
    /// Reset saves again, so a fresh default file is written after the deletion.
    /// </summary>
    public void Erase()
    {
        if (File.Exists(Application.persistentDataPath + "/playerdata.dat"))

        {
            File.Delete(Application.persistentDataPath + "/playerdata.dat");
            Reset();
        }
    }

    public void Exit()
    {
        Application.Quit();
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // This flag is only set here, never cleared.
            exitAttemt = true;
        }

    }

    /// <summary>
    /// Draws a fixed text box at a hard-coded screen rectangle on every GUI pass.
    /// </summary>
    void OnGUI()
    {
        GUI.Box(new Rect(1075, 20, 200, 25), "Game Demo by Sam Porter");
    }

}

/// <summary>
/// Serializable snapshot of the saved progress. It keeps references to the arrays passed in.
/// </summary>
[System.Serializable]class PlayerData
{
    private int level;
    private int endlessLevel;
    private float[] levelTimes;
    private int[] abilityLevels;
    private int[] abilityExperiencePoints;
    private int[] abilityExperiencePointsNeeded;

    public PlayerData(int level, int endlessLevel, float[] times, int[] abilityLevels, int[] experiencePoints, int[] experiencePointsNeeded)
    {
        this.level = level;
        this.endlessLevel = endlessLevel;
        this.levelTimes = times;
        this.abilityLevels = abilityLevels;
        this.abilityExperiencePoints = experiencePoints;
        this.abilityExperiencePointsNeeded = experiencePointsNeeded;
    }

    /// <summary>
    /// Rebuilds six Vector2 values, taking x from the earned array and y from the needed array.
    /// Both arrays must have at least six entries.
    /// </summary>
    public Vector2[] GetAbilityExperiencePoints()
    {
        Vector2 [] experiencePoints = new Vector2[6];
        for (int i = 0; i < experiencePoints.Length; i++)
        {
            experiencePoints[i].x = abilityExperiencePoints[i];
            experiencePoints[i].y = abilityExperiencePointsNeeded[i];
        }
        return experiencePoints;
    }

    public int[] GetAbilityLevels()
    {
        return abilityLevels;
    }
    public void SetAbilityLevels(int[] levels)
    {
        abilityLevels = levels;
    }
    public float[] GetLevelTimes()
    {
        return levelTimes;
    }
    public void SetLevelTimes(float[] times)
    {
        levelTimes = times;
    }
    public int GetLevel()
    {
        return level;
    }
    public void SetLevel(int level)
    {
        this.level = level;

    }
    public int GetEndlessLevel()
    {
        return endlessLevel;
    }
    public void SetEndlessLevel(int level)
    {
        this.endlessLevel = level;

    }
}

// Only lets the save file resolve to the player data types.
class PlayerDataBinder : SerializationBinder
{
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(PlayerData).FullName)
        {
            return typeof(PlayerData);
        }
        if (typeName == typeof(float[]).FullName)
        {
            return typeof(float[]);
        }
        if (typeName == typeof(int[]).FullName)
        {
            return typeof(int[]);
        }
        // Load throws before assigning anything, and Awake catches the exception, so the current
        // values and defaults remain.
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
