// Levels 1 (tutorial), 2 (range) and 4 (quick draw): the camera carries the round's script; the gun, the
// prefabs, the targets and the end-of-round objects are what the scripts look up.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Shared by the pause menu's buttons and the end-of-round buttons.
    /// </summary>
    static readonly Vector3 SmallButton = new Vector3(0.5f, 0.15f, 0.02f);

    /// <summary>
    /// The tutorial gets the shooting fields but no EndOfRound set, so it has no end screen, scored
    /// total or submit note.
    /// </summary>
    static void Tutorial() {
        // Only the camera's audio clip differs between scenes: Reload here, Tick in the scored
        // rounds.
        var cam = MakeCamera(new Vector3(0, 1, -10), "Reload");
        var tutorial = cam.AddComponent<TutorialAiming>();
        Set(tutorial, Round(cam));
        Set(tutorial, Shooting(cam));
        Set(tutorial, ("PauseFire", false));
        // The string becomes the collider's name, which holds the target's points.
        Mover("100", new Vector3(-3, 0.2f, 10));
        Popper("50", new Vector3(2.5f, -0.3f, 8));
        Wheel(new Vector3(0, 4, 25));
    }

    static void Range() {
        var cam = MakeCamera(new Vector3(0, 1, -10), "Tick");
        var aiming = cam.AddComponent<Aiming>();
        Set(aiming, Round(cam));
        Set(aiming, Shooting(cam));
        // submitNote is the field name on the round's script; Set matches it exactly, so Aiming
        // takes HasSubmited and QuickDraw takes toSubmit.
        Set(aiming, EndOfRound(cam, "HasSubmited"));
        Mover("100", new Vector3(-4, 0.2f, 10));
        Mover("50", new Vector3(4, 0.7f, 14));
        Popper("25", new Vector3(0, -0.3f, 8));
        Wheel(new Vector3(0, 5, 20));
        // The prefab carries a ConstantForce and Rigidbody besides its Renderer; being a prefab,
        // it stays out of the scene until it is copied in.
        Set(Obj("Tumbleweeds", null, Vector3.zero).AddComponent<RandomTumble>(),
            ("TumbleWeedPrefab", Prefab("TumbleWeed", typeof(Tumbling), typeof(ConstantForce), typeof(Rigidbody), typeof(Renderer))));
        var ambience = Obj("Ambience", null, Vector3.zero);
        ambience.AddComponent<AudioSource>().clip = new AudioClip("Wind", 10);
        ambience.AddComponent<AudioVolume>();
    }

    /// <summary>
    /// Quick draw uses Round but not Shooting, so it has no sights, gun table or pause menu.
    /// </summary>
    static void QuickDrawScene() {
        var cam = MakeCamera(new Vector3(0, 1, -10), "Tick");
        var quickDraw = cam.AddComponent<QuickDraw>();
        Set(quickDraw, Round(cam));
        Set(quickDraw, EndOfRound(cam, "toSubmit"));
        // This must follow the Round fields, because it reads quickDraw.GunSpot, which Set has
        // just filled, and parents the painted gun to it.
        Painted("CGun", quickDraw.GunSpot, Vector3.zero);
        var flip = Obj("FlipTargets", null, new Vector3(0, 0, 5));
        // Ten targets one unit apart, at local x -4.5 through 4.5, each turned 180 degrees about y
        // like the wheel's targets and tagged Finish.
        var targets = Enumerable.Range(0, 10).Select(i => {
            var t = Box("Target" + i, flip.transform, new Vector3(-4.5f + i, 1, 0), new Vector3(0.8f, 1.5f, 0.05f), "Finish");
            t.transform.localEulerAngles = new Vector3(0, 180, 0);
            t.AddComponent<QuickDrawTargets>();
            return t.transform;
        }).ToArray();
        // ToTurn starts as six zeros.
        Set(flip.AddComponent<QuickDrawTarget>(), ("Targets", targets), ("ToTurn", new int[6]));
        Set(quickDraw, ("FlipTargets", flip.transform));
    }

    /// <summary>What every round shoots with: the gun's spot, the shot sound and flash, shells and holes.</summary>
    static (string, object)[] Round(GameObject cam) {
        var controller = Obj("GameController", null, Vector3.zero, "GameController");
        controller.AddComponent<AudioSource>().clip = new AudioClip("Shot", 0.3f);
        Obj("Flash", controller.transform, new Vector3(0.45f, 0.55f, -8.6f));
        return new (string, object)[] {
            ("GunSpot", Obj("GunSpot", null, new Vector3(0.45f, 0.4f, -9.2f)).transform),
            ("ShellPrefab", Lasting(Prefab("Shell", typeof(Renderer), typeof(Rigidbody), typeof(AudioSource), typeof(DestroyScript)), 1)),
            ("BulletHolePrefab", Lasting(Prefab("BulletHole", typeof(Renderer), typeof(DestroyScript)), 5)),
            ("FlashPrefab", Lasting(Prefab("MuzzleFlash", typeof(Renderer), typeof(DestroyScript)), 0.05f)),
            ("FlashTextures", new[] { new Texture("Flash1"), new Texture("Flash2") }), ("BulletTexture", new Texture("Bullet")),
            ("TextMaterials", new[] { white, red }), ("ButtonClick", new AudioClip("Click", 0.2f)),
        };
    }

    /// <summary>
    /// Sets the prefab's own lifeSpan before it is returned: shells 1 second, bullet holes 5, the
    /// muzzle flash 0.05.
    /// </summary>
    static Transform Lasting(Transform prefab, float seconds) {
        prefab.GetComponent<DestroyScript>().lifeSpan = seconds;
        return prefab;
    }

    /// <summary>The free-aim rounds: sights, score popups, the eight guns and the pause menu.</summary>
    static (string, object)[] Shooting(GameObject cam) {
        // The pause menu is a child of the camera, so it moves with it.
        var pause = Obj("PauseMenu", cam.transform, new Vector3(0, .35f, -10)).transform;
        Button("Pause", pause, new Vector3(-0.3f, -0.35f, 0), SmallButton, "Resume");
        Button("Menu", pause, new Vector3(0.3f, -0.35f, 0), SmallButton, "Menu");
        // Every per-gun array has eight entries in GunKeys order, so index i describes the same
        // gun throughout; for example, index 3 (DE) has a clip of 7, fire rate 0.4, zoom 35,
        // recoil 3 and reload 1.2.
        return new (string, object)[] {
            ("Sights", new[] { new Texture("Sight") }), ("Score_Display", Prefab("ScoreDisplay", typeof(ScoreDisplay), typeof(TextMesh), typeof(Renderer))),
            ("GunPrefabs", Guns()), ("GunClip", new[] { 15, 32, 30, 7, 30, 30, 30, 30 }),
            ("GunFireRate", new[] { .25f, .07f, .1f, .4f, .1f, .12f, .08f, .1f }), ("GunZoom", new[] { 40, 40, 30, 35, 30, 25, 35, 25 }),
            ("Gunrecoil", new[] { 1.5f, 1f, 1.2f, 3f, 1.5f, 1.3f, 1f, 1.2f }), ("GunReload", new[] { 1f, 1.5f, 1.5f, 1.2f, 1.6f, 1.6f, 1.4f, 1.5f }),
            ("ReloadingSound", new AudioClip("Reload", 0.6f)), ("PauseButton", new Texture("Pause")), ("PauseMenu", pause),
        };
    }

    /// <summary>The scored rounds' end screen, hidden behind the camera until the round ends.</summary>
    static (string, object)[] EndOfRound(GameObject cam, string submitNote) {
        // EndGame and everything on it are children of the camera, so positions here are relative
        // to the camera.
        var end = Obj("EndGame", cam.transform, new Vector3(.5f, .35f, -10)).transform;
        // XP reuses the same level table as the menu, and Multiplyer holds three factors: 1, 1.5
        // and 2.
        return new (string, object)[] {
            ("EndGame", end), ("EndScore", Text("EndScore", end, new Vector3(-0.5f, 0.2f, 0))),
            ("EndAcc", Text("EndAcc", end, new Vector3(-0.5f, 0.1f, 0))), ("EndTotal", Text("EndTotal", end, new Vector3(-0.5f, 0, 0))),
            ("LevelObj", Text("Level", end, new Vector3(-0.5f, -0.1f, 0))), ("XpBar", Painted("XpBar", end, new Vector3(-0.9f, -0.2f, 0))),
            ("XP", XPTable), ("Multiplyer", new[] { 1f, 1.5f, 2f }),
            ("newHighObj", Text("NewHigh", end, new Vector3(-0.1f, 0.3f, -5), "New High Score!")),
            ("newBestObj", Text("NewBest", end, new Vector3(0.3f, 0.3f, -5), "New Best!")),
            ("submitOjb", Button("Submit", end, new Vector3(-0.9f, -0.7f, -5), SmallButton, "")),
            ("MainMenuObj", Button("Menu", end, new Vector3(-0.1f, -0.7f, -5), SmallButton, "Menu")),
            (submitNote, Text(submitNote, end, new Vector3(-0.5f, -0.5f, -5), "Submit your best to the leaderboard")),
            ("BeepClip", new AudioClip("Beep", 0.5f)), ("ScoreCounter", new AudioClip("Counter", 0.5f)),
        };
    }

    /// <summary>
    /// Each call makes a new pair, so each target gets its own up and down materials.
    /// </summary>
    static Material[] Indicators() => new[] { new Material("Up", new Color(0, 1, 0)), new Material("Down", Color.red) };

    /// <summary>A sliding target that falls when hit; its collider is named by its points.</summary>
    static void Mover(string points, Vector3 at) {
        // The collider sits 0.8 above the mover's origin, a 1.2 by 1.6 panel tagged Finish;
        // speedRange spans 0.4 to 1.1.
        var mover = Obj("Mover", null, at);
        var target = Box(points, mover.transform, new Vector3(0, 0.8f, 0), new Vector3(1.2f, 1.6f, 0.1f), "Finish");
        Set(mover.AddComponent<TargetMovement>(), ("Indicator", Painted("Indicator", mover.transform, new Vector3(0, 1.8f, 0))),
            ("IndMats", Indicators()), ("speedRange", new Vector2(0.4f, 1.1f)), ("Colliders", new[] { target.transform }));
    }

    /// <summary>A target that sinks when hit; its collider is named by its points.</summary>
    static void Popper(string points, Vector3 at) {
        // The popper is a child of a PopStand at the given point, and its 0.8 square collider is
        // tagged Player.
        var popper = Obj("Popper", Obj("PopStand", null, at).transform, Vector3.zero);
        var target = Box(points, popper.transform, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 0.8f, 0.1f), "Player");
        Set(popper.AddComponent<TargetPop>(), ("Indicator", Painted("Indicator", popper.transform, new Vector3(0, 1, 0))),
            ("IndMats", Indicators()), ("Colliders", new[] { target.transform }));
    }

    /// <summary>A turning wheel with two flip targets.</summary>
    static void Wheel(Vector3 at) {
        var wheel = Obj("Wheel", null, at);
        // The two targets sit 2 units either side of the wheel's centre, tagged Respawn, and the
        // same array is given as both Targets and Colliders.
        var targets = new[] { "TargetA", "TargetB" }.Select((name, i) => {
            var t = Box(name, wheel.transform, new Vector3(i == 0 ? -2 : 2, 0, 0), new Vector3(1, 1, 0.1f), "Respawn");
            t.transform.localEulerAngles = new Vector3(0, 180, 0);
            return t.transform;
        }).ToArray();
        // Each indicator stands 0.8 above its target, IndicatorA over TargetA at x -2 and
        // IndicatorB over TargetB at x 2.
        Set(wheel.AddComponent<TargetRotate>(), ("Targets", targets), ("Colliders", targets), ("IndMats", Indicators()),
            ("Indicator", new[] { Painted("IndicatorA", wheel.transform, new Vector3(-2, 0.8f, 0)), Painted("IndicatorB", wheel.transform, new Vector3(2, 0.8f, 0)) }));
    }
}
