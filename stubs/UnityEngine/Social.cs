// Stand-in for Unity's engine (UnityEngine.Social, SocialPlatforms, GameCenter): Game Center sign-in, score and achievement reports kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        // What ReportScore / ReportProgress were given, by board or achievement id (not in Unity; for tests).
        public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            ReportedScores[board] = score;
            callback?.Invoke(true);
        }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedProgress[achievementID] = progress;
            callback?.Invoke(true);
        }
        public static void ShowAchievementsUI() { Engine.Print("Social: achievements"); }

        internal static void Reset()
        {
            user.authenticated = false;
            ReportedScores.Clear();
            ReportedProgress.Clear();
        }

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Kept empty: the game's `using UnityEngine.SocialPlatforms.GameCenter;` needs the namespace.
    public static class GameCenterPlatform
    {
    }
}
