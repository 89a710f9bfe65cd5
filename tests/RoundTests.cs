/*
 * Plays whole rounds of each map through Play and checks what the game shows and stores: score,
 * ammo, camera, pause, end screens and the leaderboard hand-off. Each test builds a round with
 * Round, which sets a user and a map pref, reloads the menu and taps into the map. It then drives
 * touches, drags, pinches and waits. State is read back from the Aiming, TutorialAiming or
 * QuickDraw component on the main camera and from PlayerPrefs. Tests share static engine state, so
 * they depend on Play's constructor resetting it and on parallel test runs being disabled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests {
    /// <summary>From the main menu: the map chosen, MapDisplay tapped.</summary>
    static Play Round(int map, params (string, object)[] prefs) =>
        new Play(false, new[] { ("User", (object)"Bob"), ("CurrentMap", map) }.Concat(prefs).ToArray()).Run("tap PlayGame", "wait 1", "tap MapDisplay", "wait 0.1");

    /// <summary>
    /// Read afresh on each use, because every new Play loads a new scene with its own main camera.
    /// </summary>
    static Aiming Aiming => Camera.main.GetComponent<Aiming>();
    /// <summary>
    /// A screen point that hits nothing: shots fired there score 0 but still count in TotalShots
    /// and use up the clip.
    /// </summary>
    static readonly Vector2 Sky = new Vector2(640, 650);

    [Fact]
    public void RangeCountsDownThenScoresEachKindOfTargetWithAPopup() {
        // The countdown starts at 3. A shot before it ends scores nothing (tap 100 gives 0), and
        // the Beep clip playing marks the start.
        var play = Round(0);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Contains("3", Play.Gui("box"));
        Assert.True(Camera.main.audio.isPlaying);
        play.Run("wait 1");
        Assert.Contains("2", Play.Gui("box"));
        play.Run("wait 1");
        Assert.Contains("1", Play.Gui("box"));
        play.Run("tap 100");
        Assert.Equal(0, Aiming.Score);
        play.Run("wait 1");
        Assert.Equal(("Beep", true), (Camera.main.audio.clip.name, Camera.main.audio.isPlaying));

        // A scoring hit disables the target's collider, turns Mover's indicator to Down and shows
        // a "+ 100" popup.
        play.Run("tap 100");
        Assert.Equal(100, Aiming.Score);
        Assert.False(Play.Get<Collider>("100").enabled);
        Assert.Equal("Down", Play.Get<TargetMovement>("Mover").Indicator.renderer.material.name);
        Assert.Equal("+ 100", Play.Text("ScoreDisplay"));
        // 100 plus 25 leaves 250 for TargetA to reach 375. The Popper and Wheel stages each step
        // to 1, and three bullet holes remain with 12 rounds in the clip.
        play.Run("tap 25", "tap TargetA");
        Assert.Equal(375, Aiming.Score);
        Assert.Equal(1, Play.Get<TargetPop>("Popper").stage);
        Assert.Equal(1, Play.Get<TargetRotate>("Wheel").stage);
        Assert.Equal((12f, 3), (Aiming.ClipAmmo, EngineLoop.SceneObjects.Count(g => g.name == "BulletHole")));
        // The score popup removes itself within 1.1 seconds.
        play.Run("wait 1.1");
        Assert.DoesNotContain(EngineLoop.SceneObjects, g => g.name == "ScoreDisplay");
    }

    [Fact]
    public void ZoomHidesTheGunADragTurnsTheViewWithinLockAndATapFires() {
        // The 3.5 second wait clears the countdown. Pinching out narrows the field of view from 60
        // to 40 and hides the gun.
        var play = Round(0).Run("wait 3.5", "pinch out");
        Assert.Equal((40f, false), (Camera.main.fieldOfView, Play.Get<Renderer>("CGun").enabled));
        play.Run("drag 300 360 700 360");
        // A 400 pixel drag turns the view 400/22 degrees, so the yaw is 360 - 18.18 = 341.82. A
        // further 1100 pixels would add 50 more degrees, but the yaw stops at the lock of 320.
        Assert.Equal(360 - 400 / 22f, Camera.main.transform.eulerAngles.y, 2);
        play.Run("drag 100 360 1200 360");
        Assert.Equal(320, Camera.main.transform.eulerAngles.y, 2);
        // Drags fire nothing; only the touch at 640,600 counts as a shot.
        Assert.Equal(0f, Aiming.TotalShots);
        play.Run("touch 640 600");
        Assert.Equal(1f, Aiming.TotalShots);
        // Pinching in restores a field of view of 60, shows the gun and turns the yaw back to 0.
        play.Run("pinch in");
        Assert.Equal((60f, true, Vector3.zero.y), (Camera.main.fieldOfView, Play.Get<Renderer>("CGun").enabled, Camera.main.transform.eulerAngles.y));
    }

    [Fact]
    public void PauseStopsTheTimerAndTargetsUntilResumedAndItsMenuLeaves() {
        // While the pause menu is out at z 1.2, two seconds move neither the timer nor Mover. The
        // click on Pause is not counted as a shot. Tapping Pause again resumes the round, and the
        // timer falls.
        var play = Round(0).Run("wait 3.5", "click Pause");
        float left = Aiming.TotalTime, x = Play.Find("Mover").transform.position.x;
        Assert.Equal(1.2f, Aiming.PauseMenu.localPosition.z);
        play.Run("wait 2");
        Assert.Equal((left, x), (Aiming.TotalTime, Play.Find("Mover").transform.position.x));
        Assert.Equal(0f, Aiming.TotalShots);
        play.Run("tap Pause", "wait 0.5");
        Assert.True(Aiming.TotalTime < left);
        // Menu on the pause screen leaves the round for level 0.
        play.Run("click Pause", "tap Menu");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void AnEmptyClipReloadsAndTheStripReloadsAClipThatIsNotFull() {
        // LVL 6 with CurrentGun 3 gives a clip of 7: seven misses empty it and set reload, and 1.3
        // seconds refill it.
        var play = Round(0, ("LVL", 6), ("CurrentGun", 3)).Run("wait 3.5");
        for (int i = 0; i < 7; i++) play.Driver.TouchAt(Sky);
        Assert.True(Aiming.reload);
        play.Run("wait 1.3");
        Assert.Equal((7f, false), (Aiming.ClipAmmo, Aiming.reload));
        // The touch at 1200,30 is the reload strip. On a full clip it starts no reload. After one
        // more shot leaves 6, it refills to 7, for 7 + 1 = 8 shots in total.
        play.Run("touch 1200 30");
        Assert.False(Aiming.reload);
        play.Driver.TouchAt(Sky);
        play.Run("touch 1200 30", "wait 1.3");
        Assert.Equal(7f, Aiming.ClipAmmo);
        Assert.Equal(8f, Aiming.TotalShots);
    }

    [Theory]
    [InlineData(0, 25)]
    [InlineData(2, 0)]
    public void EasierDifficultiesForgiveANearMiss(int difficulty, int score) {
        // The touch lands 0.55 world units right of the 25 target's centre. Difficulty 0 still
        // counts it as a hit, while difficulty 2 scores nothing.
        var play = Round(0, ("Difficulty", difficulty)).Run("wait 3.5");
        play.TouchWorld(Play.Find("25").transform.position + new Vector3(0.55f, 0, 0));
        Assert.Equal(score, Aiming.Score);
    }

    [Fact]
    public void HitTargetsComeBackUpAfterTheirDownTime() {
        // Ten seconds after being hit, all three targets have their colliders back, show Up
        // indicators, and TargetB has turned back to a yaw of 180.
        var play = Round(0).Run("wait 3.5", "tap 100", "tap 25", "tap TargetB");
        play.Run("wait 10");
        Assert.True(Play.Get<Collider>("100").enabled && Play.Get<Collider>("25").enabled && Play.Get<Collider>("TargetB").enabled);
        Assert.Equal(new[] { "Up", "Up", "Up" }, new[] { Play.Get<TargetMovement>("Mover").Indicator, Play.Get<TargetPop>("Popper").Indicator,
            Play.Get<TargetRotate>("Wheel").Indicator[1] }.Select(i => i.renderer.material.name));
        Assert.Equal(180, Play.Find("TargetB").transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void RangeEndsWithAccuracyXpAndANewBestToSubmit() {
        // One hit from two shots gives a score of 100 and 50% accuracy, worth 1500. At Easy's
        // multiplier of 1.0 the total is 1600. Waiting 62 seconds outlasts the countdown and the
        // round. The hits, shots, high score and XP are stored, and the player's level rises to 2.
        var play = Round(0).Run("wait 3.5", "tap 100");
        play.Driver.TouchAt(Sky);
        play.Run("wait 62");
        Assert.Equal(("Score: 100", "Accuracy Bonus (50%): 1500", "Grand Total(Difficulty *1.0): 1600"), (Play.Text("EndScore"), Play.Text("EndAcc"), Play.Text("EndTotal")));
        Assert.Equal((1, 2, 1600, 1600f, 2), (PlayerPrefs.GetInt("GlockHits"), PlayerPrefs.GetInt("GlockTotal"), PlayerPrefs.GetInt("RangeEasyHigh"), PlayerPrefs.GetFloat("XP"), PlayerPrefs.GetInt("LVL")));
        // With 1600 XP, 600 falls into level 2's span, so the bar is 600/2000 of 14.3, about 4.29
        // wide. The NewHigh and NewBest markers sit at z 0.
        Assert.Equal(("Lvl: 2", 0f, 0f), (Play.Text("Level"), Play.Find("NewHigh").transform.localPosition.z, Play.Find("NewBest").transform.localPosition.z));
        // Level 2 runs from 1000 to 3000 XP.
        Assert.Equal(600 / 2000f * 14.3f, Play.Find("XpBar").transform.localScale.x, 3);
        Assert.Equal("Submit", Play.TextOf("Submit"));
        // Submitting a new best loads level 3 with the location, map, difficulty and score left in
        // prefs for the leaderboard.
        play.Run("tap Submit");
        Assert.Equal((3, "Submit", "Range", "Easy", 1600), (Application.loadedLevel, PlayerPrefs.GetString("LeaderLocation"),
            PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"), PlayerPrefs.GetInt("LeaderScore")));
    }

    [Fact]
    public void ARoundBelowTheBestOffersPlayAgainAndMenu() {
        // Difficulty 1 uses a multiplier of 1.5. No shots gives a total of 0, below the stored
        // 5000, so the button reads Play Again and NewBest stays hidden at z -5. Play Again
        // reloads level 2, and Menu after a second round returns to level 0.
        var play = Round(0, ("Difficulty", 1), ("RangeMediumHigh", 5000), ("RangeMediumBest", 5000)).Run("wait 64");
        Assert.Equal("Grand Total(Difficulty *1.5): 0", Play.Text("EndTotal"));
        Assert.Equal(("Play Again", -5f), (Play.TextOf("Submit"), Play.Find("NewBest").transform.localPosition.z));
        play.Run("tap Submit");
        Assert.Equal(2, Application.loadedLevel);
        play.Run("wait 64", "tap Menu");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void TutorialGuidesThroughEachSkillAndThePopUpTargetEndsIt() {
        // Each skill advances the tutorial one stage: any shot, hitting 100, zooming, hitting
        // TargetA, dragging, unzooming, the reload strip, then a touch held 0.5 seconds. At stage
        // 8, shooting the 50 target exits to level 0.
        var play = Round(1).Run("wait 1");
        var tutorial = Camera.main.GetComponent<TutorialAiming>();
        play.Driver.TouchAt(Sky);
        Assert.Equal(1, tutorial.Stage);
        play.Run("tap 100");
        Assert.Equal(2, tutorial.Stage);
        play.Run("pinch out");
        Assert.Equal(3, tutorial.Stage);
        play.Run("tap TargetA");
        Assert.Equal(4, tutorial.Stage);
        play.Run("drag 600 400 700 400");
        Assert.Equal(5, tutorial.Stage);
        play.Run("pinch in");
        Assert.Equal(6, tutorial.Stage);
        play.Run("touch 1200 30", "wait 1");
        Assert.Equal(7, tutorial.Stage);
        play.Driver.TouchAt(Sky, 0.5f);
        Assert.Equal(8, tutorial.Stage);
        Assert.Contains("Sweet!  I think you are ready!  When you are ready, shoot the pop up target to exit!", Play.Gui("box"));
        play.Run("tap 50");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void TutorialPauseFreezesTimeUntilResumed() {
        // The tutorial pauses by setting the time scale to 0, so Time.time stands still until a
        // second click restores a scale of 1.
        var play = Round(1).Run("click Pause");
        float now = Time.time;
        play.Run("wait 1");
        Assert.Equal((0f, now), (Time.timeScale, Time.time));
        play.Run("click Pause", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Time.time > now);
    }

    [Fact]
    public void TutorialReloadsAnEmptyClipOverTheGunsReloadTime() {
        // A second after emptying the 7-round clip, the tutorial shows 5 with reload still set.
        // Half a second later the clip is full and reload is cleared, so the refill happens over
        // time.
        var play = Round(1, ("LVL", 6), ("CurrentGun", 3)).Run("wait 1.5");
        var tutorial = Camera.main.GetComponent<TutorialAiming>();
        for (int i = 0; i < 7; i++) play.Driver.TouchAt(Sky);
        play.Run("wait 0.8");
        Assert.Equal((5f, true), (tutorial.ClipAmmo, tutorial.reload));
        play.Run("wait 0.5");
        Assert.Equal((7f, false), (tutorial.ClipAmmo, tutorial.reload));
    }

    [Fact]
    public void QuickDrawTurnsSixTargetsAndScoresHitsAndTime() {
        // The gun spot waits at y -0.6. After 3.1 seconds, six distinct targets are on. Hitting
        // turned[0] twice counts once, so six shots give 5 hits, an empty clip, stage 2 and the
        // gun raised to 0.4.
        var play = Round(2);
        var quickDraw = Camera.main.GetComponent<QuickDraw>();
        Assert.Equal(-0.6f, quickDraw.GunSpot.position.y, 3);
        play.Run("wait 3.1");
        var turned = Play.Get<QuickDrawTarget>("FlipTargets").ToTurn.Select(i => "Target" + i).ToList();
        Assert.Equal(6, turned.Distinct().Count());
        Assert.All(turned, t => Assert.True(Play.Get<QuickDrawTargets>(t).on));
        play.Run("tap " + turned[0], "tap " + turned[0], "tap " + turned[1], "tap " + turned[2], "tap " + turned[3], "tap " + turned[4]);
        Assert.Equal((5, 0, 2), (quickDraw.Score, quickDraw.ClipAmmo, quickDraw.Stage));
        Assert.InRange(quickDraw.TotalTime, 0.4f, 0.55f);
        Assert.Equal(0.4f, quickDraw.GunSpot.position.y, 3);
        play.Run("wait 10");
        // The time bonus is round(5.5 / (TotalTime + 0.5) * 500). For example, a TotalTime of 0.5
        // gives 2750. The stored high score and XP both equal 575 plus that bonus.
        int bonus = Mathf.RoundToInt(5.5f / (quickDraw.TotalTime + .5f) * 500);
        Assert.Equal("Hits(5): 575", Play.Text("EndScore"));
        Assert.Equal("Grand Total(Difficulty *1.0): " + (575 + bonus), Play.Text("EndTotal"));
        Assert.Equal((575 + bonus, 575f + bonus), (PlayerPrefs.GetInt("FastEasyHigh"), PlayerPrefs.GetFloat("XP")));
        Assert.Equal((0f, "Submit"), (Play.Find("NewBest").transform.localPosition.z, Play.TextOf("Submit")));
        play.Run("tap Submit");
        Assert.Equal((3, "Fast", 575 + bonus), (Application.loadedLevel, PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetInt("LeaderScore")));
    }

    [Fact]
    public void QuickDrawWithOnlySixTargetsTurnsThemAll() {
        // With only six targets, FindTurn's one valid choice is all of them. Running it on a
        // worker thread with a 5 second wait fails the test instead of hanging if the picking
        // never ends.
        Round(2);
        var flip = Play.Get<QuickDrawTarget>("FlipTargets");
        flip.Targets = flip.Targets.Take(6).ToArray();
        Assert.True(System.Threading.Tasks.Task.Run(flip.FindTurn).Wait(5000));
        Assert.Equal(Enumerable.Range(0, 6), flip.ToTurn.OrderBy(i => i));
    }

    [Theory]
    [InlineData(0.5f, 0.15f)]
    [InlineData(-1f, 0f)]
    public void AmbienceFollowsTheVolumeSetting(float volume, float expected) {
        // A volume of 0.5 gives the ambience 0.15, and -1 is held at 0 rather than going negative.
        Round(0, ("Volume", volume)).Run("wait 0.1");
        Assert.Equal(expected, Play.Get<AudioSource>("Ambience").volume, 3);
    }

    [Fact]
    public void TumbleweedsAllRollOneWayAndShotDebrisRemovesItself() {
        // Six tumbleweeds spawn, all pushed the same way along x and scaled 20 to 38. A miss drops
        // a Shell that is gone after 1.1 seconds, while its bullet hole stays.
        var play = Round(0).Run("wait 3.5");
        var weeds = EngineLoop.SceneObjects.Where(g => g.name == "TumbleWeed").ToList();
        Assert.Equal(6, weeds.Count);
        Assert.Single(weeds.Select(w => System.Math.Sign(w.GetComponent<ConstantForce>().force.x)).Distinct());
        Assert.All(weeds, w => Assert.InRange(w.transform.localScale.x, 20, 38));
        play.Driver.TouchAt(Sky);
        Assert.Contains(EngineLoop.SceneObjects, g => g.name == "Shell");
        play.Run("wait 1.1");
        Assert.DoesNotContain(EngineLoop.SceneObjects, g => g.name == "Shell");
        Assert.Contains(EngineLoop.SceneObjects, g => g.name == "BulletHole");
    }
}
