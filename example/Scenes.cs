// The host's part: the scenes that Unity keeps as asset files, built by build index with the objects,
// tags and inspector values that the scripts look up, and buttons whose listeners are the project's handlers.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using Selection = TextElement.TextSelection;

static class Scenes
{
    /// <summary>
    /// Classic levels take build indices 1 to 25. Main Menu is 0, so "Game" lands at 26 and the
    /// three tool scenes at 27 to 29.
    /// </summary>
    public const int Levels = 25;

    public static void Register()
    {
        // The list is cleared first, and its order is the build index order.
        Engine.Scenes.Clear();
        Engine.Scenes.Add(("Main Menu", MainMenu));
        // Every classic level and the endless "Game" scene share the same Level builder.
        for (int i = 1; i <= Levels; i++) Engine.Scenes.Add(("Level " + i, Level));
        Engine.Scenes.Add(("Game", Level));
        // Tool scenes hold only a camera and the tool's component.
        Engine.Scenes.Add(("Room Setup", () => { Camera(); Tool<GameControl>("GameControl"); Tool<RoomGenerator>("Room Generator"); }));
        Engine.Scenes.Add(("Seed Generator", () => { Camera(); Tool<SeedGen>("Seed Generator"); }));
        Engine.Scenes.Add(("Difficulty Calculator", () => { Camera(); Tool<DifficultyCalculator>("Difficulty Calculator").level = 1; }));
    }

    /// <summary>
    /// With no parent the object stays at the root; the tag defaults to "Untagged".
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        return go;
    }

    static T Tool<T>(string name) where T : Component { return Obj(name).With<T>(); }

    /// <summary>
    /// Tagged "MainCamera" and tilted 60 degrees about x to look down on the maze. Host's mouse
    /// command projects through Camera.main.
    /// </summary>
    static Camera Camera()
    {
        GameObject cam = Obj("Main Camera", null, "MainCamera");
        cam.transform.rotation = Quaternion.Euler(60, 0, 0);
        return cam.With<Camera>();
    }

    // GameControl, TextManager and MusicHandler: each scene has them; the copies die when kept ones exist.
    static void Kept()
    {
        Obj("GameControl").With<GameControl>();
        Obj("TextManager").With<TextManager>();
        GameObject music = Obj("MusicHandler");
        music.With<AudioSource>();
        music.With<AudioSource>();
        music.With<MusicHandler>(m =>
        {
            // Each snapshot is named; Host.Show prints the name of the current snapshot.
            m.undetected = new AudioMixerSnapshot("undetected");
            m.detected = new AudioMixerSnapshot("detected");
            m.menu = new AudioMixerSnapshot("menu");
            m.defeat = new AudioMixerSnapshot("defeat");
            m.victory = new AudioMixerSnapshot("victory");
            m.undetectedClips = new[] { new AudioClip("Undetected"), new AudioClip("Undetected Dark") };
            m.detectedClips = new[] { new AudioClip("Detected"), new AudioClip("Detected Dark") };
        });
    }

    /// <summary>
    /// The TextElement is added only when a selection is given; the tag is for scripts that look
    /// texts up by tag, such as "LevelTimer".
    /// </summary>
    static Text Text(string name, Transform parent, string text = "", Selection? content = null, string tag = "Untagged")
    {
        Text t = Obj(name, parent, tag).With<Text>(x => x.text = text);
        if (content.HasValue) t.gameObject.With<TextElement>(e => e.content = content.Value);
        return t;
    }

    /// <summary>
    /// The label Text takes the button's own name, so a lookup by that name finds both objects.
    /// Host.Click asks for Selectable and so gets the button. Listeners are added in the given
    /// order and run in that order.
    /// </summary>
    static Button Button(string name, Transform parent, Selection? label, params UnityAction[] onClick)
    {
        Button button = Obj(name, parent).With<Button>();
        button.gameObject.With<Image>();
        Text(name, button.transform, name, label);
        foreach (UnityAction call in onClick) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// isOn is set before the listener is attached, so the starting value does not run the handler.
    /// </summary>
    static Toggle Toggle(string name, Transform parent, bool isOn, Selection? label, UnityAction<bool> onChange = null)
    {
        Toggle toggle = Obj(name, parent).With<Toggle>(t => t.isOn = isOn);
        Text(name, toggle.transform, name, label);
        if (onChange != null) toggle.onValueChanged.AddListener(onChange);
        return toggle;
    }

    /// <summary>
    /// Each menu gets an Animator. Host.Shown reads its "IsOpen" bool, so texts under a closed menu
    /// are left out of Show.
    /// </summary>
    static Menu Menu(string name, Transform canvas, Selection? title = null, string tag = "Untagged")
    {
        GameObject go = Obj(name, canvas, tag);
        go.With<Animator>();
        go.With<CanvasGroup>();
        go.With<RectTransform>();
        if (title.HasValue) Text(name + " Title", go.transform, "", title);
        return go.With<Menu>();
    }

    /// <summary>
    /// The returned closure reads MenuHandler.menuHandler when clicked, not when the scene is
    /// built.
    /// </summary>
    static UnityAction Show(Menu menu) { return () => MenuHandler.menuHandler.ShowMenu(menu); }

    static MenuHandler Canvas(out Transform canvas)
    {
        GameObject go = Obj("Canvas");
        go.With<Canvas>();
        go.With<RectTransform>();
        canvas = go.transform;
        return go.With<MenuHandler>();
    }

    /// <summary>
    /// Shared by the main menu's options and the pause menu: keyboard starts off, mouse on and
    /// music off.
    /// </summary>
    static void Options(MenuHandler handler, Transform menu)
    {
        Text("Controls", menu, "", Selection.CONTROLS);
        handler.m_keyboardToggle = Toggle("Keyboard", menu, false, Selection.KEYBOARD, v => MenuHandler.menuHandler.ToggleControls());
        handler.m_mouseToggle = Toggle("Mouse", menu, true, Selection.MOUSE, v => MenuHandler.menuHandler.ToggleControls());
        handler.m_music = Toggle("Music", menu, false, Selection.MUSIC, v => MenuHandler.menuHandler.ToggleMusic());
    }

    static void MainMenu()
    {
        Kept();
        Camera();
        MenuHandler handler = Canvas(out Transform canvas);
        Menu main = Menu("Main Menu", canvas, Selection.MAIN_MENU), play = Menu("Play Menu", canvas, Selection.PLAY),
            levels = Menu("Level Select", canvas, Selection.LEVEL_SELECT), options = Menu("Options", canvas, Selection.OPTIONS),
            howToPlay = Menu("How To Play", canvas, Selection.HOW_TO_PLAY), loading = Menu("Loading", canvas, Selection.LOADING);
        // The main menu opens first; the loading menu is handed to the handler as its loading
        // screen.
        handler.CurrentMenu = main;
        handler.LoadingScreen = loading;

        Button("Play", main.transform, Selection.PLAY, Show(play));
        Button("How To Play", main.transform, Selection.HOW_TO_PLAY, Show(howToPlay));
        Button("Options", main.transform, Selection.OPTIONS, Show(options));
        Button exitButton = Button("Exit", main.transform, Selection.EXIT);
        // The Exit component is added to the button itself, and its ExitGame becomes the only
        // listener.
        exitButton.onClick.AddListener(exitButton.gameObject.With<Exit>().ExitGame);

        Button("Classic", play.transform, Selection.CLASSIC, Show(levels));
        // FindChild("Endless") returns the label Text that Button made with the same name, so
        // EndlessMenuHUD goes on the label, not on the button.
        GameObject endless = Button("Endless", play.transform, Selection.ENDLESS, () => MenuHandler.menuHandler.LoadEndless()).transform.FindChild("Endless").gameObject;
        endless.With<EndlessMenuHUD>();
        Button("Back", play.transform, Selection.BACK, Show(main));

        // Level buttons are tagged "LevelButton". Each gets a LevelDisplay with its level number,
        // its label Text and locked and unlocked sprites.
        for (int i = 1; i <= Levels; i++)
        {
            GameObject button = Obj("Level " + i, levels.transform, "LevelButton");
            button.With<Button>();
            button.With<Image>();
            Text display = Text("Level " + i, button.transform);
            int level = i;
            button.With<LevelDisplay>(d => { d.level = level; d.m_display = display; d.m_lockedSprite = new Sprite("Locked"); d.m_unlockedSprite = new Sprite("Unlocked"); });
        }
        Button("Back", levels.transform, Selection.BACK, Show(play));

        Options(handler, options.transform);
        Text("Language", options.transform, "", Selection.LANGUAGE);
        // Two options, "English" at index 0 and "Deutsch" at 1. The listener passes the caption
        // Text, not the chosen index.
        Dropdown language = Obj("Language Dropdown", options.transform).With<Dropdown>();
        language.options.Add(new Dropdown.OptionData("English"));
        language.options.Add(new Dropdown.OptionData("Deutsch"));
        language.captionText = Text("Language Label", language.transform, "English");
        language.onValueChanged.AddListener(v => MenuHandler.menuHandler.SetLanguage(language.captionText));
        Text("Save File", options.transform, "", Selection.SAVE_FILE);
        // The two listeners run in order: progress is erased, then scene 0 is loaded.
        Button("Clear Progress", options.transform, Selection.CLEAR_PROGRESS, () => GameControl.control.Erase(), () => MenuHandler.menuHandler.LoadScene(0));
        // The level field starts at "1". For example, "type Level Reached 5" then "click Set Level
        // Reached" hands the Text holding "5" to SetLevelReached.
        Text levelReached = Text("Level Reached", options.transform, "1");
        Button("Set Level Reached", options.transform, null, () => MenuHandler.menuHandler.SetLevelReached(levelReached));
        Button("Back", options.transform, Selection.BACK, Show(main));

        HowToPlay(howToPlay);
        Button("Back", howToPlay.transform, Selection.BACK, Show(main));
    }

    static void HowToPlay(Menu menu)
    {
        Text("Controls Header", menu.transform, "", Selection.HTP_CONTROLS_HEADER);
        Text("Controls Body", menu.transform, "", Selection.HTP_CONTROLS_BODY);
        Text("Objective Header", menu.transform, "", Selection.HTP_OBJECTIVE_HEADER);
        Text("Objective Body", menu.transform, "", Selection.HTP_OBJECTIVE_BODY);
        GameObject scroll = Obj("Scroll View", menu.transform);
        HowToPlayHandler handler = menu.gameObject.With<HowToPlayHandler>(h => { h.scrollRect = scroll.With<ScrollRect>(); h.m_lockedSprite = new Sprite("Locked"); });

        // Each tab lives under the scroll view, but its button sits on the menu and shows the tab.
        // Every item gets a HowToPlayInfo with a name, a description, a picture and the level that
        // unlocks it.
        HowToPlayTab Tab(string name, Selection label, out RectTransform rect, params (string name, Selection text, int level)[] items)
        {
            GameObject tab = Obj(name + " Tab", scroll.transform);
            tab.With<Animator>();
            tab.With<CanvasGroup>();
            rect = tab.With<RectTransform>();
            HowToPlayTab result = tab.With<HowToPlayTab>();
            Button(name, menu.transform, label, () => handler.ShowTab(result));
            foreach (var item in items)
            {
                GameObject info = Obj(item.name, tab.transform);
                info.With<HowToPlayInfo>(i =>
                {
                    i.m_levelUnlocked = item.level;
                    i.m_name = Text(item.name + " Name", info.transform, item.name);
                    i.m_description = Text(item.name + " Description", info.transform, "", item.text);
                    i.m_picture = Obj(item.name + " Picture", info.transform).With<Image>();
                });
            }
            return result;
        }
        // The numbers are the unlocking levels, for example 3 for Sentry and 23 for Absorb Orb.
        HowToPlayTab enemies = Tab("Enemies", Selection.ENEMIES, out RectTransform enemyRect, ("Sentry", Selection.HTP_SENTRY, 3),
            ("Ghost", Selection.HTP_GHOST, 5), ("Teliport Storm", Selection.HTP_STORM, 13), ("Absorb Orb", Selection.HTP_ABSORB, 23));
        Tab("Pickups", Selection.PICKUPS, out RectTransform pickupRect, ("Exit Portal", Selection.HTP_EXIT_PORTAL, 1), ("Glowstone", Selection.HTP_GLOWSTONE, 2),
            ("Light Orb", Selection.HTP_LIGHTORB, 7), ("Explosion Tiles", Selection.HTP_EXPLOSION_TILES, 10), ("Experience Token", Selection.HTP_EXP_PICKUP, 11));
        Tab("Abilities", Selection.ABILITIES, out RectTransform abilityRect, ("Flares", Selection.HTP_FLARES, 6), ("Boost", Selection.HTP_BOOST, 16));
        // The Enemies tab starts current. The info arrays are gathered only after all three tabs
        // and their items exist.
        handler.CurrentTab = enemies;
        handler._EnemyInfoPerent = enemyRect;
        handler._PickupsInfoPerent = pickupRect;
        handler._AbilitysInfoPerent = abilityRect;
        handler._EnemyInfo = enemyRect.GetComponentsInChildren<HowToPlayInfo>();
        handler._PickupsInfo = pickupRect.GetComponentsInChildren<HowToPlayInfo>();
        handler._AbilitysInfo = abilityRect.GetComponentsInChildren<HowToPlayInfo>();
    }

    // A classic level (build index 1..25) or the endless "Game" scene: the same objects, the Generator builds the maze.
    static void Level()
    {
        Kept();
        Light mainLight = Obj("Main Light", null, "MainLight").With<Light>();
        Camera camera = Camera();
        GameObject enemies = Obj("EnemyController", null, "EnemyController");
        // The enemy controller is tagged "EnemyController" with a chaser amount of 3 and carries
        // LastPlayerSighting.
        enemies.With<EnemyControler>(e => e.m_chaserAmount = 3);
        enemies.With<LastPlayerSighting>();

        MenuHandler handler = Canvas(out Transform canvas);
        // Six menus on one canvas. Defeat and Victory carry tags so scripts can find them.
        Menu start = Menu("Start Menu", canvas), hud = Menu("HUD", canvas), pause = Menu("Pause Menu", canvas, Selection.PAUSED),
            defeat = Menu("Defeat Menu", canvas, Selection.DEFEAT, "DefeatMenu"), victory = Menu("Victory Menu", canvas, Selection.VICTORY, "VictoryMenu"),
            loading = Menu("Loading", canvas, Selection.LOADING);
        // The start menu opens first, and loading is again the loading screen.
        handler.CurrentMenu = start;
        handler.LoadingScreen = loading;

        GameObject objective = Text("Objective", start.transform).gameObject;
        objective.With<TextElement>();
        objective.With<ObjectiveHUD>();
        GameObject news = Obj("New Content", start.transform);
        // The message Text is named "Text", the name that the next line's FindChild depends on.
        news.With<NewContentHUD>(n => { n.m_image = news.With<Image>(); n.m_message = Text("Text", news.transform); });
        news.transform.FindChild("Text").gameObject.With<TextElement>();
        AbilitySelectHandler abilities = Obj("Abilities", start.transform).With<AbilitySelectHandler>();
        // For each of the six abilities, four public fields of AbilitySelectHandler are set by
        // reflection, named from the lower-cased name, such as "flares", "flaresText",
        // "flaresImage" and "flaresSprite". A missing field makes GetField return null and
        // SetValue then throws.
        foreach (string name in new[] { "Flares", "Boost", "Blink", "Decoy", "Stun", "Sheild" })
        {
            Toggle toggle = Toggle(name, abilities.transform, false, null);
            // Toggles start off, locked and with a grey label.
            toggle.interactable = false;
            Text label = toggle.GetComponentInChildren<Text>();
            label.color = Color.grey;
            Image image = toggle.gameObject.With<Image>();
            string field = name.ToLower();
            typeof(AbilitySelectHandler).GetField(field).SetValue(abilities, toggle);
            typeof(AbilitySelectHandler).GetField(field + "Text").SetValue(abilities, label);
            typeof(AbilitySelectHandler).GetField(field + "Image").SetValue(abilities, image);
            typeof(AbilitySelectHandler).GetField(field + "Sprite").SetValue(abilities, new Sprite(name));
        }

        Text timer = Text("LevelTimer", hud.transform, "", null, "LevelTimer");
        timer.gameObject.With<LevelTimer>();
        Text("Pickups", hud.transform).gameObject.With<PickupsHUD>();
        Text("Cooldown", hud.transform).gameObject.With<CooldownHUD>();
        Text("Level", hud.transform).gameObject.With<LevelHUD>();
        Text("Mode", hud.transform).gameObject.With<ModeHUD>();
        Button("Ability", hud.transform, null).gameObject.With<ActivateAbilityButton>(a =>
        {
            foreach (string name in new[] { "Flares", "Boost", "Blink", "Decoy", "Stun", "Sheild" })
            {
                // Fields such as "readyFlaresSprite" and "cooldownFlaresSprite" must exist on
                // ActivateAbilityButton, for the same reason as above.
                typeof(ActivateAbilityButton).GetField("ready" + name + "Sprite").SetValue(a, new Sprite(name + " Ready"));
                typeof(ActivateAbilityButton).GetField("cooldown" + name + "Sprite").SetValue(a, new Sprite(name + " Cooldown"));
            }
        });

        // The victory menu has its own LevelTimer, separate from the HUD timer.
        Text completion = Text("CompletionTime", victory.transform, "", null, "CompletionTime");
        completion.gameObject.With<LevelTimer>();
        // The four listeners run in order: set the ability, resume, show the HUD, then start the
        // explosion.
        Button("Start", start.transform, Selection.PLAY, () => abilities.SetAbility(), () => MenuHandler.menuHandler.Resume(),
            Show(hud), () => MenuHandler.menuHandler.StartExplosion());
        // Pausing stores the pause time on both timers before the pause menu is shown.
        Button("Pause", hud.transform, null, () => MenuHandler.menuHandler.Pause(), () => timer.GetComponent<LevelTimer>().SetPauseTime(),
            () => completion.GetComponent<LevelTimer>().SetPauseTime(), Show(pause));

        Button("Resume", pause.transform, Selection.CONTINUE, Show(hud), () => MenuHandler.menuHandler.Resume());
        Options(handler, pause.transform);
        Button("Restart", pause.transform, Selection.RESTART, () => MenuHandler.menuHandler.ReloadLevel());
        Button("Main Menu", pause.transform, Selection.MAIN_MENU, () => MenuHandler.menuHandler.LoadScene(0));

        Text("DefeatReason", defeat.transform, "", null, "DefeatReason");
        Button("Retry", defeat.transform, Selection.RESTART, () => MenuHandler.menuHandler.ReloadLevel());
        Button("Main Menu", defeat.transform, Selection.MAIN_MENU, () => MenuHandler.menuHandler.LoadScene(0));

        Button("Next", victory.transform, Selection.NEXT_LEVEL, () => MenuHandler.menuHandler.LoadNextLevel()).gameObject.With<HideNextLevel>();
        Button("Retry", victory.transform, Selection.RESTART, () => MenuHandler.menuHandler.ReloadLevel());
        Button("Main Menu", victory.transform, Selection.MAIN_MENU, () => MenuHandler.menuHandler.LoadScene(0));

        // The player is on layer 8, the same layer as the enemies' "Sight" triggers.
        GameObject player = Obj("Player", null, "Player");
        player.layer = 8;
        player.With<CapsuleCollider>(c => { c.radius = 0.3f; c.height = 1; });
        player.With<Rigidbody>(r => { r.useGravity = false; r.constraints = RigidbodyConstraints.FreezeRotation; });
        // Four child cubes, each with its own kinematic Rigidbody.
        foreach (string part in new[] { "Cube", "Cube 1", "Cube 2", "Cube 3" }) Obj(part, player.transform).With<Rigidbody>(r => r.isKinematic = true);
        Obj("Point light", Obj("Antenne", player.transform).transform).With<Light>(l => { l.range = 2; l.intensity = 0.5f; });
        player.With<PlayerController>();
        // The camera follows the player with a z offset of 6 and a height of 12.
        camera.gameObject.With<CamControl>(c => { c.m_player = player; c.m_zOffset = 6; c.m_posY = 12; });

        // The Generator builds the maze and is handed the player and the main light. Its spawn
        // height 0.7 matches the enemies' distance from the floor.
        Obj("Generator").With<Generator>(g => { g.m_player = player; g.mainLight = mainLight; g.m_spawnrate = 2; g.m_spawnHeight = 0.7f; });
    }
}
