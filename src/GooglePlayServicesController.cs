/*
 * Keeps the player's progress (high score, coins and unlocked skins) in one shared static object
 * and stores it as JSON, both in PlayerPrefs and in a Google Play Games saved game. It also wraps
 * Google Play Games sign-in, achievements and the leaderboard. On startup the local JSON is loaded
 * first, then the cloud save is read and merged into it. The merge keeps the larger score, adds
 * the coins together and ORs the skin flags. The merged result is pushed into GameManager and into
 * per-skin PlayerPrefs keys. Saving always writes locally and also commits to the cloud when the
 * user is signed in.
 */
using System;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GooglePlayServicesController : Singleton<GooglePlayServicesController>
{
    /// <summary>
    /// Progress record whose public fields are what JsonUtility serializes; the single instance
    /// shared by the controller lives in CurrentProgress.
    /// </summary>
    public class CloudVariables
    {
        private static CloudVariables instance;
        /// <summary>
        /// Created lazily on first read; the setter lets LoadLocal swap in a fresh object before
        /// merging stored data into it.
        /// </summary>
        public static CloudVariables CurrentProgress
        {
            get
            {
                if (instance == null)
                {
                    instance = new CloudVariables();
                }

                return instance;
            }

            set
            {
                instance = value;
            }
        }

        private const int skinCount = 93;
        public int highScore;
        public int coinCount;
        public bool[] skins;

        /// <summary>
        /// Defaults are score 0, 0 coins and 93 skins all locked; InitGPS also writes this JSON
        /// when local storage is empty.
        /// </summary>
        public CloudVariables()
        {
            highScore = 0;
            coinCount = 0;
            skins = new bool[skinCount];
            Debug.Log("New");
            Debug.Log(this.ToString());
        }

        /// <summary>
        /// Returns the parsed object without merging it, so the caller decides how to combine it
        /// with current progress.
        /// </summary>
        public static CloudVariables LoadJson(string json)
        {
            return JsonUtility.FromJson<CloudVariables>(json);
        }

        /// <summary>
        /// Merges rather than replaces, so fields already in this instance take part in the result.
        /// </summary>
        public void Load(string json)
        {
            var data = JsonUtility.FromJson<CloudVariables>(json);
            ResolveWith(data);
        }

        public void Load()
        {
            Load(PlayerPrefs.GetString(SAVE_NAME));
        }

        /// <summary>
        /// For example, with score 40, 10 coins and skins [T,F,F], merging score 55, 20 coins and
        /// [F,T,F,F,T] gives score 55, 30 coins and [T,T,F,F,T]; a null argument merges with
        /// defaults.
        /// </summary>
        public void ResolveWith(CloudVariables other)
        {
            if (other == null)
            {
                other = new CloudVariables();
            }

            highScore = Mathf.Max(highScore, other.highScore);
            coinCount = coinCount + other.coinCount;

            // The merged array is as long as the longer input, so skins from either side are never
            // dropped.
            var newSkins = new bool[Mathf.Max(skins.Length, other.skins.Length)];

            for (int i = 0; i < newSkins.Length; i++)
            {
                if (i < Mathf.Min(skins.Length, other.skins.Length))
                {
                    newSkins[i] = skins[i] || other.skins[i];
                }
                else
                {
                    // Past the end of the shorter array, the flag is copied from whichever array
                    // is longer.
                    newSkins[i] = skins.Length < other.skins.Length ? other.skins[i] : skins[i];
                }
            }

            skins = newSkins;
            Debug.Log("Resolved");
            Debug.Log(this.ToString());
        }

        /// <summary>
        /// The JSON text is used for PlayerPrefs, for the cloud bytes and for logging.
        /// </summary>
        public override string ToString()
        {
            return JsonUtility.ToJson(this);
        }
    }

    /// <summary>
    /// Receives each sign-in result, and false on sign-out.
    /// </summary>
    public Action<bool> onAuthenticate;
    private const string SAVE_NAME = "PlayerProgress";
    /// <summary>
    /// Set only after a successful cloud read, so LoadData reads the cloud at most once per
    /// session.
    /// </summary>
    private bool isCloudLoaded = false;

    /// <summary>
    /// The setter stores nothing; assigning true starts sign-in and assigning false signs out.
    /// </summary>
    public bool IsAuthenticated
    {
        get
        {
            return PlayGamesPlatform.Instance.localUser.authenticated;
        }
        set
        {
            if (value)
            {
                TryToAuthenticate();
            }
            else
            {
                SignOut();
            }
        }
    }

    protected override void OnAwake()
    {
        InitGPS();
    }

    private void InitGPS()
    {
        // Seeds storage with default JSON so that later Load calls always parse a stored string.
        if (!PlayerPrefs.HasKey(SAVE_NAME) || PlayerPrefs.GetString(SAVE_NAME) == string.Empty)
        {
            PlayerPrefs.SetString(SAVE_NAME, new CloudVariables().ToString());
        }

        // Saved games must be enabled in the configuration before activation, or SavedGame calls
        // cannot be used.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    private void Start()
    {
        // Local data is loaded first so that the cloud merge in LoadData lands on the device's
        // progress.
        LoadLocal();
        LoadData();

        IsAuthenticated = true;
        // Posted only if the user is already signed in when this line runs.
        UpdateLeaderboard(CloudVariables.CurrentProgress.highScore);
    }

    public void TryToAuthenticate(Action<bool> response = null)
    {
        // The caller's callback runs before the shared onAuthenticate handler.
        PlayGamesPlatform.Instance.Authenticate((success, error) =>
        {
            if (response != null)
            {
                response(success);
            }

            if (onAuthenticate != null)
            {
                onAuthenticate(success);
            }
        });
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();

        if (onAuthenticate != null)
        {
            onAuthenticate(false);
        }
    }

    /// <summary>
    /// When not signed in, this signs in first and opens the UI only if that succeeds.
    /// </summary>
    public void ShowAchievements()
    {
        if (!IsAuthenticated)
        {
            TryToAuthenticate((success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.ShowAchievementsUI();
                }
            });
        }
        else
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// Same sign-in-then-show flow as ShowAchievements, for the leaderboard UI.
    /// </summary>
    public void ShowLeaderboard()
    {
        if (!IsAuthenticated)
        {
            TryToAuthenticate((success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI();
                }
            });
        }
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// A progress of 100 reports the achievement as complete; any other value is sent as an
    /// increment step count cast to int, so 2.7 becomes 2.
    /// </summary>
    public void UpdateAchievement(string achievementID, double progress = 100)
    {
        if (IsAuthenticated)
        {
            if (progress == 100)
            {
                PlayGamesPlatform.Instance.ReportProgress(achievementID, 100, (success) =>
                {
                    Debug.Log(string.Format("{0} progress - {1}", achievementID, progress));
                });
            }
            else
            {
                PlayGamesPlatform.Instance.IncrementAchievement(achievementID, (int)progress, (success) =>
                {
                    Debug.Log(string.Format("{0} progress - {1}", achievementID, progress));
                });
            }
        }
    }

    public void UpdateLeaderboard(long score)
    {
        if (IsAuthenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(score, "YOUR_LEADERBOARD_ID", (success) =>
            {
                Debug.Log(string.Format("Score: {0}", score));
            });
        }
    }
    /// <summary>
    /// Raised after a cloud merge, with the merged progress as its argument.
    /// </summary>
    public event Action<CloudVariables> onClodDataLoaded;

    public void LoadLocal()
    {
        // Local data replaces the progress in memory, so loading it again counts its coins once.
        CloudVariables.CurrentProgress = new CloudVariables();
        // Merging into defaults leaves the stored values as they are, since the score is max(0,
        // s), coins are 0 plus the stored coins, and each skin is false OR the stored flag.
        CloudVariables.CurrentProgress.Load(PlayerPrefs.GetString(SAVE_NAME));
        Debug.Log("Loaded");
        Debug.Log(PlayerPrefs.GetString(SAVE_NAME));
    }

    public void LoadData()
    {
        // If the cloud data was already merged this session, returning here avoids adding its
        // coins a second time.
        if (isCloudLoaded)
        {
            return;
        }

        if (IsAuthenticated)
        {
            LoadGPSData();
        }
        else
        {
            TryToAuthenticate((success) =>
            {
                if (success)
                {
                    LoadGPSData();
                }
            });
        }
    }

    private void LoadGPSData()
    {
        // This flag persists across launches: once a cloud merge has succeeded on this device,
        // later calls reload local storage instead of reading the network.
        if (PlayerPrefs.GetInt("IsDataLoaded", 0) == 1)
        {
            LoadLocal();
            return;
        }

        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
        // Forces a read from the server, and conflicting saves are resolved by keeping the one
        // with the longest playtime.
        savedGame.OpenWithAutomaticConflictResolution(
            SAVE_NAME,
            GooglePlayGames.BasicApi.DataSource.ReadNetworkOnly,
            ConflictResolutionStrategy.UseLongestPlaytime,
            (status, metaData) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    savedGame.ReadBinaryData(metaData, (s, d) =>
                    {
                        if (s == SavedGameRequestStatus.Success)
                        {
                            // An empty saved game counts as default progress; otherwise the bytes
                            // are ASCII JSON, matching how SaveData encodes them.
                            var data = d.Length == 0 ? new CloudVariables() : CloudVariables.LoadJson(Encoding.ASCII.GetString(d));
                            CloudVariables.CurrentProgress.ResolveWith(data);
                            isCloudLoaded = true;
                            if (onClodDataLoaded != null)
                            {
                                onClodDataLoaded(CloudVariables.CurrentProgress);
                            }
                            UpdateUI();
                            // Set last, only after a successful read and merge.
                            PlayerPrefs.SetInt("IsDataLoaded", 1);
                        }
                    });
                }
            });
    }

    public void SaveData()
    {
        if (IsAuthenticated)
        {
            // Unlike loading, opening for a save may use the cached copy.
            PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(
            SAVE_NAME,
            GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            (status, data) =>
            {
                if(status == SavedGameRequestStatus.Success)
                {
                    string stringData = CloudVariables.CurrentProgress.ToString();
                    // Local storage is written before the cloud commit, so a failed commit, like a
                    // failed open, still keeps the progress on the device.
                    SaveLocal();

                    // ASCII encoding matches the decoding in LoadGPSData.
                    var savedBytes = Encoding.ASCII.GetBytes(stringData);
                    // The metadata update is built with no fields changed, so only the data bytes
                    // change.
                    SavedGameMetadataUpdate updatedMetadata =
                    new SavedGameMetadataUpdate.Builder()
                        .Build();

                    PlayGamesPlatform.Instance.SavedGame.CommitUpdate(data, updatedMetadata, savedBytes,
                        (saveStatus, saveData) =>
                        {
                            if (saveStatus != SavedGameRequestStatus.Success)
                            {
                                Debug.Log("Saving error.");
                            }
                        });
                }
                else
                {
                    SaveLocal();
                }
            });
        }
        else
        {
            SaveLocal();
        }
    }

    /// <summary>
    /// Overwrites the stored JSON with current progress; LoadLocal and InitGPS read the same key.
    /// </summary>
    public void SaveLocal()
    {
        PlayerPrefs.SetString(SAVE_NAME, CloudVariables.CurrentProgress.ToString());
        Debug.Log("Saved");
        Debug.Log(PlayerPrefs.GetString(SAVE_NAME));
    }

    private void UpdateUI()
    {
        // Pushes the merged values into the game state.
        GameManager.Instance.BestScore = CloudVariables.CurrentProgress.highScore;
        GameManager.Instance.CoinsCount = CloudVariables.CurrentProgress.coinCount;

        for (int i = 0; i < CloudVariables.CurrentProgress.skins.Length; i++)
        {
            // Keys are 1-based, so skins[0] is written to "SkinBall 1State" as 1 or 0.
            PlayerPrefs.SetInt(string.Format("SkinBall {0}State", (i + 1)), CloudVariables.CurrentProgress.skins[i] ? 1 : 0);
        }

        // Posts the merged best score, which may come from the cloud.
        UpdateLeaderboard(GameManager.Instance.BestScore);
    }
}
