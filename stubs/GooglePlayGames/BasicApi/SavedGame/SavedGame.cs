// Stand-in for Play Games' saved games (GooglePlayGames.BasicApi.SavedGame): the cloud save that
// SaveManager writes, kept in memory by file name until the engine is reset.
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime = 1
    }

    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    class CloudSaves : ISavedGameClient
    {
        internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        internal CloudSaves()
        {
            UnityEngine.EngineLoop.Resetting += files.Clear;
        }

        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        static SavedGameRequestStatus Status()
        {
            return UnityEngine.Social.localUser.authenticated ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError;
        }

        /// <summary>
        /// Calls back at once, before returning, ignoring the data source and the conflict
        /// strategy; the real client answers later and reads the save from the cache or the
        /// network.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback(Status(), new Metadata { Filename = filename });
        }

        /// <summary>
        /// The metadata update is ignored here.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (Status() == SavedGameRequestStatus.Success) files[metadata.Filename] = updatedBinaryData;
            callback(Status(), metadata);
        }
    }
}
