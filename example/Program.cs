// The host: what the Unity player does. Starts a scene, runs the frames and reads the player's commands,
// one a line, on standard input: click NAME, tap X Y, swipe DX, wait SECONDS, show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args) {
        // Run takes any TextReader, so the same command loop can also be fed from a file or a
        // string.
        Run(args, Console.In);
    }

    /// <summary>Arguments, in any order: the scene (default scene1), the level for the test scene, the
    /// folder for persistent data.</summary>
    public static void Run(string[] args, TextReader commands) {
        // Each argument is tested in turn: a known scene name picks the scene, an integer sets the
        // level and anything else is the folder, so a later argument of the same kind wins; "test
        // 3 saves" loads test at level 3 with its data in saves.
        string scene = "scene1", folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "persistent");
        int level = 1, number;
        foreach (var arg in args) {
            if (Scenes.names.Contains(arg)) scene = arg;
            else if (int.TryParse(arg, out number)) level = number;
            else folder = arg;
        }
        // The folder is made and handed to Application before the scene loads, so code that runs
        // while the scene loads already finds it.
        Directory.CreateDirectory(folder);
        Application.persistentDataPath = folder;
        Engine.Reset();
        // Registers the builders, with the test one keeping this level; it comes before LoadScene
        // so the name passed there is already registered.
        Scenes.Register(level);
        SceneManager.LoadScene(scene);
        string line;
        while ((line = commands.ReadLine()) != null) {
            // Splits the line into the command and the rest at most; leading spaces are dropped,
            // and blank lines are skipped without being echoed.
            var words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0]) {
                case "click": Click(rest); break;
                // tap needs two numbers, X then Y, with exactly one space between them; the touch
                // begins and ends at that point, a frame each.
                case "tap": var xy = rest.Split(' ').Select(Number).ToArray(); Touch(new Vector2(xy[0], xy[1]), 0, TouchPhase.Began, TouchPhase.Ended); break;
                // A swipe starts at (960, 540) and takes three frames: Began there, then Moved and
                // Ended DX pixels to the right.
                case "swipe": Touch(new Vector2(960, 540), Number(rest), TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended); break;
                // Sixty frames for each second asked, rounded: wait 0.5 gives 30 frames, and a
                // negative or tiny value gives none.
                case "wait": for (int i = (int)Math.Round(Number(rest) * 60); i > 0; i--) Engine.Frame(); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>A touch a frame; after the first one the finger is dx pixels to the right.</summary>
    static void Touch(Vector2 at, float dx, params TouchPhase[] phases) {
        for (int i = 0; i < phases.Length; i++) {
            Input.SetTouch(i == 0 ? at : at + new Vector2(dx, 0), phases[i]);
            Engine.Frame();
        }
    }

    /// <summary>The active object of that name, else the clickable one whose text reads it: pressed, then released.</summary>
    static void Click(string name) {
        // A depth-first list of every active object, roots first; an exact name match anywhere
        // wins over any text match.
        var all = Engine.Roots.SelectMany(Active).ToList();
        var target = all.FirstOrDefault(go => go.name == name)
            ?? all.FirstOrDefault(go => go.GetComponent<Text>() != null && go.GetComponent<Text>().text == name && Clickable(go));
        if (target == null) { Console.WriteLine("nothing to click: " + name); return; }
        // Press, a frame, release, a frame; an exception from the event system is logged and both
        // frames still run.
        foreach (bool down in new[] { true, false }) {
            try { EventSystem.current.Touch(target, down); } catch (Exception e) { Debug.LogError(e); }
            Engine.Frame();
        }
    }

    /// <summary>Whether a button, toggle or pointer handler stands on the object or above it.</summary>
    static bool Clickable(GameObject go) {
        // Walks from the object up through every parent, so a label inside a button counts.
        for (var t = go.transform; t != null; t = t.parent)
            if (t.GetComponents<Component>().Any(c => c is Button || c is Toggle || c is IPointerUpHandler)) return true;
        return false;
    }

    static System.Collections.Generic.IEnumerable<GameObject> Active(GameObject go) {
        // An inactive object hides its whole subtree, even children that are active themselves.
        if (!go.activeInHierarchy) return Enumerable.Empty<GameObject>();
        return new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Active(go.transform.GetChild(i).gameObject)));
    }

    static void Show() {
        foreach (var root in Engine.Roots) Show(root, "");
        foreach (var source in Engine.Roots.SelectMany(Active).SelectMany(go => go.GetComponents<AudioSource>()))
            if (source.isPlaying && source.clip) Console.WriteLine("playing " + source.clip.name);
        // GL.lines holds pairs, start then end; a last unpaired entry is not printed.
        for (int i = 0; i + 1 < GL.lines.Count; i += 2) Console.WriteLine("line " + GL.lines[i] + " -> " + GL.lines[i + 1]);
    }

    /// <summary>
    /// Prints one line per active object, with children indented two more spaces, giving its world
    /// position and whichever of text, toggle state, z angle, x scale and colors apply.
    /// </summary>
    static void Show(GameObject go, string indent) {
        if (!go.activeInHierarchy) return;
        var p = go.transform.position;
        string line = indent + go.name + string.Format(CultureInfo.InvariantCulture, " ({0:F2}, {1:F2})", p.x, p.y);
        var text = go.GetComponent<Text>();
        if (text != null) line += " \"" + text.text + "\"";
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) line += toggle.isOn ? " on" : " off";
        if (go.transform.rotation.eulerAngles.z != 0) line += string.Format(CultureInfo.InvariantCulture, " angle {0:F0}", go.transform.rotation.eulerAngles.z);
        if (go.transform.localScale.x != 1) line += string.Format(CultureInfo.InvariantCulture, " scale {0:F2}", go.transform.localScale.x);
        var graphic = go.GetComponent<Graphic>();
        var sprite = go.GetComponent<SpriteRenderer>();
        if (graphic != null) line += " " + graphic.color;
        if (sprite != null) line += " " + sprite.color;
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
