// The start: plays the Unity player's part. Registers the scenes and the Resources content, loads scene 0,
// runs frames at a fixed 1/60 s and reads the input script (a file, or standard input).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Boots once, then hands the script to RunScript. With an argument, the first one is a file
    /// path; otherwise commands come from standard input. The exit code is 0 whether the script
    /// ends or a quit stops it.
    /// </summary>
    public static int Main(string[] args)
    {
        Boot();
        using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
        {
            RunScript(input);
        }
        return 0;
    }

    /// <summary>A new start of the player: the scenes and Resources registered, scene 0 loaded.</summary>
    public static void Boot()
    {
        // Reset comes first so that a second call starts from an empty host. Every scene is
        // registered before LoadScene asks for the CarSelect index.
        EngineHost.Reset();
        Content.Register();
        EngineHost.RegisterScene((int)BuildScene.CarSelect, "Menu", MenuScene.Build);
        EngineHost.RegisterScene((int)BuildScene.GameLevel, "GameLevel", LevelScene.Build);
        EngineHost.RegisterScene((int)BuildScene.LoadingScene, "LoadingScene", LoadingScene.Build);
        EngineHost.LoadScene((int)BuildScene.CarSelect);
    }

    /// <summary>
    /// Reads one command per line until the input ends or a quit is requested. The flag is checked
    /// before each read, so lines after a quit are never read. For example, "p2 hold Fire  #
    /// charge" becomes the words p2, hold and Fire.
    /// </summary>
    public static void RunScript(TextReader input)
    {
        string line;
        while (!EngineHost.quitRequested && (line = input.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            // A null separator array splits on any whitespace, and RemoveEmptyEntries folds runs
            // of spaces or tabs. A blank line or a line that is only a comment gives no words and
            // is skipped.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Command(words);
        }
    }

    /// <summary>
    /// A leading p2 word targets player index 1 and is dropped; every other command goes to player
    /// 0. The second word, or null, is the argument most commands take.
    /// </summary>
    public static void Command(params string[] words)
    {
        int player = 0;
        if (words[0] == "p2")
        {
            player = 1;
            words = words.Skip(1).ToArray();
        }
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait": EngineHost.Run(Number(arg)); break;
            // The count is truncated by the int cast, so "frames 2.9" steps two frames. The quit
            // flag is checked again before each frame.
            case "frames": for (int i = 0; i < (int)Number(arg) && !EngineHost.quitRequested; i++) EngineHost.Step(); break;
            case "press": InputScript.Press(player, arg); break;
            case "hold": InputScript.Hold(player, arg); break;
            case "release": InputScript.Release(player, arg); break;
            // Takes the axis name and a third word as its value, as in "axis Horizontal -1".
            case "axis": InputScript.Axis(player, arg, Number(words[2])); break;
            // Any word but on, or no word, turns it off.
            case "joystick": InputScript.Joystick(arg == "on"); break;
            // Picks among objects with the given name. An optional third word is a 1-based
            // occurrence, so "select Back 2" skips one match. If nothing matches, null is
            // selected.
            case "select": EventSystem.current.SetSelectedGameObject(UnityEngine.Object.FindObjectsOfType<GameObject>().Where(go => go.name == arg).Skip(words.Length > 2 ? (int)Number(words[2]) - 1 : 0).FirstOrDefault()); break;
            case "show": Show(); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("unknown command: " + string.Join(" ", words)); break;
        }
    }

    /// <summary>
    /// The invariant culture keeps the dot as the decimal separator whatever the machine's locale,
    /// so "0.5" parses as one half.
    /// </summary>
    private static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // A text under a transparent canvas group (a closed panel) is not on screen.
    private static bool Hidden(Transform t)
    {
        // Walks from the text up through every ancestor. Only an alpha of exactly zero hides, so a
        // half-faded panel still counts as shown.
        for (; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha == 0f) return true;
        }
        return false;
    }

    /// <summary>Prints the loaded scenes, the selected object, every active Text (not under a transparent canvas group), money, level, health and enemies.</summary>
    public static void Show()
    {
        Console.WriteLine("-- show at " + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        Console.WriteLine("scenes: " + string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)));
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        Console.WriteLine("selected: " + (selected != null ? selected.name : "none"));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Line breaks become " | " so that each text prints on one line.
            if (!string.IsNullOrEmpty(text.text) && !Hidden(text.transform)) Console.WriteLine("text " + text.name + ": " + text.text.Replace("\n", " | "));
        }
        if (GameManager_cs.Instance != null)
        {
            Console.WriteLine("money: " + GameManager_cs.Instance.dataManager.GetMoney() + ", level: " + GameManager_cs.Instance.currentLevel);
            if (SoundManager_cs.Instance != null) Console.WriteLine("options: music " + SoundManager_cs.Instance.GetMusicVolume().ToString("0.##", CultureInfo.InvariantCulture) + ", effects " + SoundManager_cs.Instance.GetEffectsVolume().ToString("0.##", CultureInfo.InvariantCulture) + ", rumble " + (GameManager_cs.Instance.dataManager.CanRumble ? "on" : "off"));
        }
        if (LevelManager_CS.Instance != null)
        {
            // Indexes 0 and 1 print as player 1 and player 2, and a missing or inactive player is
            // skipped. A health fraction of 0.456 prints as 46%.
            for (int i = 0; i < 2; i++)
            {
                Player_CS p = LevelManager_CS.Instance.GetPlayer(i);
                if (p != null && p.gameObject.activeInHierarchy) Console.WriteLine("player " + (i + 1) + " health: " + (p.GetHealthPercentage() * 100f).ToString("0", CultureInfo.InvariantCulture) + "%"
                    + ", paradox: " + (p.GetParadoxPercentage() * 100f).ToString("0", CultureInfo.InvariantCulture) + "%");
            }
            Base_Enemy_CS[] enemies = UnityEngine.Object.FindObjectsOfType<Base_Enemy_CS>();
            // Names are grouped after "(Clone)" is dropped, so three copies of a prefab plus its
            // original count as one name with x4.
            Console.WriteLine("enemies: " + enemies.Length + (enemies.Length > 0 ? " (" + string.Join(", ", enemies.GroupBy(e => e.name.Replace("(Clone)", "")).Select(g => g.Key + (g.Count() > 1 ? " x" + g.Count() : ""))) + ")" : ""));
            foreach (Boss_CS boss in UnityEngine.Object.FindObjectsOfType<Boss_CS>()) Console.WriteLine("boss " + boss.name.Replace("(Clone)", "") + ": " + (boss.getHpPercentage() * 100f).ToString("0", CultureInfo.InvariantCulture) + "%");
        }
    }
}
