/*
 * Each public method sends one Unity Analytics custom event, named after the method, with no extra
 * data; the class holds no state and is reached through its Singleton base.
 */
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's analytics events; each method reports one named event.
/// </summary>
public class My_GoogleAnalytics : Singleton<My_GoogleAnalytics>
{
    public void BeginTutorial()
    {
        Analytics.CustomEvent("BeginTutorial");
    }

    public void TutorialStartDone()
    {
        Analytics.CustomEvent("TutorialStartDone");
    }

    public void TutorialSkip()
    {
        Analytics.CustomEvent("TutorialSkip");
    }

    public void TutorialComplete()
    {
        Analytics.CustomEvent("TutorialComplete");
    }

    public void Return_CoinsOnCloud()
    {
        Analytics.CustomEvent("Return_CoinsOnCloud");
    }

    public void Going_Back()
    {
        Analytics.CustomEvent("Going_Back");
    }
}
