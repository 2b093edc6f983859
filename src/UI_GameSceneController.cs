/*
 * Handles button clicks in the game scene. Every public handler first plays the shared
 * button-press sound through SoundMgr.Instance, then asks the Leaderboard singleton to open one of
 * its views. The handlers hold no state and take no arguments, so they can be wired straight to UI
 * button click events. Many handlers make the same Leaderboard call, so the method each one calls,
 * not its name, decides what opens. Neither singleton is checked for null, so both must be ready
 * before any button is pressed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Logic;

public class UI_GameSceneController : MonoBehaviour
{
    /// <summary>
    /// The sound plays before the leaderboard call, so the click is heard even if that call then
    /// throws. Button_Leaderboard8, 13, 21, 24, 28 and 31 to 35 make this same plain
    /// ShowLeaderboard call.
    /// </summary>
    public void Button_ShowLeaderbord()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    /// <summary>
    /// Button_Leaderboard1, 5, 6, 7, 9, 12, 14, 18, 20, 23, 26 and 27 all use the silent-mode
    /// variant. Each handler has its own copy of the two calls, so changing one button's view means
    /// editing only that handler.
    /// </summary>
    public void Button_Leaderboard1()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    /// <summary>
    /// Button_Leaderboard2, 3, 4, 10, 29 and 30 call ShowPlayerLeaderboard. They share no code, so
    /// a change to one does not carry over to the others.
    /// </summary>
    public void Button_Leaderboard2()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowPlayerLeaderboard();
    }

    public void Button_Leaderboard3()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowPlayerLeaderboard();
    }

    public void Button_Leaderboard4()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowPlayerLeaderboard();
    }

    public void Button_Leaderboard5()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard6()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard7()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard8()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    public void Button_Leaderboard9()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard10()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowPlayerLeaderboard();
    }

    /// <summary>
    /// Button_Leaderboard11, 16, 22 and 25 are the handlers that call
    /// ShowLeaderboard_ConsiderNotLogIn.
    /// </summary>
    public void Button_Leaderboard11()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_ConsiderNotLogIn();
    }

    public void Button_Leaderboard12()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard13()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    public void Button_Leaderboard14()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    /// <summary>
    /// Button_Leaderboard15, 17 and 19 are the handlers that call ShowLeaderboard_SignInPlayer.
    /// </summary>
    public void Button_Leaderboard15()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_SignInPlayer();
    }

    public void Button_Leaderboard16()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_ConsiderNotLogIn();
    }

    public void Button_Leaderboard17()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_SignInPlayer();
    }

    public void Button_Leaderboard18()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard19()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_SignInPlayer();
    }

    public void Button_Leaderboard20()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard21()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    public void Button_Leaderboard22()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_ConsiderNotLogIn();
    }

    public void Button_Leaderboard23()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard24()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    public void Button_Leaderboard25()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_ConsiderNotLogIn();
    }

    public void Button_Leaderboard26()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard27()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard_WithSilentMode();
    }

    public void Button_Leaderboard28()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    public void Button_Leaderboard29()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowPlayerLeaderboard();
    }

    public void Button_Leaderboard30()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowPlayerLeaderboard();
    }

    /// <summary>
    /// Button_Leaderboard31 through 35 have identical bodies, so any of them can be bound to a
    /// button that should open the plain leaderboard.
    /// </summary>
    public void Button_Leaderboard31()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    public void Button_Leaderboard32()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    public void Button_Leaderboard33()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    public void Button_Leaderboard34()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }

    public void Button_Leaderboard35()
    {
        SoundMgr.Instance.ButtonPress();
        Leaderboard.Instance.ShowLeaderboard();
    }
}
