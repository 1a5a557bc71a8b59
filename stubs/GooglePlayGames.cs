// Stand-in for the Google Play Games plug-in (namespaces GooglePlayGames and GooglePlayGames.BasicApi): sign-in and
// the licence server are services that are not rebuilt. Nobody is signed in unless a test's own call sets signedIn,
// and the licence check always refuses. What is reported while signed in is kept and given back.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
    public enum CommonStatusCodes { Success, LicenseCheckFailed }

    public class PlayGamesClientConfiguration {
        public class Builder {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public class EventsClient {
        public readonly Dictionary<string, uint> counts = new Dictionary<string, uint>();
        public void IncrementEvent(string id, uint steps) {
            uint n;
            counts.TryGetValue(id, out n);
            counts[id] = n + steps;
        }
    }
}

namespace GooglePlayGames {
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        // Set by a test's own call only.
        public bool signedIn;
        public readonly EventsClient Events = new EventsClient();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static PlayGamesPlatform Activate() {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }
        public bool IsAuthenticated() { return signedIn; }
        public void Authenticate(Action<bool> callback) { callback(signedIn); }
        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback) { callback(CommonStatusCodes.LicenseCheckFailed, null); }

        public void ReportScore(long score, string board, Action<bool> callback) {
            if (signedIn) scores[board] = score;
            callback(signedIn);
        }
        public void ReportProgress(string id, double percent, Action<bool> callback) {
            if (signedIn) progress[id] = percent;
            callback(signedIn);
        }
        public void LoadAchievements(Action<IAchievement[]> callback) {
            callback(signedIn ? progress.Select(p => (IAchievement)new Achievement(p.Key, p.Value >= 100)).ToArray() : new IAchievement[0]);
        }
        public void ShowLeaderboardUI() { Debug.Log("Leaderboards opened"); }
        public void ShowAchievementsUI() { Debug.Log("Achievements opened"); }

        sealed record Achievement(string id, bool completed) : IAchievement;
    }
}
