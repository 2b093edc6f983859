using UnityEngine;
using UnityEngine.SocialPlatforms;
using Logic;

/// <summary>
/// The handlers are meant to be bound by name from UI buttons in the scene, so renaming one breaks
/// its button binding without any compile error.
/// </summary>
public class UI_GameSceneController : MonoBehaviour
{
    /// <summary>
    /// Every handler plays the click through the shared SoundMgr.ptw first, then calls into the
    /// shared Leaderboard.ale. Both must exist before any button is pressed, or the call throws.
    /// </summary>
    public void Button_ShowLeaderbord()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    /// <summary>
    /// Several buttons call the same Leaderboard member. Changing a target here affects only the
    /// button bound to this handler.
    /// </summary>
    public void Button_Leaderboard1()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard2()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.aln();
    }

    public void Button_Leaderboard3()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.aln();
    }

    public void Button_Leaderboard4()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.aln();
    }

    public void Button_Leaderboard5()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard6()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard7()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard8()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    public void Button_Leaderboard9()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard10()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.aln();
    }

    public void Button_Leaderboard11()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alr();
    }

    public void Button_Leaderboard12()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard13()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    public void Button_Leaderboard14()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard15()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.amb();
    }

    public void Button_Leaderboard16()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alr();
    }

    public void Button_Leaderboard17()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.amb();
    }

    public void Button_Leaderboard18()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard19()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.amb();
    }

    public void Button_Leaderboard20()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard21()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    public void Button_Leaderboard22()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alr();
    }

    public void Button_Leaderboard23()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard24()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    public void Button_Leaderboard25()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alr();
    }

    public void Button_Leaderboard26()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard27()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.alo();
    }

    public void Button_Leaderboard28()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    public void Button_Leaderboard29()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.aln();
    }

    public void Button_Leaderboard30()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.aln();
    }

    public void Button_Leaderboard31()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    public void Button_Leaderboard32()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    public void Button_Leaderboard33()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    public void Button_Leaderboard34()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }

    public void Button_Leaderboard35()
    {
        SoundMgr.ptw.ButtonPress();
        Leaderboard.ale.ShowLeaderboard();
    }
}
