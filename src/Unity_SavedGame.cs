using System;
using System.IO;
using GooglePlayGames;
using Model;
using UnityEngine;

/// <summary>
/// Play services sign-in and the cloud copy of the save. The cloud copy is one file under the
/// persistent data path, written and read only while the player is signed in.
/// </summary>
public class Unity_SavedGame : Singleton<Unity_SavedGame>
{

    private const string CLOUD_FILE = "CloudSavedGame.json";

    private string CloudPath
    {
        get { return Path.Combine(Application.persistentDataPath, CLOUD_FILE); }
    }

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
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(CloudPath, data);
    }

    /// <summary>
    /// Hands the cloud copy to SavegameManager and reports the result through EventManager.
    /// </summary>
    public void Load_GameFromCloud()
    {
        if (!GetStatus_PlayService() || !File.Exists(CloudPath))
        {
            EventManager.LoadGameFail();
            return;
        }
        SavegameManager.Instance.LoadGameData(File.ReadAllBytes(CloudPath));
        EventManager.LoadGameSuccess();
    }
}
