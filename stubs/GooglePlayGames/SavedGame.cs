// Stand-in for the saved-games part of the Google Play Games plugin (PlayGamesPlatform.SavedGame,
// GooglePlayGames.BasicApi.SavedGame): each saved game of the signed-in player is kept, its data and its
// PNG cover image, as two files in a folder "SavedGames" under the persistent data path; callbacks run at once.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    internal class SavedGameClient : ISavedGameClient
    {
        private class Metadata : ISavedGameMetadata
        {
            public string path;
        }

        /// <summary>
        /// Unlike the plugin, which asks the Play Games service and answers later, this stub
        /// ignores source and strategy, checks only sign-in and answers at once with a local path.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!PlayGamesPlatform.Instance.localUser.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            string folder = Path.Combine(Application.persistentDataPath, "SavedGames");
            Directory.CreateDirectory(folder);
            callback(SavedGameRequestStatus.Success, new Metadata { path = Path.Combine(folder, filename) });
        }

        /// <summary>
        /// Of the update only the cover image is kept; the plugin's update also carries a
        /// description and played time.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            string path = ((Metadata)metadata).path;
            File.WriteAllBytes(path + ".dat", updatedBinaryData);
            if (updateForMetadata.pngCoverImage != null)
            {
                File.WriteAllBytes(path + ".png", updateForMetadata.pngCoverImage);
            }
            callback(SavedGameRequestStatus.Success, metadata);
        }

        // A game never saved reads as no data.
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string path = ((Metadata)metadata).path + ".dat";
            completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3
    }

    public interface ISavedGameMetadata
    {
    }

    public struct SavedGameMetadataUpdate
    {
        internal byte[] pngCoverImage;

        public class Builder
        {
            private byte[] pngCoverImage;

            public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage)
            {
                pngCoverImage = newPngCoverImage;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { pngCoverImage = pngCoverImage };
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}
