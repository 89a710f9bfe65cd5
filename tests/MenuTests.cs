/*
 * Exercises the main menu scene through the Play harness. It covers the first-run name prompt,
 * camera moves between screens, map and difficulty choice on the play-game screen, the settings
 * bars, and the combat report's gun list and high-score submit. Menu starts each test with a user
 * named Bob plus any extra prefs; only the first test starts with no prefs at all. Results are
 * read from PlayerPrefs, the loaded level, the camera's follow target, and the texts and materials
 * of scene objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
    static Play Menu(params (string, object)[] prefs) => new Play(false, new[] { ("User", (object)"Bob") }.Concat(prefs).ToArray());

    [Fact]
    public void FirstRunTakesOnlyAValidNameAndTheCombatReportReopensIt() {
        var play = new Play();
        Assert.Contains("Click to edit", Play.Gui("field"));
        play.Run("click Accept");
        // Accepting the untouched field is refused with this message.
        Assert.Contains("Invaild User Name, Please Try Again", Play.Gui("box"));
        play.Run("type ", "click Accept", "type Sir admin", "click Accept");
        // Neither a blank name nor "Sir admin" is taken, so User is still empty.
        Assert.Equal("", PlayerPrefs.GetString("User"));
        play.Run("type Sharpshooter12345678", "click Accept");
        // The name is cut to its first 15 characters, leaving Sharpshooter123.
        Assert.Equal("Sharpshooter123", PlayerPrefs.GetString("User"));
        Assert.Empty(Play.Gui("field"));

        play.Run("wait 1", "tap CombatReport", "wait 1", "tap UserName");
        // Tapping UserName on the combat report reopens the field holding the saved name.
        Assert.Contains("Sharpshooter123", Play.Gui("field"));
        play.Run("click Back");
        Assert.Empty(Play.Gui("field"));
    }

    [Fact]
    public void ButtonsMoveTheCameraBetweenScreensAndLeaderBoardsOpensTheRangeBoard() {
        var play = Menu();
        // Each screen becomes both MainMenu's location and the camera's follow target, and Back
        // returns the camera to MainMenu.
        foreach (var screen in new[] { "PlayGame", "Settings", "CombatReport" }) {
            play.Run("tap " + screen, "wait 1");
            Assert.Equal(screen, MainMenu.CurrentLocation);
            Assert.Equal(screen, Play.Following);
            play.Run("tap Back", "wait 1");
            Assert.Equal("MainMenu", Play.Following);
        }
        play.Run("tap LeaderBoards");
        Assert.Equal(3, Application.loadedLevel);
        // LeaderBoards from the main menu loads level 3 on the Range board at Easy, in its
        // LeaderBoard view.
        Assert.Equal(("LeaderBoard", "Range", "Easy"), (PlayerPrefs.GetString("LeaderLocation"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty")));
    }

    [Fact]
    public void PlayGameChangesMapAndDifficultyAndOpensTheirBoard() {
        var play = Menu(("RangeMediumHigh", 900), ("RangeMediumBest", 500)).Run("tap PlayGame", "wait 1", "tap Left");
        // With no CurrentMap pref the map is 0, and Left wraps it to map 2, QuickDraw.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentMap"));
        Assert.Equal("QuickDraw", Play.Get<Renderer>("MapPicture").material.mainTexture.name);
        play.Run("tap Right", "tap Medium", "wait 0.1");
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("CurrentMap"), PlayerPrefs.GetInt("Difficulty")));
        Assert.Equal((Color.red, Color.white), (Play.Get<Renderer>("Medium").material.color, Play.Get<Renderer>("Easy").material.color));
        // MapBest shows the High value of 900, not the Best of 500. Because High is above Best,
        // the button offers to submit.
        Assert.Equal("Best: 900", Play.Text("MapBest"));
        Assert.Equal("Submit Highscore", Play.TextOf("LeaderBoard"));
        play.Run("tap LeaderBoard");
        Assert.Equal((3, "Range", "Medium"), (Application.loadedLevel, PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty")));
        // The board opens in its Submit view, carrying the unsent 900.
        Assert.Equal(("Submit", 900), (PlayerPrefs.GetString("LeaderLocation"), PlayerPrefs.GetInt("LeaderScore")));
    }

    [Fact]
    public void NoBoardButtonAndNoBestForTheTutorialMap() {
        var play = Menu(("CurrentMap", 1)).Run("tap PlayGame", "wait 1");
        Assert.Equal("Best: 0", Play.Text("MapBest"));
        // Map 1 shows a best of 0, and its LeaderBoard button has no screen point.
        Assert.Null(play.Driver.ScreenPointOf("LeaderBoard"));
    }

    /// <summary>
    /// Maps 0, 1 and 2 load levels 2, 1 and 4.
    /// </summary>
    [Theory]
    [InlineData(0, 2)]
    [InlineData(1, 1)]
    [InlineData(2, 4)]
    public void MapDisplayStartsTheMapsRound(int map, int level) {
        Menu(("CurrentMap", map)).Run("tap PlayGame", "wait 1", "tap MapDisplay");
        Assert.Equal(level, Application.loadedLevel);
    }

    [Fact]
    public void ALockedGunSendsMapDisplayToTheCombatReport() {
        Menu(("CurrentGun", 2)).Run("tap PlayGame", "wait 1", "tap MapDisplay");
        // With gun 2 chosen and no LVL pref, MapDisplay loads no round and moves the menu to the
        // combat report.
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal("CombatReport", MainMenu.CurrentLocation);
    }

    [Fact]
    public void SettingsBarsSetVolumeAndSensitivity() {
        var play = Menu().Run("tap Settings", "wait 1");
        Vector3 volume = Play.Find("VolumeBar").transform.position, x = Play.Find("XBar").transform.position, y = Play.Find("YBar").transform.position;
        play.TouchWorld(volume + new Vector3(0, 0, 0.21f));
        // A touch 0.21 along the volume bar gives about 0.3, and the camera's audio follows it.
        Assert.InRange(PlayerPrefs.GetFloat("Volume"), 0.29f, 0.31f);
        Assert.Equal(PlayerPrefs.GetFloat("Volume"), Camera.main.audio.volume);
        play.TouchWorld(volume + new Vector3(0, 0, 0.02f));
        // A touch 0.02 along, near the bar's start, stores -1, while the audio volume and the fill
        // width both go to 0.
        Assert.Equal((-1f, 0f, 0f), (PlayerPrefs.GetFloat("Volume"), Camera.main.audio.volume, Play.Find("VolumeBar").transform.Find("Fill").localScale.x));
        play.TouchWorld(x + new Vector3(0, 0, 0.69f)).TouchWorld(y + new Vector3(0, 0, 0.14f)).Run("wait 0.1");
        Assert.Equal((27f, 16f), (PlayerPrefs.GetFloat("XSens"), PlayerPrefs.GetFloat("YSens")));
        // The X fill is 14.3 wide for 27, and the Y fill is 2.86, a fifth of that, for 16.
        Assert.Equal(14.3f, Play.Find("XBar").transform.Find("Fill").localScale.x, 3);
        Assert.Equal(2.86f, Play.Find("YBar").transform.Find("Fill").localScale.x, 3);
    }

    [Fact]
    public void CombatReportShowsTheGunsRecordAndSubmitsAnUnsentHighScore() {
        var play = Menu(("LVL", 2), ("XP", 2000f), ("GlockHits", 3), ("GlockTotal", 4), ("RangeEasyHigh", 1200), ("RangeEasyBest", 1000))
            .Run("tap CombatReport", "wait 1");
        // Accuracy is GlockHits / GlockTotal, 3 / 4 = 75%. The shown best is the High of 1200, not
        // the Best of 1000.
        Assert.Equal("Best: 1200 Total Accuracy: 75%", Play.Text("Score"));
        Assert.Equal(("Submit Highscore", "LVL: 2", "Gun: Glock"), (Play.TextOf("Submit"), Play.Text("Level"), Play.Text("Gun")));
        // Level 2 runs from 1000 to 3000 XP: 2000 is half of the bar's 14.3.
        Assert.Equal(7.15f, Play.Find("XPBar").transform.localScale.x, 3);

        play.Run("tap Left", "wait 0.1");
        // Left from gun 0 wraps to gun 7, the M4, which shows its unlock level.
        Assert.Equal(7, PlayerPrefs.GetInt("CurrentGun"));
        Assert.Equal(("Gun: M4", "Unlock LVL: 20"), (Play.Text("Gun"), Play.TextOf("UnlockText")));
        // Exactly one CGun object exists, and its material switches to the M4's.
        Assert.Equal("M4", Assert.Single(EngineLoop.SceneObjects, g => g.name == "CGun").GetComponent<Renderer>().material.name);
        play.Run("tap Right");
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentGun"));

        play.Run("tap Submit");
        Assert.Equal(3, Application.loadedLevel);
        // Because Best 1000 is below High 1200, Submit loads the board in its Submit view with
        // Range Easy and the 1200.
        Assert.Equal(("Submit", "Range", "Easy", 1200), (PlayerPrefs.GetString("LeaderLocation"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"), PlayerPrefs.GetInt("LeaderScore")));
    }

    [Fact]
    public void ASentHighScoreCannotBeSubmittedAgain() {
        var play = Menu(("RangeEasyHigh", 1200), ("RangeEasyBest", 1200)).Run("tap CombatReport", "wait 1", "tap Submit");
        // With Best equal to High, the button reads Submitted Highscore, and a tap stays in level
        // 0.
        Assert.Equal("Submitted Highscore", Play.TextOf("Submit"));
        Assert.Equal(0, Application.loadedLevel);
    }
}
