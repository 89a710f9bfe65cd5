// Level 3, the leaderboard: LeaderboardScript (or, with --legacy-leaderboard, Leaderboard) on the camera,
// the three places it moves between, the 14 rows and the buttons.
using System.Linq;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// The camera starts where the ConnectingToServer place stands at x 0, so the first Back button
    /// at x 0 belongs to that first screen.
    /// </summary>
    static void LeaderboardScene() {
        var cam = MakeCamera(new Vector3(0, 0, -10), "Click");
        cam.AddComponent<SmoothFollow>();
        cam.AddComponent<NetworkView>();
        // Set looks up each field by name on the component's runtime type, so whichever of the two
        // scripts is added must declare every public field named in the Set call below, or
        // building the level throws MissingFieldException.
        MonoBehaviour board = LegacyLeaderboard ? cam.AddComponent<Leaderboard>() : cam.AddComponent<LeaderboardScript>();
        var size = new Vector3(2.5f, 0.8f, 0.2f);

        Button("Back", null, new Vector3(0, -3, 0), size);

        // Each row's text object is named with its index, Place0 to Place13, and sits 0.6 lower
        // per row: row 0 at y 4.2, row 13 at y 4.2 - 7.8 = -3.6.
        Transform Row(string name, float x, int i) => Text(name + i, null, new Vector3(x, 4.2f - 0.6f * i, 0));
        var rows = Enumerable.Range(0, 14);
        // Several objects share the name Back; Driver picks the one in view nearest the camera, so
        // each screen's Back can still be tapped by name.
        Button("Back", null, new Vector3(91.5f, -3.5f, 0), size);
        Button("MapLeft", null, new Vector3(91.5f, 3, 0), size, "<");
        Button("MapRight", null, new Vector3(108.5f, 3, 0), size, ">");
        Button("DifficultyLeft", null, new Vector3(91.5f, 1.5f, 0), size, "<");
        Button("DifficultyRight", null, new Vector3(108.5f, 1.5f, 0), size, ">");
        Button("PageUp", null, new Vector3(108.5f, -0.5f, 0), size, "Page Up");
        Button("PageDown", null, new Vector3(108.5f, -2, 0), size, "Page Down");
        Button("TopOfList", null, new Vector3(108.5f, -3.5f, 0), size, "Top");

        // Pushed to local x = 4 while a score is sent; the holders' scale puts that off screen.
        Transform Holder(float x) {
            // With an x scale of 4, a child at local x 4 lands 16 world units right of its holder,
            // for example 196 + 16 = 212.
            var h = Obj("Holder", null, new Vector3(x, -1.5f, 0)).transform;
            h.localScale = new Vector3(4, 1, 1);
            return h;
        }
        var again = new Vector3(0.8f, 0.8f, 0.2f);

        // TextMaterials keeps white at index 0 and red at index 1, the index DisplayScoreBoard
        // picks for the user's own row. The three row columns at x 94, 98 and 104 stand in front
        // of the LeaderBoard place at x 100.
        Set(board, ("Locations", new[] { Place("ConnectingToServer", new Vector3(0, 0, -10)), Place("LeaderBoard", new Vector3(100, 0, -10)), Place("SubmitScore", new Vector3(200, 0, -10)) }),
            ("BoardPlaces", rows.Select(i => Row("Place", 94, i)).ToArray()), ("BoardNames", rows.Select(i => Row("Name", 98, i)).ToArray()),
            ("BoardScore", rows.Select(i => Row("Score", 104, i)).ToArray()),
            ("BoardMap", Text("BoardMap", null, new Vector3(97, 5.2f, 0))), ("BoardDiff", Text("BoardDiff", null, new Vector3(103, 5.2f, 0))),
            ("TextMaterials", new[] { white, red }), ("ConnectionObj", Text("Connection", null, new Vector3(0, 1, 0))),
            ("SubmitObj", Text("Submitting", null, new Vector3(200, 1.5f, 0))),
            ("LeaderBoardObj", Button("Leaderboard", Holder(196), Vector3.zero, again, "LeaderBoard")),
            ("BackToMenuObj", Button("Back", Holder(204), Vector3.zero, again)));
    }
}
