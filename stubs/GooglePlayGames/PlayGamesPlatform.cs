// Stand-in for the Play Games plugin: a local player who signs in at once, with achievements, scores and saved games kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public bool authenticated { get; internal set; }
    }

    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly Dictionary<string, double> achievementProgress = new Dictionary<string, double>();
        private readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
        private readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            Configuration = configuration;
            localUser = new PlayGamesLocalUser();
            SavedGames = new Dictionary<string, byte[]>();
            SavedGame = new LocalSavedGameClient(this);
        }

        /// <summary>
        /// Made by InitializeInstance, or on first use with saved games disabled.
        /// </summary>
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
                }

                return instance;
            }
        }

        public PlayGamesClientConfiguration Configuration { get; private set; }

        public PlayGamesLocalUser localUser { get; private set; }

        public ISavedGameClient SavedGame { get; private set; }

        /// <summary>
        /// Saved game bytes by file name; tests may read or preset them. A name not here reads as
        /// an empty array.
        /// </summary>
        public Dictionary<string, byte[]> SavedGames { get; private set; }

        /// <summary>
        /// The last progress reported through ReportProgress, by achievement id.
        /// </summary>
        public IReadOnlyDictionary<string, double> AchievementProgress
        {
            get { return achievementProgress; }
        }

        /// <summary>
        /// The sum of the steps sent through IncrementAchievement, by achievement id.
        /// </summary>
        public IReadOnlyDictionary<string, int> AchievementSteps
        {
            get { return achievementSteps; }
        }

        /// <summary>
        /// Every score reported, in order, as leaderboard id -> score.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, long>> Scores
        {
            get { return scores; }
        }

        /// <summary>
        /// Keeps an existing instance (and all it holds) but gives it the new configuration.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance.Configuration = configuration;
        }

        public static void Activate()
        {
            // Nothing to hook up without Unity's Social API; just make sure the instance exists.
            _ = Instance;
        }

        /// <summary>
        /// Drops the instance with everything it kept.
        /// </summary>
        public static void Reset()
        {
            instance = null;
        }

        public void Authenticate(Action<bool, string> callback)
        {
            localUser.authenticated = true;
            callback?.Invoke(true, null);
        }

        public void SignOut()
        {
            localUser.authenticated = false;
        }

        /// <summary>
        /// Reports while signed out answer false and are not kept; so for IncrementAchievement
        /// and ReportScore.
        /// </summary>
        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                achievementProgress[id] = progress;
            }

            callback?.Invoke(localUser.authenticated);
        }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                int sum;
                achievementSteps.TryGetValue(id, out sum);
                achievementSteps[id] = sum + steps;
            }

            callback?.Invoke(localUser.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                scores.Add(new KeyValuePair<string, long>(board, score));
            }

            callback?.Invoke(localUser.authenticated);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements UI");
            foreach (KeyValuePair<string, double> pair in achievementProgress)
            {
                Console.WriteLine("  " + pair.Key + ": progress " + pair.Value);
            }

            foreach (KeyValuePair<string, int> pair in achievementSteps)
            {
                Console.WriteLine("  " + pair.Key + ": " + pair.Value + " steps");
            }
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboard UI");
            foreach (KeyValuePair<string, long> pair in scores)
            {
                Console.WriteLine("  " + pair.Key + ": " + pair.Value);
            }
        }
    }
}
