// The commands a player types, one a line. Game time advances at 30 frames a second only when a command
// asks for it; nothing waits in real time. The tests drive the game through the same calls.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Driver {
    readonly Action<string> print;

    public Driver(Action<string> print) { this.print = print; }

    /// <summary>Starts the program: a fresh engine, the scene builders, and level 0.</summary>
    public static ScoreServer Start(bool legacyLeaderboard, string prefsFile, int seed) {
        EngineLoop.Reset(seed, prefsFile);
        Scenes.LegacyLeaderboard = legacyLeaderboard;
        EngineLoop.SceneBuilder = Scenes.Build;
        var server = legacyLeaderboard ? ScoreServer.Start(new Leaderboard().gameName) : null;
        EngineLoop.LoadLevel(0);
        Frame();
        return server;
    }

    /// <summary>Runs one command; false when the program should end.</summary>
    public bool Run(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string rest = line.Trim().Substring(words[0].Length).Trim();
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try {
            switch (words[0]) {
                case "tap": Tap(rest); break;
                case "hold": Hold(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words.Length - 1)); break;
                case "touch": TouchAt(new Vector2(Number(1), Number(2))); break;
                case "drag": Drag(new Vector2(Number(1), Number(2)), new Vector2(Number(3), Number(4))); break;
                case "pinch": Pinch(words[1] == "out"); break;
                case "click": Click(rest); break;
                case "type": Type(rest); break;
                case "wait": Wait(Number(1)); break;
                case "show": Show(); break;
                case "prefs": foreach (var kv in EngineLoop.SavedPrefs) print(kv.Key + " = " + kv.Value); break;
                case "quit": return false;
                default: print("unknown command: " + words[0]); break;
            }
        } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
            print("usage: tap NAME | hold NAME SECONDS | touch X Y | drag X1 Y1 X2 Y2 | pinch out|in | click LABEL | type TEXT | wait SECONDS | show | prefs | quit");
        }
        return true;
    }

    static void Frame(params Touch[] touches) => EngineLoop.Frame(touches);

    /// <summary>The centre, in pixels, of the nearest object of that name that the camera sees.</summary>
    public Vector2? ScreenPointOf(string name) {
        var cam = Camera.main;
        if (!cam) return null;
        return EngineLoop.SceneObjects.Where(g => g.name == name && g.GetComponent<BoxCollider>() && g.GetComponent<BoxCollider>().enabled)
            .Select(g => g.transform.TransformPoint(g.GetComponent<BoxCollider>().center)).Where(at => InView(cam, at))
            .Select(at => cam.WorldToScreenPoint(at)).OrderBy(s => s.z).Select(s => (Vector2?)new Vector2(s.x, s.y)).FirstOrDefault();
    }

    /// <summary>One finger on the object: Began for one frame, Ended the next.</summary>
    public bool Tap(string name) => Hold(name, 0);

    public bool Hold(string name, float seconds) {
        var at = ScreenPointOf(name);
        if (at == null) {
            print("no " + name + " in view");
            return false;
        }
        TouchAt(at.Value, seconds);
        return true;
    }

    public void TouchAt(Vector2 at, float seconds = 0) {
        Frame(new Touch(at, TouchPhase.Began));
        for (int i = 0; i < Math.Round(seconds * 30); i++) Frame(new Touch(at, TouchPhase.Stationary));
        Frame(new Touch(at, TouchPhase.Ended));
    }

    public void Drag(Vector2 from, Vector2 to) {
        Frame(new Touch(from, TouchPhase.Began));
        for (int i = 1; i <= 6; i++) Frame(new Touch(new Vector2(from.x + (to.x - from.x) * i / 6, from.y + (to.y - from.y) * i / 6), TouchPhase.Moved));
        Frame(new Touch(to, TouchPhase.Ended));
    }

    /// <summary>Two fingers that begin together and move apart (out) or together (in) by 300 pixels.</summary>
    public void Pinch(bool apart) {
        float from = apart ? 50 : 200, to = apart ? 200 : 50;
        Touch[] Fingers(float half, TouchPhase phase) => new[] {
            new Touch(new Vector2(Screen.width / 2 - half, Screen.height / 2), phase), new Touch(new Vector2(Screen.width / 2 + half, Screen.height / 2), phase) };
        Frame(Fingers(from, TouchPhase.Began));
        for (int i = 1; i <= 6; i++) Frame(Fingers(from + (to - from) * i / 6, TouchPhase.Moved));
        Frame(Fingers(to, TouchPhase.Ended));
    }

    /// <summary>Taps the GUI button drawn last frame with that text or texture name.</summary>
    public bool Click(string label) {
        var button = EngineLoop.Drawn.LastOrDefault(d => d.kind == "button" && d.text == label);
        if (button.text == null) {
            print("no button " + label);
            return false;
        }
        TouchAt(new Vector2(button.rect.x + button.rect.width / 2, Screen.height - (button.rect.y + button.rect.height / 2)));
        return true;
    }

    public void Type(string text) {
        EngineLoop.Type(text);
        Frame();
    }

    public void Wait(float seconds) {
        for (int i = 0; i < Math.Round(seconds * 30); i++) Frame();
    }

    static bool InView(Camera cam, Vector3 at) {
        var s = cam.WorldToScreenPoint(at);
        return s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
    }

    /// <summary>The level, the place the camera follows, what the GUI drew last frame and the texts in view.</summary>
    public void Show() {
        var cam = Camera.main;
        var follow = cam ? cam.GetComponent<SmoothFollow>() : null;
        print("level " + Application.loadedLevel + (follow && follow.target ? ", camera at " + follow.target.name : string.Empty));
        foreach (var d in EngineLoop.Drawn.Where(d => d.kind != "texture")) print(d.kind + ": " + d.text);
        var textures = EngineLoop.Drawn.Where(d => d.kind == "texture").GroupBy(d => d.text).Select(g => g.Key + " x" + g.Count());
        if (textures.Any()) print("textures: " + string.Join(", ", textures));
        foreach (var g in EngineLoop.SceneObjects) {
            var mesh = g.GetComponent<TextMesh>();
            if (mesh && mesh.text.Length > 0 && InView(cam, g.transform.position)) print((g.transform.parent ? g.transform.parent.name + "/" : string.Empty) + g.name + ": " + mesh.text);
        }
    }
}
