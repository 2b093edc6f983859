using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Model;
using UnityEngine;

/// <summary>
/// Play services sign-in and the cloud copy of the save: one saved game of the signed-in player,
/// with the screenshot as its cover image.
/// </summary>
public class Unity_SavedGame : Singleton<Unity_SavedGame>
{

    private const string CLOUD_SAVE = "CloudSavedGame";

    private void Awake()
    {
        // Social and the Play Games calls then reach the same platform, so reported scores show
        // on its leaderboard.
        PlayGamesPlatform.Activate();
    }

    public bool GetStatus_PlayService()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// The callback runs only after a successful sign-in.
    /// </summary>
    public void PlayService_SignIN(Action onSignedIn)
    {
        Social.localUser.Authenticate(delegate (bool success)
        {
            EventManager.PlayGamesConnectEvent();
            if (success && onSignedIn != null)
            {
                onSignedIn();
            }
        });
    }

    public void PlayService_SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        EventManager.PlayGamesConnectEvent();
    }

    public void Save_GameInCloud(byte[] data, Texture2D screenshot)
    {
        if (!GetStatus_PlayService())
        {
            return;
        }
        OpenCloudSave(delegate (ISavedGameClient savedGame, ISavedGameMetadata game)
        {
            SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().WithUpdatedPngCoverImage(screenshot.EncodeToPNG()).Build();
            savedGame.CommitUpdate(game, update, data, delegate { });
        });
    }

    /// <summary>
    /// Hands the cloud copy to SavegameManager and reports the result through EventManager.
    /// </summary>
    public void Load_GameFromCloud()
    {
        if (!GetStatus_PlayService())
        {
            EventManager.LoadGameFail();
            return;
        }
        OpenCloudSave(delegate (ISavedGameClient savedGame, ISavedGameMetadata game)
        {
            savedGame.ReadBinaryData(game, delegate (SavedGameRequestStatus status, byte[] data)
            {
                if (status != SavedGameRequestStatus.Success || data.Length == 0)
                {
                    EventManager.LoadGameFail();
                    return;
                }
                SavegameManager.Instance.LoadGameData(data);
                EventManager.LoadGameSuccess();
            });
        }, EventManager.LoadGameFail);
    }

    private void OpenCloudSave(Action<ISavedGameClient, ISavedGameMetadata> onOpened, Action onFailed = null)
    {
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
        savedGame.OpenWithAutomaticConflictResolution(CLOUD_SAVE, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            delegate (SavedGameRequestStatus status, ISavedGameMetadata game)
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    onOpened(savedGame, game);
                }
                else if (onFailed != null)
                {
                    onFailed();
                }
            });
    }
}
