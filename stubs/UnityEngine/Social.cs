// Stand-in for the engine's social API (UnityEngine.Social and UnityEngine.SocialPlatforms):
// a plain local user whose sign-in succeeds; reported scores are kept in memory, best per leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            Active.LoadScores(leaderboardID, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's ILocalUser also carries the profile members, such as userName and id, and the
    /// friends list; this stub's interface has only the sign-in state and Authenticate.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Unity's IScore also has the leaderboard ID, user ID, date, rank, formatted value and its own
    /// ReportScore; here only the value is kept.
    /// </summary>
    public interface IScore
    {
        long value { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        void ShowLeaderboardUI();
    }

    /// <summary>The platform in force until another is made active: one local user, scores in memory.</summary>
    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();
        private readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback?.Invoke(false);
                return;
            }

            long old;
            if (!best.TryGetValue(board, out old) || score > old)
            {
                best[board] = score;
            }

            callback?.Invoke(true);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            long value;
            if (!best.TryGetValue(leaderboardID, out value))
            {
                callback?.Invoke(new IScore[0]);
                return;
            }

            callback?.Invoke(new IScore[] { new Score(value) });
        }

        public void ShowLeaderboardUI()
        {
            foreach (var pair in best)
            {
                Debug.Log("Leaderboard " + pair.Key + ": " + user.userName + " " + pair.Value);
            }
        }

        protected void ShowLeaderboard(string leaderboardID)
        {
            long value;
            best.TryGetValue(leaderboardID, out value);
            Debug.Log("Leaderboard " + leaderboardID + ": " + user.userName + " " + value);
        }

        protected void SignOutUser()
        {
            user.authenticated = false;
        }

        private class LocalUser : ILocalUser
        {
            public string userName
            {
                get { return "Local user"; }
            }

            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        private class Score : IScore
        {
            public Score(long value)
            {
                this.value = value;
            }

            public long value { get; }
        }
    }
}
