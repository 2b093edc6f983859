/*
 * Gives each sail a speed share. Start reads it from GameBalance percentage settings and turns it
 * into a fraction, and disabling the component resets it to zero. Until Start runs, speedPercent
 * is 1.
 */
using UnityEngine;

public class ParusSpeedPercent : MonoBehaviour
{
	private void OnDisable()
	{
		this.ClearSpeedPercent();
	}

	private void ClearSpeedPercent()
	{
		this.speedPercent = 0f;
	}

	private float GetSailPercentage(ParusSpeedPercent.SailType type)
	{
		float result;
		switch (type)
		{
		case ParusSpeedPercent.SailType.LeftParus:
			// Percent to fraction: a setting of 40 gives 0.4.
			result = GameBalance.data.LEFT_PARUS_SPEED_PERCENT / 100f;
			break;
		case ParusSpeedPercent.SailType.RightParus:
			result = GameBalance.data.RIGHT_PARUS_SPEED_PERCENT / 100f;
			break;
		case ParusSpeedPercent.SailType.MainParus:
			result = GameBalance.data.MAIN_PARUS_SPEED_PERCENT / 100f;
			break;
		case ParusSpeedPercent.SailType.OneParusOnly:
			result = 1f;
			break;
		// FlagParus has no case of its own, so it lands here and gets 1, the same as OneParusOnly.
		default:
			result = 1f;
			break;
		}
		return result;
	}

	private void Start()
	{
		this.speedPercent = this.GetSailPercentage(this.sailType);
	}

	public ParusSpeedPercent.SailType sailType;

	public float speedPercent = 1f;

	public enum SailType
	{
		LeftParus,
		MainParus,
		RightParus,
		FlagParus,
		OneParusOnly
	}
}
