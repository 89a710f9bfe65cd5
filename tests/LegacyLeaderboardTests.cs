/*
 * Runs the menus and the leaderboard scene against ScoreServer over the engine's legacy
 * networking, with Play(true) giving each test its own server. Other players' scores are put in by
 * calling the server's RPC handler directly. Rows are read back as the texts of the Place, Name
 * and Score objects. The checks cover ids for new players, paging and board changes, the own-page
 * lookup for a known id, submitting, a silent server, a version mismatch and a down status read
 * from TSS.txt.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Leaderboard with the engine's legacy networking and the stand-in score server (--legacy-leaderboard).</summary>
public class LegacyLeaderboardTests {
    static Play Legacy(params (string, object)[] prefs) => new Play(true, prefs);

    /// <summary>Scores sent by other players' games.</summary>
    static void Seed(ScoreServer server, string board, string difficulty, int count, int firstId) {
        // Any NetworkView serves as the sender. The args follow SubmitScore's order: player, id,
        // board, difficulty, score, name, and a trailing value the server does not read.
        var peer = new GameObject("peer").AddComponent<NetworkView>();
        // Player i+1 scores (i+1)*100 under the name P01, P02 and so on, so with 20 rows P20 leads
        // with 2000, and ids run upward from firstId.
        for (int i = 0; i < count; i++)
            server.OnRPC(peer, "SubmitScore", new object[] { Network.player, firstId + i, board, difficulty, (i + 1) * 100, "P" + (i + 1).ToString("00"), 1 });
    }

    static string Row(int i) => Play.Text("Place" + i) + " " + Play.Text("Name" + i) + " " + Play.Text("Score" + i);

    [Fact]
    public void ANewPlayerGetsAnIdAndPagesThroughTheBoards() {
        var play = Legacy(("User", "Viewer"));
        Seed(play.Server, "Range", "Easy", 20, 1);
        Seed(play.Server, "Fast", "Easy", 3, 30);
        play.Run("tap LeaderBoards", "wait 1");
        // The seeds used ids 1-20 and 30-32, so NewUser hands out the highest id plus one: 32 + 1
        // = 33.
        Assert.Equal((33, "LeaderBoard", "Map: Range"), (PlayerPrefs.GetInt("ID"), Play.Following, Play.Text("BoardMap")));
        Assert.Equal(("1 P20 2000", "14 P07 700"), (Row(0), Row(13)));
        play.Run("tap PageDown", "wait 0.1");
        // Page two holds ranks 15 to 20, which is six rows. Row(6) is blank, so its three empty
        // texts join into two spaces.
        Assert.Equal(("15 P06 600", "  "), (Row(0), Row(6)));
        play.Run("tap PageDown", "wait 0.1");
        // Paging down from the last page leaves PageNum at 2 and the rows unchanged. The server
        // also clamps any requested page to lastPage, which is (20 + 13) / 14 = 2.
        Assert.Equal((2, "15 P06 600"), (Play.Get<Leaderboard>("Main Camera").PageNum, Row(0)));
        play.Run("tap PageUp", "wait 0.1", "tap PageUp", "wait 0.1");
        Assert.Equal((1, "1 P20 2000"), (Play.Get<Leaderboard>("Main Camera").PageNum, Row(0)));
        play.Run("tap PageDown", "wait 0.1", "tap TopOfList", "wait 0.1");
        Assert.Equal("1 P20 2000", Row(0));
        play.Run("tap MapLeft", "wait 0.1");
        // MapLeft wraps from Range to QuickDraw, whose Easy board holds the three Fast scores.
        Assert.Equal(("Map: QuickDraw", "1 P03 300", "  "), (Play.Text("BoardMap"), Row(0), Row(3)));
        play.Run("tap DifficultyLeft", "wait 0.1");
        // DifficultyLeft from Easy wraps to Hard, which no one has scored on, so the first row is
        // blank.
        Assert.Equal(("Hard", "  "), (PlayerPrefs.GetString("LeaderDifficulty"), Row(0)));
        play.Run("tap Back");
        // Back disconnects from the server and returns to level 0.
        Assert.Equal((false, 0), (Network.isClient, Application.loadedLevel));
    }

    [Fact]
    public void AKnownPlayerGetsTheirBestsAndTheirOwnPageWithTheirRowLit() {
        var play = Legacy(("User", "P05"), ("ID", 5));
        Seed(play.Server, "Range", "Easy", 20, 1);
        Seed(play.Server, "Fast", "Hard", 5, 1);
        play.Run("tap LeaderBoards", "wait 1");
        // SyncScores answers the six bests in board order. RangeHard has no score, so it reads 0.
        Assert.Equal((500, 500, 0), (PlayerPrefs.GetInt("RangeEasyBest"), PlayerPrefs.GetInt("FastHardBest"), PlayerPrefs.GetInt("RangeHardBest")));
        // P05's 500 is 16th of 20, which is index 15, so GetLeaderBoard opens page 15 / 14 + 1 =
        // 2. There it is the second row, drawn red.
        Assert.Equal("16 P05 500", Row(1));
        Assert.Equal((Color.red, Color.white), (Play.Get<Renderer>("Name1").material.color, Play.Get<Renderer>("Name0").material.color));
    }

    [Fact]
    public void SubmittingAHighScoreSendsItAndThenShowsItsBoard() {
        var play = Legacy(("User", "Sam"), ("RangeEasyHigh", 1200)).Run("tap CombatReport", "wait 1", "tap Submit", "wait 1");
        Assert.Equal((3, "SubmitScore", "Submitted!"), (Application.loadedLevel, Play.Following, Play.Text("Submitting")));
        // The server's reply sets RangeEasyBest to the High value, and Best equal to High is what
        // the combat report treats as already sent.
        Assert.Equal(PlayerPrefs.GetInt("RangeEasyHigh"), PlayerPrefs.GetInt("RangeEasyBest"));
        play.Run("tap Leaderboard", "wait 1");
        Assert.Equal(("LeaderBoard", "1 Sam 1200"), (Play.Following, Row(0)));
    }

    [Fact]
    public void AnUnansweredSubmitFailsAfterFiveSecondsAndOffersToTryAgain() {
        var play = Legacy(("User", "Sam"), ("ID", 3), ("RangeEasyHigh", 1200));
        // With Answering false, OnRPC returns at once, so the submit never gets a reply.
        play.Server.Answering = false;
        play.Run("tap CombatReport", "wait 1", "tap Submit");
        var seen = new HashSet<string>();
        // 45 steps of 0.03 s sample the label over about 1.35 s. Superset then requires every
        // sampled label to be one of the four dot counts.
        for (int i = 0; i < 45; i++) {
            play.Run("wait 0.03");
            seen.Add(Play.Text("Submitting"));
        }
        Assert.Superset(new HashSet<string> { "Submiting Score", "Submiting Score.", "Submiting Score..", "Submiting Score..." }, seen);
        // This brings the time since Submit to 1.35 + 4 = 5.35 s, past the five-second limit.
        play.Run("wait 4");
        Assert.Equal(("Opps! Didn't Work", "Try Again?"), (Play.Text("Submitting"), Play.TextOf("Leaderboard")));
        play.Run("tap Leaderboard");
        // Try Again reloads level 3, so it has now been loaded twice.
        Assert.Equal(2, play.Log.Count(l => l == "-- level 3 loaded"));
    }

    [Fact]
    public void AnotherGameVersionIsToldToUpdate() {
        var play = Legacy(("User", "Sam"), ("ID", 3));
        // Any value other than the version the game sends makes SameVersion answer PleaseUpdate.
        play.Server.Version = 2;
        play.Run("tap LeaderBoards", "wait 1");
        Assert.Equal(("Please Update Game", "ConnectingToServer", false), (Play.Text("Connection"), Play.Following, Network.isClient));
    }

    [Fact]
    public void AStatusOfDMeansTheServerIsDown() {
        // The game fetches TSS.txt, and an answer of D shows the down message instead of
        // connecting.
        using var status = new WebAnswer("D");
        var play = Legacy(("User", "Sam")).Run("tap LeaderBoards", "wait 0.5");
        Assert.Contains("/TSS.txt", status.Paths);
        Assert.Equal("Sorry The Server Is Down", Play.Text("Connection"));
    }
}
