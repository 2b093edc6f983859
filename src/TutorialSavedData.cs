/*
 * Serializable pair of tutorial progress values, both set together by SetData.
 */
using System;

[System.Serializable]
public class TutorialSavedData
{
	public int tutorialIntro;

	public int finishedTutorial;

	public void SetData(int intro, int finished)
	{
		this.tutorialIntro = intro;
		this.finishedTutorial = finished;
	}
}
