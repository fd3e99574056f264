// Stand-in for the Play Games plugin's saved games: byte arrays kept by file name in PlayGamesPlatform.SavedGames.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        TimeoutError,
        InternalError,
        AuthenticationError,
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged,
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            /// <summary>
            /// Build always gives an empty update here; the plugin's builder also has setters for
            /// the description, cover image and played time, and its update carries them.
            /// </summary>
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    /// <summary>
    /// source takes the game's GooglePlayGames.BasicApi.DataSource (declared outside the stubs)
    /// and is ignored.
    /// </summary>
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, Enum source, ConflictResolutionStrategy strategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    internal class LocalSavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }
    }

    /// <summary>
    /// Every call answers AuthenticationError while signed out. Open also needs saved games
    /// enabled in the configuration (else InternalError).
    /// </summary>
    internal class LocalSavedGameClient : ISavedGameClient
    {
        private readonly PlayGamesPlatform platform;

        public LocalSavedGameClient(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        /// <summary>
        /// The strategy and source are ignored, and the callback runs before this method returns,
        /// whereas the plugin answers later, once the request completes.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, Enum source, ConflictResolutionStrategy strategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = Check();
            if (status == SavedGameRequestStatus.Success && !platform.Configuration.SavedGamesEnabled)
            {
                status = SavedGameRequestStatus.InternalError;
            }

            callback(status, status == SavedGameRequestStatus.Success ? new LocalSavedGameMetadata { Filename = filename } : null);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = Check();
            byte[] data = null;
            if (status == SavedGameRequestStatus.Success && !platform.SavedGames.TryGetValue(metadata.Filename, out data))
            {
                data = new byte[0];
            }

            completedCallback(status, data);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = Check();
            if (status == SavedGameRequestStatus.Success)
            {
                platform.SavedGames[metadata.Filename] = (byte[])updatedBinaryData.Clone();
            }

            callback(status, status == SavedGameRequestStatus.Success ? metadata : null);
        }

        private SavedGameRequestStatus Check()
        {
            return platform.localUser.authenticated ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError;
        }
    }
}
