// The host's part: the frame loop, the player's input (keys, mouse, clicks) and the screen shown as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Name of the environment variable read once in the constructor. When it is set and non-empty,
    /// its value goes through int.Parse and seeds UnityEngine.Random, so two runs with the same
    /// value draw the same random numbers. A value that is not an integer throws there.
    /// </summary>
    const string SeedVariable = "UNITY_RANDOM_SEED";
    /// <summary>
    /// Count of Engine.Console entries already echoed. Run prints entries only from this index on
    /// and then advances it, so each log line appears once, under the command during which it was
    /// written.
    /// </summary>
    int m_logged;

    public Host()
    {
        // The engine is reset before scenes and prefabs are registered, so their registrations
        // land in a fresh state.
        Engine.Reset();
        Scenes.Register();
        Prefabs.Register();
        RenderSettings.ambientIntensity = 1;
        string seed = Environment.GetEnvironmentVariable(SeedVariable);
        if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.InitState(int.Parse(seed));
    }

    public bool Quit { get { return Engine.QuitRequested; } }

    // Runs one command on a thread with a large stack (the scripts' path search recurses deeply).
    public string Run(string command)
    {
        // The worker thread writes output or error, and the calling thread reads them only after
        // Join, so both are settled by then.
        string output = null;
        Exception error = null;
        var thread = new Thread(() =>
        {
            try { output = Execute(command.Trim()); }
            catch (Exception e) { error = e; }
        }, 256 << 20);
        thread.Start();
        thread.Join();
        // The command text is prefixed to the message. Program catches InvalidOperationException,
        // prints the message and goes on to the next command.
        if (error != null) throw new InvalidOperationException(command + ": " + error.Message, error);
        var log = new StringBuilder(output);
        for (; m_logged < Engine.Console.Count; m_logged++) log.AppendLine("log: " + Engine.Console[m_logged]);
        if (Quit) log.AppendLine("Application quit");
        return log.ToString();
    }

    string Execute(string command)
    {
        // The verb runs up to the first space and the rest is trimmed; for example "hold W 30"
        // gives verb "hold" and rest "W 30".
        int space = command.IndexOf(' ');
        string verb = space < 0 ? command : command.Substring(0, space);
        string rest = space < 0 ? "" : command.Substring(space + 1).Trim();
        if (verb == "scene")
        {
            // A scene is given by build index or by name. Any index below 0 or past the registered
            // scenes yields "no scene" and loads nothing.
            int index = int.TryParse(rest, out int i) ? i : Engine.SceneIndex(rest);
            if (index < 0 || index >= Engine.Scenes.Count) return "no scene " + rest + "\n";
            // With no active scene, the scene is loaded directly. Otherwise SceneManager.LoadScene
            // is called and one frame is run for the switch. Both paths then run one more frame.
            if (Engine.ActiveScene < 0) Engine.DoLoadScene(index);
            else
            {
                SceneManager.LoadScene(index);
                Frames(1);
            }
            Frames(1);
            return "";
        }
        // Any command other than "scene", given before a scene is active, first loads build index
        // 0, so a session starts at the main menu.
        if (Engine.ActiveScene < 0)
        {
            Engine.DoLoadScene(0);
            Frames(1);
        }
        // Splitting at the last space lets names contain spaces: "select Language Dropdown
        // Deutsch" gives first "Language Dropdown" and last "Deutsch". With no space, last is ""
        // and first is all of rest.
        string last = rest.Contains(' ') ? rest.Substring(rest.LastIndexOf(' ') + 1) : "";
        string first = rest.Contains(' ') ? rest.Substring(0, rest.LastIndexOf(' ')) : rest;
        switch (verb)
        {
            case "frames": Frames(int.Parse(rest)); return "";
            case "show": return Show();
            case "click": return InFrame(() => Click(rest));
            case "select": return InFrame(() => Select(first, last));
            case "type": return InFrame(() => Type(first, last));
            // "press" is a hold of exactly one frame.
            case "press": return Hold(rest, 1);
            case "hold": return Hold(first, int.Parse(last));
            case "mouse":
                // Takes "mouse x z n": a world point at height 0.5 is projected to the screen
                // again on each of n frames with the button down, then released with one more
                // frame. The loop stops early once Quit is set, and if there is no main camera the
                // last mouse position is kept.
                string[] p = rest.Split(' ');
                var point = new Vector3(float.Parse(p[0]), 0.5f, float.Parse(p[1]));
                for (int n = int.Parse(p[2]); n > 0 && !Quit; n--)
                {
                    Camera camera = Camera.main;
                    if (camera != null) Input.mousePosition = camera.WorldToScreenPoint(point);
                    Input.SetMouseButton(true);
                    Frames(1);
                }
                Input.SetMouseButton(false);
                Frames(1);
                return "";
            default: return "unknown command: " + command + "\n";
        }
    }

    void Frames(int count)
    {
        // The loop stops as soon as Quit turns true, so frames asked for after a quit are not run.
        for (int i = 0; i < count && !Quit; i++) Engine.Frame();
    }

    // The player's UI events are taken in a frame, after Update, as the EventSystem does.
    string InFrame(Func<string> uiEvent)
    {
        string result = null;
        Engine.Frame(() => result = uiEvent());
        return result;
    }

    string Type(string name, string text)
    {
        // Takes the first object with that exact name that has a Text, and replaces its whole
        // text.
        Text field = Find<Text>(name).FirstOrDefault();
        if (field == null) return "no text " + name + "\n";
        field.text = text;
        return "";
    }

    string Hold(string key, int frames)
    {
        // Key names are parsed case-insensitively into KeyCode. The key is down for the given
        // frames, then up for one extra frame so the release is also seen.
        if (!Enum.TryParse(key, true, out KeyCode code)) return "no key " + key + "\n";
        Input.SetKey(code, true);
        Frames(frames);
        Input.SetKey(code, false);
        Frames(1);
        return "";
    }

    static IEnumerable<T> Find<T>(string name) where T : Component
    {
        // Matches exact names over every object in Engine.Objects and drops objects lacking T. The
        // query is lazy and is evaluated again on each enumeration.
        return Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).Where(c => c != null);
    }

    // A click on the first interactable Button or Toggle of that name, as the EventSystem does.
    string Click(string name)
    {
        // Only an interactable match is clicked. The second lookup tells a present but disabled
        // control apart from a missing one. A Selectable that is neither a Toggle nor a Button is
        // found, but nothing happens to it.
        Selectable target = Find<Selectable>(name).FirstOrDefault(s => s.IsInteractable());
        if (target == null) return Find<Selectable>(name).Any() ? name + " is not interactable\n" : "no button " + name + "\n";
        if (target is Toggle toggle) toggle.isOn = !toggle.isOn;
        else if (target is Button button) button.onClick.Invoke();
        return "";
    }

    string Select(string name, string option)
    {
        // A missing or non-interactable dropdown and an option with no exactly matching text both
        // give the same "no option" message.
        Dropdown dropdown = Find<Dropdown>(name).FirstOrDefault(d => d.IsInteractable());
        int index = dropdown == null ? -1 : dropdown.options.FindIndex(o => o.text == option);
        if (index < 0) return "no option " + option + " in " + name + "\n";
        dropdown.value = index;
        return "";
    }

    // Shown while no Animator above it (a menu, a tab) is closed.
    static bool Shown(Transform t)
    {
        // Walks from t up through every parent to the root. The first Animator whose "IsOpen" bool
        // is false hides t.
        for (; t != null; t = t.parent)
        {
            Animator animator = t.GetComponent<Animator>();
            if (animator != null && !animator.GetBool("IsOpen")) return false;
        }
        return true;
    }

    public string Show()
    {
        var s = new StringBuilder();
        Scene scene = SceneManager.GetActiveScene();
        s.AppendLine("scene: " + scene.buildIndex + " " + scene.name);
        MenuHandler menus = MenuHandler.menuHandler;
        GameControl control = GameControl.control;
        // Prints "-" when there is no menu handler or it has no current menu. The paused and
        // level-type fields appear only while a GameControl exists.
        s.AppendLine("menu: " + (menus != null && menus.CurrentMenu != null ? menus.CurrentMenu.name : "-")
            + (control != null ? "  paused: " + control.paused + "  level type: " + control.levelType : ""));
        foreach (Text text in Engine.Objects.Select(o => o.GetComponent<Text>()).Where(t => t != null && Shown(t.transform)))
            s.AppendLine("  " + text.name + ": " + text.text.Replace("\r\n", " / ").Replace("\n", " / "));
        foreach (string label in Engine.GuiLabels) s.AppendLine("gui: " + label);
        s.AppendLine("music: " + (AudioMixerSnapshot.current != null ? AudioMixerSnapshot.current.name : "-"));
        Maze(s);
        return s.ToString();
    }

    static void Maze(StringBuilder s)
    {
        // Cells are keyed by position rounded to whole x and z. A later write to the same cell
        // replaces an earlier one.
        var cells = new Dictionary<(int, int), char>();
        (int, int) Cell(Component c) { return (Mathf.RoundToInt(c.transform.position.x), Mathf.RoundToInt(c.transform.position.z)); }
        foreach (GameObject o in Engine.Objects)
        {
            if (o.GetComponent<Wall>() != null) cells[Cell(o.transform)] = '#';
            Node node = o.GetComponent<Node>();
            // A Node is written after a Wall on the same object, so such an object shows '.' or
            // '~' (destroyed), not '#'.
            if (node != null) cells[Cell(o.transform)] = node.destroyed ? '~' : '.';
        }
        // Without any walls or nodes, no maze section is printed at all.
        if (cells.Count == 0) return;
        // Marks are applied in this order, so later entries win on a shared cell: a
        // PlayerController 'P' covers an Enemy 'E', which covers a Ghost 'G', and so on.
        // IsInstanceOfType also matches subclasses, so AbsorbOrb, InvisiBot and CommandBot show as
        // 'E'.
        var marks = new (Type type, char mark)[] { (typeof(LevelComplete), 'X'), (typeof(GlowStone), 'o'), (typeof(UpgradeToken), 'T'), (typeof(LightOrb), 'L'),
            (typeof(GuideOrb), 'O'), (typeof(PlayerDecoy), 'D'), (typeof(Ghost), 'G'), (typeof(Enemy), 'E'), (typeof(PlayerController), 'P') };
        foreach (var (type, mark) in marks)
            foreach (Component c in Engine.Objects.SelectMany(o => o.GetComponents<Component>()).Where(c => type.IsInstanceOfType(c)))
                cells[Cell(c)] = mark == 'X' && !c.GetComponent<ParticleSystem>().isPlaying ? 'x' : mark;
        int minX = cells.Keys.Min(k => k.Item1), maxX = cells.Keys.Max(k => k.Item1);
        int minZ = cells.Keys.Min(k => k.Item2), maxZ = cells.Keys.Max(k => k.Item2);
        // Rows are printed from the largest z down, so +z is up. For example, cells at x 0..2 and
        // z 0..1 print two rows of three characters, with z 1 first.
        s.AppendLine("maze: x " + minX + ".." + maxX + ", z " + maxZ + " (top).." + minZ);
        for (int z = maxZ; z >= minZ; z--)
        {
            var row = new StringBuilder();
            // Cells with no entry are blanks, and TrimEnd removes the blanks at the end of each
            // row.
            for (int x = minX; x <= maxX; x++) row.Append(cells.TryGetValue((x, z), out char c) ? c : ' ');
            s.AppendLine(row.ToString().TrimEnd());
        }
    }
}
