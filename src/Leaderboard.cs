/*
 * Keeps a single leaderboard component alive across scene loads and shows or posts to Google Play
 * Games leaderboards through Unity's Social API and PlayGamesPlatform. The public show methods ask
 * Unity_SavedGame.instance whether the play service is signed in. If it is not, they request
 * sign-in and pass a delegate that opens the leaderboard later. Otherwise they open it at once.
 * IncludeScoreInLeaderboard reports a score only when already signed in. Instance is assigned in
 * Awake, so callers can rely on it only after that component has woken.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class Leaderboard : MonoBehaviour
{
    /// <summary>
    /// The first component to wake sets this field. Later components destroy their own GameObject,
    /// so the field keeps pointing at the survivor.
    /// </summary>
    public static Leaderboard Instance;
    private String leaderboardName = "TheCatapult_LeaderBoard";
    bool alg;
    private void Awake()
    {
        // Unity's bool conversion on Object also returns false for a destroyed object, so a
        // destroyed Instance is replaced by the new one.
        if (!Instance)
        {
            Instance = this;
            // Keeps the object through scene loads so Instance stays usable after the scene that
            // created it unloads.
            DontDestroyOnLoad(this);
        }
        else
        {
            // Removes the whole duplicate GameObject, not just this component, so only one copy
            // stays alive.
            Destroy(gameObject);
        }
        
    }


    private void SetupSingleton()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void PostLeaderboard(int score, string leaderBoardid, Action<bool> callback)
    {
        // ReportScore takes a long, so the int score widens implicitly.
        Social.ReportScore(score, leaderBoardid, callback);
    }
    public void ShowLeaderboard()
    {
        // When not signed in, the show request is deferred. The delegate opens the board only when
        // PlayService_SignIN invokes it, and the return stops an immediate open.
        if (!Unity_SavedGame.instance.GetStatus_PlayService())
        {
            Unity_SavedGame.instance.PlayService_SignIN(delegate ()
            {
                ShowLeaderbord2();
            });
            return;
        }
        ShowLeaderbord2();
    }

    void Authenticate(Action<bool> callback)
    {
                Social.localUser.Authenticate(callback);
    }

    /// <summary>
    /// Same deferred sign-in flow as ShowLeaderboard, but it ends in ShowLeaderboard_Player
    /// instead.
    /// </summary>
    public void ShowPlayerLeaderboard()
    {
        if (!Unity_SavedGame.instance.GetStatus_PlayService())
        {
            Unity_SavedGame.instance.PlayService_SignIN(delegate ()
            {
                ShowLeaderboard_Player();
            });
            return;
        }
        ShowLeaderboard_Player();

    }
    static void OnScoreReported(bool success)
    {
        if (success)
        {
        }
    }

    static void OnAuthenticationResult(bool success)
    {
        if (success)
        {
        }
    }

    public void ShowLeaderboard_WithSilentMode()
    {
        if (!Unity_SavedGame.instance.GetStatus_PlayService())
        {
            Unity_SavedGame.instance.PlayService_SignIN(delegate ()
            {
                ShowLeaderbord2();
            });
            return;
        }
        ShowLeaderbord2();
    }

    void ShowLeaderbord3()
    {
                Social.ShowLeaderboardUI();
    }
    static void OnLeaderboardResult(bool success)
    {
        if (success)
        {
        }
    }

    private void ShowLeaderbord2()
    {
                // Opens the Play Games UI for this single id rather than the generic list that
                // Social.ShowLeaderboardUI shows.
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    void AUTHENTICATION(Action<bool> callback)
    {
                Social.localUser.Authenticate(callback);
    }

    void APPLE_Function_AUTHENTICATION(Action<bool> callback)
    {
                Social.localUser.Authenticate(callback);
    }

    void APPLE_LEADERBOARD_UI()
    {
                Social.ShowLeaderboardUI();
    }
    void PostLeaderboardFor_Apple(int score, string leaderBoardid, Action<bool> callback)
    {
                    Social.ReportScore(score, leaderBoardid, callback);
    }

    public void IncludeScoreInLeaderboard(int finalCoin, int progress)
    {
                // The score is the plain sum, e.g. 120 coins plus progress 30 posts 150. It is
                // computed in the default unchecked context, so very large inputs wrap around.
                int score = finalCoin + progress;
        // Unlike the show methods, no sign-in is attempted here, so a score earned while signed
        // out is dropped.
        if (!Unity_SavedGame.instance.GetStatus_PlayService())
        {
            return;
        }
        // OnScoreReported receives the success flag that Social.ReportScore reports.
        PostLeaderboard(score, "YOUR_LEADERBOARD_ID", OnScoreReported);
    }

    void GoogleLeaderboard_Authentication(Action<bool> callback)
    {
                Social.localUser.Authenticate(callback);
    }

    void Apple_Authentication(Action<bool> callback)
    {
                Social.localUser.Authenticate(callback);
    }
    public void ShowLeaderboard_ConsiderNotLogIn()
    {
        if (!Unity_SavedGame.instance.GetStatus_PlayService())
        {
            Unity_SavedGame.instance.PlayService_SignIN(delegate ()
            {
                ShowLeaderboard_Player();
            });
            return;
        }
        ShowLeaderboard_Player();
    }
    private void EnsureSingleton()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void RegisterSingleton()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void PostScore(int score, string leaderBoardid, Action<bool> callback)
    {
        Social.ReportScore(score, leaderBoardid, callback);
    }

    private static void OnSignInResult(bool success)
    {
        if (success)
        {
        }
    }

    public void ShowLeaderboard_SignInPlayer()
    {
        if (!Unity_SavedGame.instance.GetStatus_PlayService())
        {
            Unity_SavedGame.instance.PlayService_SignIN(delegate ()
            {
                ShowLeaderboard_Player();
            });
            return;
        }
        ShowLeaderboard_Player();
    }

    private void ShowLeaderboard_Player()
    {
        // Opens the Play Games UI for the leaderboard id "Player".
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("Player");
    }

    private void AuthenticateUser(Action<bool> callback)
    {
            Social.localUser.Authenticate(callback);
    }
}
