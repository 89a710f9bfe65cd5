// Stand-in for the game's own score server (a game's server, not rebuilt): a plain server in this process,
// listed in the engine stand-in's master server with the host name "Leaderboards", keeping users and scores
// in memory. It answers the Leaderboard script's RPCs. Setting: SCORE_SERVER_VERSION (default 1).
//
// The format of its answers, each value ending in ']':
//   a page of a board: name]score] for each row, in rank order (highest score first, 14 rows a page);
//   a user's bests: six numbers in the order RangeEasy, RangeMedium, RangeHard, FastEasy, FastMedium, FastHard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScoreServer : INetworkServer {
    public const int PageSize = 14;
    static readonly string[] Boards = { "RangeEasy", "RangeMedium", "RangeHard", "FastEasy", "FastMedium", "FastHard" };

    public int Version = int.TryParse(Environment.GetEnvironmentVariable("SCORE_SERVER_VERSION"), out int v) ? v : 1;
    /// <summary>When false, requests go unanswered.</summary>
    public bool Answering = true;
    readonly Dictionary<int, string> users = new Dictionary<int, string>();
    readonly Dictionary<string, Dictionary<int, int>> boards = new Dictionary<string, Dictionary<int, int>>();

    public static ScoreServer Start(string gameType) {
        var server = new ScoreServer();
        MasterServer.RegisterHost(gameType, "Leaderboards", server);
        return server;
    }

    Dictionary<int, int> Board(object map, object difficulty) {
        string key = string.Concat(map, difficulty);
        if (!boards.TryGetValue(key, out var board)) boards[key] = board = new Dictionary<int, int>();
        return board;
    }

    static List<int> Ranking(Dictionary<int, int> board) => board.OrderByDescending(s => s.Value).ThenBy(s => s.Key).Select(s => s.Key).ToList();

    string Bests(int id) => string.Concat(Boards.Select(b => (boards.TryGetValue(b, out var board) && board.TryGetValue(id, out int s) ? s : 0) + "]"));

    string Page(Dictionary<int, int> board, int page) =>
        string.Concat(Ranking(board).Skip((page - 1) * PageSize).Take(PageSize).Select(id => users[id] + "]" + board[id] + "]"));

    public void OnRPC(NetworkView sender, string name, object[] args) {
        if (!Answering) return;
        var player = (NetworkPlayer)args[0];
        void Reply(string method, params object[] values) => sender.RPC(method, player, values);
        void Scores(Dictionary<int, int> board, int page, int id) =>
            Reply("ReceiveScores", Page(board, page), page, board.TryGetValue(id, out int s) ? s : -1);
        int lastPage(Dictionary<int, int> board) => Math.Max(1, (board.Count + PageSize - 1) / PageSize);

        switch (name) {
            case "SameVersion":
                if (Convert.ToInt32(args[1]) != Version) Reply("PleaseUpdate");
                break;
            case "NewUser": {
                int id = users.Keys.DefaultIfEmpty(0).Max() + 1;
                users[id] = (string)args[1];
                Reply("NewUserId", id, args[2]);
                break;
            }
            case "SyncScores": {
                int id = Convert.ToInt32(args[1]);
                users[id] = (string)args[2];
                Reply("SyncingScores", Bests(id));
                break;
            }
            case "SubmitScore": {
                int id = Convert.ToInt32(args[1]), score = Convert.ToInt32(args[4]);
                var board = Board(args[2], args[3]);
                users[id] = (string)args[5];
                board[id] = Math.Max(score, board.TryGetValue(id, out int old) ? old : 0);
                Reply("SumbitedReturn", Bests(id));
                break;
            }
            case "GetLeaderBoard": {
                int id = Convert.ToInt32(args[1]);
                var board = Board(args[2], args[3]);
                int rank = Ranking(board).IndexOf(id);
                Scores(board, rank >= 0 ? rank / PageSize + 1 : 1, id);
                break;
            }
            case "GetLeaderBoardPage": {
                var board = Board(args[1], args[2]);
                Scores(board, Math.Clamp(Convert.ToInt32(args[3]), 1, lastPage(board)), Convert.ToInt32(args[4]));
                break;
            }
        }
    }
}
