/*
 * Controls the menus: it tracks which Menu is open, sends level loads through a loading screen,
 * and passes option, language and pause changes on to GameControl, MusicHandler and TextManager. A
 * level load takes two steps. SetLevelToLoad, LoadNextLevel or ReloadLevel store a build index and
 * open LoadingScreen. Update then starts a 0.75 second timer once that screen is current and calls
 * LoadLevel when the timer is ready. Endless mode skips this and loads the Game scene at once.
 */
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class MenuHandler : MonoBehaviour {

    public static MenuHandler menuHandler;
    public Menu CurrentMenu;
    public Menu PreviousMenu;
    public Menu LoadingScreen;

    GameObject[] levelButtons;

    int m_levelToLoad;
    Timer m_loadTimer;

    public Toggle m_keyboardToggle;
    public Toggle m_mouseToggle;
    public Toggle m_music;

    private Canvas canvas;

    // Use this for initialization

    public void Awake()
    {
        // The first instance becomes the static menuHandler; later instances stay alive but do not
        // replace it.
        if (menuHandler == null)
        {
            menuHandler = this;
        }

        canvas = GetComponent<Canvas>();
        // The canvas renders against whichever camera carries the MainCamera tag in the current
        // scene.
        canvas.worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }

    public void Start()
    {
        ShowMenu(CurrentMenu);

        levelButtons = GameObject.FindGameObjectsWithTag("LevelButton");

        if (m_keyboardToggle != null && m_mouseToggle != null)
        {

            // Only a saved keyboard preference changes the toggles; otherwise they keep the states
            // set in the scene.
            if (GameControl.control.keyboardControls)
            {
                m_keyboardToggle.isOn = true;
                m_mouseToggle.isOn = false;
            }
            
            m_music.isOn = !MusicHandler.musicHandler.IsMuted();
        }
        m_loadTimer = new Timer();


    }

    private void Update()
    {
        // The TimerStarted check stops the timer from restarting every frame while the loading
        // screen stays open.
        if(CurrentMenu == LoadingScreen && !m_loadTimer.TimerStarted())
        {
            m_loadTimer.StartTimer(0.75f, false);
        }
        if(m_loadTimer.TimerReady())
        {
            LoadLevel(m_levelToLoad);
        }
    }
    public void SetLanguage(Text language)
    {
        TextManager.textManager.SetLanguage(language);
    }

    public void SetLevelReached(Text level)
    {
        // Values of zero or below are stored as 1, so an entry of -3 becomes level 1; text that is
        // not a number makes int.Parse throw.
        if (int.Parse(level.text) > 0)
        {
            GameControl.control.SetLevelReached(int.Parse(level.text));
        }
        else
        {
            GameControl.control.SetLevelReached(1);
        }
    }

    public void ShowMenu(Menu menu)
    {
        if (CurrentMenu != null)
        {
            CurrentMenu.IsOpen = false;
        }

        // Keeping the menu being left lets ReturnToPreviosMenu go back one step; calling it twice
        // swaps between the same two menus.
        PreviousMenu = CurrentMenu;

        CurrentMenu = menu;
        CurrentMenu.IsOpen = true;
    }

    public void SetLevelToLoad(int level)
    {
        m_levelToLoad = level;
        ShowMenu(LoadingScreen);
    }

    public void LoadLevel(int level)
    {
        GameControl.control.endlessMode = false;
        GameControl.control.levelSelected = level;
        // The level number is also the scene build index.
        SceneManager.LoadScene(level);
    }

    public void LoadNextLevel()
    {
        if(GameControl.control.endlessMode)
        {
            LoadEndless();
        }
        else
        {
            // Moves the selected level on by one and loads it through the loading screen, so level
            // N leads to scene N + 1.
            GameControl.control.levelSelected++;
            m_levelToLoad = GameControl.control.levelSelected;
            ShowMenu(LoadingScreen);
        }
    }

    public void ReloadLevel()
    {
        if (GameControl.control.endlessMode)
        {
            GameControl.control.ResetEndless();
            LoadEndless();
        }
        else
        {
            m_levelToLoad = SceneManager.GetActiveScene().buildIndex;
            ShowMenu(LoadingScreen);
        }
    }


    public void LoadEndless()
    {
        GameControl.control.endlessMode = true;
        GameControl.control.levelSelected = GameControl.control.endlessLevelReached;
        SceneManager.LoadScene("Game");
    }

    public void LoadScene(int scene)
        {
            SceneManager.LoadScene(scene);
        }

    public void DisplayLevelButton()
    {
        foreach (GameObject button in levelButtons)
        {
            // Only ever disables buttons, and relies on the levelButtons gathered in Start.
            if (GameControl.control.levelReached < button.GetComponent<LevelDisplay>().level)
            {
                Button btn = button.GetComponent<Button>();
                btn.interactable = false;
            }
        }
    }

    public void DisplayMenuFromTag(string tag)
    {
        Menu menu = GameObject.FindGameObjectWithTag(tag).GetComponent<Menu>();
        GameControl.control.paused = true;
        ShowMenu(menu);
    }

    public void ReturnToPreviosMenu()
    {
        ShowMenu(PreviousMenu);
    }
        
    public void ToggleControls()
    {
        if (m_keyboardToggle != null)
        {
            if (m_keyboardToggle.isOn)
            {
                GameControl.control.keyboardControls = true;
            }
            else
            {
                GameControl.control.keyboardControls = false;
            }
        }
    }    

    public void ToggleMusic()
    {
        if (m_music != null)
        {
            if (menuHandler.m_music.isOn)
            {
                MusicHandler.musicHandler.SetIsMuted(false);
            }
            else
            {
                MusicHandler.musicHandler.SetIsMuted(true);
            }
        }
    }

    public void Pause()
    {
        GameControl.control.paused = true;
        GameControl.control.SetPauseTime();
    }

    public void Resume()
    {
        GameControl.control.paused = false;
    }

    public void StartExplosion()
    {
        GameControl.control.StartExplosion();
    }
}
