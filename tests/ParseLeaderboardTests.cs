/*
 * Runs LeaderboardScript against a parse-server at Play.ParseUrl, and checks the stored rows over
 * REST with the master key, apart from the game's own Parse client. Each test starts by purging
 * the users class and the six score classes, so it sees only its own rows. The tests cover
 * registering and renaming a user, uploading unsent high scores as one row per user and board, and
 * paging and switching boards in the leaderboard view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>LeaderboardScript against the tests' own parse-server.</summary>
public class ParseLeaderboardTests {
    static readonly HttpClient http = new HttpClient();
    static readonly string[] Classes = { "users", "rangeeasy", "rangemedium", "rangehard", "fasteasy", "fastmedium", "fasthard" };

    /// <summary>
    /// Sends the master key as well as the app id, since parse-server requires it for purge. The
    /// answer is parsed whatever its status.
    /// </summary>
    static JsonElement Rest(HttpMethod method, string path, object body = null) {
        var request = new HttpRequestMessage(method, Play.ParseUrl + "/" + path);
        request.Headers.Add("X-Parse-Application-Id", "APP");
        request.Headers.Add("X-Parse-Master-Key", "KEY");
        if (body != null) request.Content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
        // Clone keeps the element usable once its JsonDocument is gone.
        return JsonDocument.Parse(http.Send(request).Content.ReadAsStringAsync().Result).RootElement.Clone();
    }

    public ParseLeaderboardTests() {
        // purge/<class> deletes every row of a class but leaves the class in place.
        foreach (var c in Classes) Rest(HttpMethod.Delete, "purge/" + c);
    }

    /// <summary>
    /// Filters a class on userId through the REST where parameter, a URL-escaped JSON object such
    /// as {"userId":"u1"}.
    /// </summary>
    static List<JsonElement> Rows(string className, string userId) =>
        Rest(HttpMethod.Get, "classes/" + className + "?where=" + System.Uri.EscapeDataString(JsonSerializer.Serialize(new { userId }))).GetProperty("results").EnumerateArray().ToList();

    [Fact]
    public void FirstVisitRegistersTheUserAndALaterVisitRenamesIt() {
        var play = new Play(false, ("User", "Alice")).Run("tap LeaderBoards", "wait 1");
        // The game keeps its Parse user id as a string in the userIdParse pref.
        string id = PlayerPrefs.GetString("userIdParse");
        Assert.Equal("Alice", Rest(HttpMethod.Get, "classes/users/" + id).GetProperty("username").GetString());

        play.Run("tap Back", "wait 0.1", "tap CombatReport", "wait 1", "tap UserName", "type Alicia", "click Accept", "wait 1", "tap Back", "wait 1", "tap LeaderBoards", "wait 1");
        // Renaming in the combat report and visiting the board again updates the same users row;
        // no new id is made.
        Assert.Equal(id, PlayerPrefs.GetString("userIdParse"));
        Assert.Equal("Alicia", Rest(HttpMethod.Get, "classes/users/" + id).GetProperty("username").GetString());

        Rest(HttpMethod.Delete, "classes/users/" + id);
        // With its row deleted on the server, the stored id is unknown. The next visit registers a
        // new id under the current name and still reaches the board.
        play.Run("tap Back", "wait 0.1", "tap LeaderBoards", "wait 1");
        string newId = PlayerPrefs.GetString("userIdParse");
        Assert.NotEqual(id, newId);
        Assert.Equal(("Alicia", "LeaderBoard"), (Rest(HttpMethod.Get, "classes/users/" + newId).GetProperty("username").GetString(), Play.Following));
    }

    [Fact]
    public void EachHighScoreIsKeptAsOneRowPerUserAndMarkedSent() {
        var play = new Play(false, ("User", "Sam"), ("RangeEasyHigh", 1500), ("FastHardHigh", 900)).Run("tap LeaderBoards", "wait 1");
        string id = PlayerPrefs.GetString("userIdParse");
        // High scores are uploaded on the first board visit into classes named by map and
        // difficulty in lower case, one row per userId.
        Assert.Equal(("Sam", 1500), (Rows("rangeeasy", id).Single().GetProperty("username").GetString(), Rows("rangeeasy", id).Single().GetProperty("score").GetInt32()));
        Assert.Equal(900, Rows("fasthard", id).Single().GetProperty("score").GetInt32());
        // There is no RangeMediumHigh pref, so nothing is sent for that board.
        Assert.Empty(Rows("rangemedium", id));
        // After the upload each Best is set to its High, which marks the score as sent.
        Assert.Equal((1500, 900), (PlayerPrefs.GetInt("RangeEasyBest"), PlayerPrefs.GetInt("FastHardBest")));

        PlayerPrefs.SetInt("RangeEasyHigh", 2000);
        play.Run("tap Back", "wait 0.1", "tap LeaderBoards", "wait 1");
        // A higher High is sent on the next visit and replaces the score in the same row, since
        // Single finds only one row.
        Assert.Equal(2000, Rows("rangeeasy", id).Single().GetProperty("score").GetInt32());
        play.Run("tap Back", "wait 0.1", "tap CombatReport", "wait 1");
        // Best now equals High, so the combat report shows the score as sent.
        Assert.Equal("Submitted Highscore", Play.TextOf("Submit"));
    }

    [Fact]
    public void TheBoardPagesByScoreAndChangesMapAndDifficulty() {
        // Twenty Range Easy rows, P01 to P20, scoring 100 to 2000, then three QuickDraw Easy rows
        // and one Range Medium row.
        for (int i = 1; i <= 20; i++) Rest(HttpMethod.Post, "classes/rangeeasy", new { username = "P" + i.ToString("00"), userId = "u" + i, score = i * 100 });
        for (int i = 1; i <= 3; i++) Rest(HttpMethod.Post, "classes/fasteasy", new { username = "F" + i, userId = "f" + i, score = i * 10 });
        Rest(HttpMethod.Post, "classes/rangemedium", new { username = "M1", userId = "m1", score = 5 });
        string Row(int i) => Play.Text("Place" + i) + " " + Play.Text("Name" + i) + " " + Play.Text("Score" + i);

        var play = new Play(false, ("User", "Viewer")).Run("tap LeaderBoards", "wait 1");
        Assert.Equal(("Connected!", "LeaderBoard", "Map: Range", "Difficulty: Easy"), (Play.Text("Connection"), Play.Following, Play.Text("BoardMap"), Play.Text("BoardDiff")));
        Assert.Equal(("1 P20 2000", "14 P07 700"), (Row(0), Row(13)));
        play.Run("tap PageDown", "wait 0.2");
        // Page two holds ranks 15 to 20, P06 with 600 down to P01 with 100, followed by a blank
        // row.
        Assert.Equal(("15 P06 600", "20 P01 100", "  "), (Row(0), Row(5), Row(6)));
        play.Run("tap PageDown", "wait 0.2");
        // Paging down from the last page leaves the second page in place.
        Assert.Equal("15 P06 600", Row(0));
        play.Run("tap PageUp", "wait 0.2", "tap PageUp", "wait 0.2");
        Assert.Equal("1 P20 2000", Row(0));
        play.Run("tap PageDown", "wait 0.2", "tap TopOfList", "wait 0.2");
        Assert.Equal("1 P20 2000", Row(0));

        play.Run("tap MapRight", "wait 0.2");
        // MapRight also reaches QuickDraw, read from fasteasy, and its three rows are followed by
        // a blank one.
        Assert.Equal(("Map: QuickDraw", "1 F3 30", "  "), (Play.Text("BoardMap"), Row(0), Row(3)));
        play.Run("tap DifficultyRight", "wait 0.2", "tap MapLeft", "wait 0.2");
        // Medium, and then MapLeft back to Range, shows rangemedium's single row.
        Assert.Equal(("Medium", "1 M1 5"), (PlayerPrefs.GetString("LeaderDifficulty"), Row(0)));
        play.Run("tap DifficultyLeft", "wait 0.2", "tap Back");
        // DifficultyLeft from Medium gives Easy, and Back returns to level 0.
        Assert.Equal(("Easy", 0), (PlayerPrefs.GetString("LeaderDifficulty"), Application.loadedLevel));
    }
}
