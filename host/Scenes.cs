// The engine's part of loading a level: each scene the scripts load is built here in code, with just the
// objects, names, tags, components and field values that the scripts look up. Art is a blank placeholder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes {
    /// <summary>Level 3 holds Leaderboard (legacy networking) in place of LeaderboardScript.</summary>
    public static bool LegacyLeaderboard;

    /// <summary>
    /// The per-gun arrays in Shooting and the menu's GunNames and GunUnlocks follow this order, and
    /// Guns names its prefabs after these keys.
    /// </summary>
    public static readonly string[] GunKeys = { "Glock", "Uzi", "M16", "DE", "AK74U", "Scar", "MP5K", "M4" };
    // Experience at which each level starts: level n runs from XP[n-1] to XP[n].
    static readonly int[] XPTable = Enumerable.Range(0, 32).Select(i => 500 * i * (i + 1)).ToArray();

    /// <summary>
    /// Text materials every builder shares; Build makes them anew before each scene, and
    /// TextMaterials arrays keep white at index 0 and red at index 1.
    /// </summary>
    static Material white, red;

    /// <summary>
    /// The materials are created before the switch so every Text the chosen level makes gets the
    /// current white. Any index outside 0 to 4 throws ArgumentException, before anything is built.
    /// </summary>
    public static void Build(int level) {
        white = new Material("White", Color.white);
        red = new Material("Red", Color.red);
        switch (level) {
            case 0: Menu(); break;
            case 1: Tutorial(); break;
            case 2: Range(); break;
            case 3: LeaderboardScene(); break;
            case 4: QuickDrawScene(); break;
            default: throw new ArgumentException("no level " + level);
        }
    }

    // --- building blocks ---

    /// <summary>Sets a script's fields by name, as a saved scene does.</summary>
    static T Set<T>(T target, params (string field, object value)[] values) {
        // GetField with Public and Instance also finds public fields inherited from a base class.
        // A misspelt name throws MissingFieldException naming the type and field, and a value of
        // the wrong type makes SetValue throw, so a bad entry stops the scene build.
        foreach (var (field, value) in values) {
            var f = target.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, value);
        }
        return target;
    }

    static GameObject Obj(string name, Transform parent, Vector3 at, string tag = null) {
        // The tag is set only when one is given, so other objects keep the default tag.
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        // The parent is attached before localPosition is set, so at counts from the parent; with
        // no parent it is the world position.
        if (parent) g.transform.parent = parent;
        g.transform.localPosition = at;
        return g;
    }

    /// <summary>
    /// Text gets a TextMesh and a white Renderer, with empty text unless some is given.
    /// </summary>
    static Transform Text(string name, Transform parent, Vector3 at, string text = "") {
        var g = Obj(name, parent, at);
        g.AddComponent<TextMesh>().text = text;
        g.AddComponent<Renderer>().material = white;
        return g.transform;
    }

    static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, string tag = null) {
        var g = Obj(name, parent, at, tag);
        g.AddComponent<BoxCollider>().size = size;
        return g;
    }

    /// <summary>A touchable object with the "Text" child that the scripts highlight.</summary>
    static Transform Button(string name, Transform parent, Vector3 at, Vector3 size, string label = null) {
        // Box gives the object a BoxCollider, whose centre Driver uses as the point to touch.
        var b = Box(name, parent, at, size);
        // A null label falls back to the name, so Button("Back", ...) reads Back, while "" gives
        // an empty label the scripts can fill in later.
        Text("Text", b.transform, Vector3.zero, label ?? name);
        return b.transform;
    }

    static Transform Painted(string name, Transform parent, Vector3 at) {
        var g = Obj(name, parent, at);
        // Each painted object gets its own material, named after it.
        g.AddComponent<Renderer>().material = new Material(name, Color.white);
        return g.transform;
    }

    /// <summary>
    /// The component types arrive as runtime values, so AddComponent&lt;T&gt; is built by
    /// reflection for each one.
    /// </summary>
    static Transform Prefab(string name, params Type[] parts) {
        var g = new GameObject(name);
        foreach (var part in parts) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(part).Invoke(g, null);
        // Only prefabs given a Renderer get a material.
        if (g.GetComponent<Renderer>()) g.GetComponent<Renderer>().material = new Material(name, Color.white);
        // Marking it as a prefab keeps it and its children out of SceneObjects and away from Awake
        // until a copy is made.
        EngineLoop.MakePrefab(g);
        return g.transform;
    }

    /// <summary>
    /// Each call makes a new set of eight prefabs; the menu and each Shooting call make their own.
    /// </summary>
    static Transform[] Guns() => GunKeys.Select(k => Prefab(k, typeof(Renderer))).ToArray();

    static GameObject MakeCamera(Vector3 at, string clip) {
        // The camera is named Main Camera and tagged MainCamera, and gets a clip for its own
        // AudioSource.
        var cam = Obj("Main Camera", null, at, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>().clip = new AudioClip(clip, 0.2f);
        return cam;
    }

    /// <summary>
    /// Only Settings passes a yaw, 270; the other places face straight down z.
    /// </summary>
    static Transform Place(string name, Vector3 at, float yaw = 0) {
        var t = Obj(name, null, at).transform;
        t.eulerAngles = new Vector3(0, yaw, 0);
        return t;
    }

    static Transform Bar(string name, Vector3 origin) {
        // The bar spans 0.7 along z from its origin; the scripts scale its "Fill" child to show the value.
        var bar = Box(name, null, origin, new Vector3(0.05f, 0.15f, 0.7f));
        // With the centre at 0.35 the collider runs from the origin to 0.7 along z; with an origin
        // at z -0.35 it spans -0.35 to 0.35.
        bar.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0.35f);
        // The Fill child is returned in place of the bar, so the script's field holds what it
        // scales.
        return Painted("Fill", bar.transform, Vector3.zero);
    }

    // --- level 0: the main menu ---

    static void Menu() {
        var cam = MakeCamera(new Vector3(0, 0, -10), "Click");
        cam.AddComponent<SmoothFollow>();
        var menu = cam.AddComponent<MainMenu>();

        // Places the camera goes to; the screens' objects stand in front of them.
        Transform[] locations = {
            Place("MainMenu", new Vector3(0, 0, -10)), Place("PlayGame", new Vector3(100, 0, -10)),
            Place("Settings", new Vector3(-100, 0, 0), 270), Place("CombatReport", new Vector3(300, 0, -10)),
        };
        var wide = new Vector3(3.5f, 1, 0.2f);
        Button("PlayGame", null, new Vector3(4.5f, 2, 0), wide, "Play Game");
        Button("CombatReport", null, new Vector3(4.5f, 0.7f, 0), wide, "Combat Report");
        Button("LeaderBoards", null, new Vector3(4.5f, -0.6f, 0), wide, "LeaderBoards");
        Button("Settings", null, new Vector3(4.5f, -1.9f, 0), wide, "Settings");

        var arrow = new Vector3(1.5f, 1, 0.2f);
        // This Back, the arrows and MapDisplay stand around the PlayGame place at x 100.
        Button("Back", null, new Vector3(93, -4.5f, 0), new Vector3(2, 0.8f, 0.2f));
        Button("Left", null, new Vector3(95, 0.5f, 0), arrow, "<");
        Button("Right", null, new Vector3(105, 0.5f, 0), arrow, ">");
        var mapDisplay = Box("MapDisplay", null, new Vector3(100, 0.5f, 0), new Vector3(6, 3.5f, 0.2f));
        // Three difficulty labels 3.5 apart, at x 96.5, 100 and 103.5, each made tappable with its
        // own collider.
        var difficulty = new[] { "Easy", "Medium", "Hard" }.Select((d, i) => {
            var b = Text(d, null, new Vector3(96.5f + 3.5f * i, 3.8f, 0), d);
            b.gameObject.AddComponent<BoxCollider>().size = new Vector3(2.5f, 0.8f, 0.2f);
            return b;
        }).ToArray();
        var leaderHolder = Obj("LeaderHolder", null, new Vector3(104, -3.5f, 0)).transform;

        // The settings Back is thin in x and long in z, because the Settings place is turned 270
        // degrees about y.
        Button("Back", null, new Vector3(-102, -0.7f, 0), new Vector3(0.05f, 0.2f, 0.6f));

        // The rest of these objects stand around the CombatReport place at x 300.
        Button("Back", null, new Vector3(293, -4.5f, 0), new Vector3(2, 0.8f, 0.2f));
        // UserName and Submit start with empty labels, and their Text children are passed on below
        // as UserNameObj and SubmitObj.
        var userName = Button("UserName", null, new Vector3(300, 3.5f, 0), new Vector3(5, 0.8f, 0.2f), "");
        Button("Left", null, new Vector3(296, 0.3f, 0), arrow, "<");
        Button("Right", null, new Vector3(304, 0.3f, 0), arrow, ">");
        Button("GunDisplay", null, new Vector3(300, -2.5f, 0), new Vector3(3, 0.8f, 0.2f), "Play");
        var submit = Button("Submit", null, new Vector3(300, -3.5f, 0), new Vector3(4, 0.8f, 0.2f), "");
        // UnlockText sits 3 units right of its holder, and the Text on it starts empty.
        var unlock = Obj("UnlockText", Obj("UnlockHolder", null, new Vector3(300, -1.2f, 0)).transform, new Vector3(3, 0, 0)).transform;
        Text("Text", unlock, Vector3.zero);

        // XSensLevels and YSensLevels both have 11 steps, 7 to 27 and 12 to 32 by twos; GunUnlocks
        // and GunNames have eight entries in GunKeys order. The XP table gives level 1 from 0 to
        // 1000 and level 2 up to 3000.
        Set(menu, ("Locations", locations), ("TextMaterials", new[] { white, red }), ("difficultyObjs", difficulty),
            ("VolumeBar", Bar("VolumeBar", new Vector3(-102, 0.8f, -0.35f))), ("XBar", Bar("XBar", new Vector3(-102, 0.3f, -0.35f))),
            ("YBar", Bar("YBar", new Vector3(-102, -0.2f, -0.35f))),
            ("XSensLevels", new[] { 7, 9, 11, 13, 15, 17, 19, 21, 23, 25, 27 }), ("YSensLevels", new[] { 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32 }),
            ("SubmitObj", submit.Find("Text")), ("XPBar", Painted("XPBar", null, new Vector3(298, -1.5f, 0))), ("XP", XPTable),
            ("LevelObj", Text("Level", null, new Vector3(295, -1.5f, 0))), ("UserNameObj", userName.Find("Text")),
            ("ScoreObj", Text("Score", null, new Vector3(300, 1.8f, 0))), ("GunSpot", Obj("GunSpot", null, new Vector3(300, 0.3f, -2)).transform),
            ("CombatGuns", Guns()), ("GunUnlocks", new[] { 1, 2, 4, 6, 9, 12, 16, 20 }),
            ("GunNames", new[] { "Glock", "Uzi", "M16", "Desert Eagle", "AK74U", "Scar", "MP5K", "M4" }),
            ("UnlockText", unlock), ("GunObj", Text("Gun", null, new Vector3(300, 2.6f, 0))),
            ("MapBest", Text("MapBest", null, new Vector3(100, -2, 0))),
            ("MapTextures", new[] { new Texture("Range"), new Texture("Tutorial"), new Texture("QuickDraw") }),
            ("badNames", new[] { "admin", "moderator", "idiot" }), ("MapPicture", Painted("MapPicture", mapDisplay.transform, Vector3.zero)),
            ("ChangeMaps", Text("ChangeMaps", null, new Vector3(100, -5, 0), "Tap the arrows to change maps")),
            ("ChangeGuns", Text("ChangeGuns", null, new Vector3(300, -4.6f, 0), "Tap the arrows to change guns")),
            ("PlayLeader", Button("LeaderBoard", leaderHolder, Vector3.zero, new Vector3(4, 0.8f, 0.2f), "")));

        // Kept across levels; the copy from a reloaded menu removes itself.
        Obj("adsManager", null, Vector3.zero).AddComponent<adsManager>();
        // GoogleAnalytics gets its own object alongside adsManager.
        Obj("GoogleAnalytics", null, Vector3.zero).AddComponent<GoogleAnalytics>();
    }
}
