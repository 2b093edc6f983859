/*
 * Serializable holder for player-wide money, settings and progress; SetData overwrites five fields
 * together.
 */
using System;

[System.Serializable]
public class MainSavedData
{
	public float playerMoney;

	public int playerAiming;

	public int playerControlHand;

	public int lastOpenedLevel;

	public int playerNotifications;

	public int noAdsBuyState;

	public void SetData(float money, int aiming, int controlHand, int openedLevel, int notifications)
	{
		this.playerMoney = money;
		this.playerAiming = aiming;
		this.playerControlHand = controlHand;
		this.lastOpenedLevel = openedLevel;
		this.playerNotifications = notifications;
	}

	/// <summary>
	/// SetData leaves noAdsBuyState untouched, so this is the only way this class changes it.
	/// </summary>
	public void SetNoAdsBuyState(int state)
	{
		this.noAdsBuyState = state;
	}
}
