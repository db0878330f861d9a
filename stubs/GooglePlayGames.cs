// Stand-in for Google Play Games (GooglePlayGames): sign-in succeeds when PLAY_GAMES_PLAYER_ID names the
// local player (PLAY_GAMES_PLAYER_EMAIL gives the e-mail) and fails when none is set; a reported score
// keeps the best per board; showing the leaderboard prints the boards.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        string userId, email;

        public void Authenticate(Action<bool> callback)
        {
            userId = Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER_ID");
            email = Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER_EMAIL") ?? "";
            if (string.IsNullOrEmpty(userId)) userId = null;
            callback(userId != null);
        }

        public bool IsAuthenticated() => userId != null;
        public string GetUserId() => userId ?? "0";
        public string GetUserEmail() => userId != null ? email : "";
        public void SignOut() => userId = null;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (userId != null && (!boards.TryGetValue(board, out long best) || score > best)) boards[board] = score;
            callback(userId != null);
        }

        public void ShowLeaderboardUI()
        {
            if (userId == null) { Console.WriteLine("leaderboard: not signed in"); return; }
            Console.WriteLine("leaderboard:" + (boards.Count == 0 ? " no scores" : ""));
            foreach (var board in boards) Console.WriteLine("  " + board.Key + ": " + board.Value);
        }
    }
}
