// Starts the program as host/ does, with the prefs kept in memory, and drives it through the host's commands.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play {
    /// <summary>The tests' own parse-server, started by the README's test command.</summary>
    public const string ParseUrl = "http://127.0.0.1:1338/parse";
    public readonly List<string> Log = new List<string>();
    public readonly Driver Driver;
    public readonly ScoreServer Server;

    /// <summary>A fresh start of the program; prefs given are stored before the menu loads.</summary>
    public Play(bool legacyLeaderboard = false, params (string key, object value)[] prefs) {
        MainMenu.CurrentLocation = null;
        Aiming.PauseObjects = false;
        adsManager.startUp = true;
        Parse.ParseObject.ServerUrl = ParseUrl;
        EngineLoop.Output = Log.Add;
        Driver = new Driver(Log.Add);
        Server = Driver.Start(legacyLeaderboard, null, 1);
        if (prefs.Length == 0) return;
        foreach (var (key, value) in prefs) {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else if (value is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetString(key, (string)value);
        }
        EngineLoop.LoadLevel(0);
        EngineLoop.Frame();
    }

    public Play Run(params string[] commands) {
        foreach (var c in commands) Driver.Run(c);
        return this;
    }

    public static GameObject Find(string name) => EngineLoop.SceneObjects.First(g => g.name == name);
    public static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
    public static string Text(string name) => Get<TextMesh>(name).text;
    public static string TextOf(string parent) => Find(parent).transform.Find("Text").GetComponent<TextMesh>().text;
    public static string Following => Camera.main.GetComponent<SmoothFollow>().target.name;
    public static IEnumerable<string> Gui(string kind) => EngineLoop.Drawn.Where(d => d.kind == kind).Select(d => d.text);

    /// <summary>A touch on a point of the world as the camera sees it.</summary>
    public Play TouchWorld(Vector3 at) {
        var s = Camera.main.WorldToScreenPoint(at);
        Driver.TouchAt(new Vector2(s.x, s.y));
        return this;
    }
}
