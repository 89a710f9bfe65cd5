using UnityEngine;

// The score server's answers as the board and the stored bests read them (format: stubs/ScoreServer.cs).
public partial class Leaderboard {
    static readonly string[] BestKeys = { "RangeEasyBest", "RangeMediumBest", "RangeHardBest", "FastEasyBest", "FastMediumBest", "FastHardBest" };

    /// <summary>
    /// Fills the rows from a page, "name]score]" for each row in rank order, with places counted from
    /// (Page-1)*14+1, and clears the rows the page doesn't fill. The user's own row, User with usersScore
    /// (-1 when the user has none on this board), gets TextMaterials[1], the others TextMaterials[0].
    /// </summary>
    public virtual void DisplayScoreBoard(string tempScores, int Page, int usersScore) {
        string[] values = tempScores.Split(']');
        for (int i = 0; i < BoardNames.Length; i++) {
            bool filled = 2 * i + 1 < values.Length;
            string rowName = filled ? values[2 * i] : string.Empty;
            string rowScore = filled ? values[2 * i + 1] : string.Empty;
            ((TextMesh)BoardPlaces[i].GetComponent(typeof(TextMesh))).text = filled ? ((Page - 1) * 14 + i + 1).ToString() : string.Empty;
            ((TextMesh)BoardNames[i].GetComponent(typeof(TextMesh))).text = rowName;
            ((TextMesh)BoardScore[i].GetComponent(typeof(TextMesh))).text = rowScore;
            bool own = filled && rowName == PlayerPrefs.GetString("User") && rowScore == usersScore.ToString();
            BoardPlaces[i].renderer.material = BoardNames[i].renderer.material = BoardScore[i].renderer.material = TextMaterials[own ? 1 : 0];
        }
    }

    /// <summary>
    /// Stores the server's copy of the user's six bests, each ending in ']', in the order RangeEasy,
    /// RangeMedium, RangeHard, FastEasy, FastMedium, FastHard.
    /// </summary>
    public virtual void SyncMyScores(string tempScores) {
        string[] values = tempScores.Split(']');
        for (int i = 0; i < BestKeys.Length && i < values.Length - 1; i++)
            PlayerPrefs.SetInt(BestKeys[i], int.Parse(values[i]));
    }
}
