using UnityEngine.Analytics;

/// <summary>
/// Sends the game's analytics events; each method reports one named event.
/// </summary>
public class My_GoogleAnalytics : Singleton<My_GoogleAnalytics>
{
    private void SendEvent(string eventName)
    {
        Analytics.CustomEvent(eventName);
    }

    public void BeginTutorial()
    {
        SendEvent("BeginTutorial");
    }

    public void TutorialStartDone()
    {
        SendEvent("TutorialStartDone");
    }

    public void TutorialSkip()
    {
        SendEvent("TutorialSkip");
    }

    public void TutorialComplete()
    {
        SendEvent("TutorialComplete");
    }

    public void Return_CoinsOnCloud()
    {
        SendEvent("Return_CoinsOnCloud");
    }

    public void Going_Back()
    {
        SendEvent("Going_Back");
    }
}
