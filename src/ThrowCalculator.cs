/*
 * Converts a throw power into launch angles, aim factors and velocity vectors for the player and
 * the AI. Force is found the same way in GetThrowForce and GetAiForce: power at or below 1 gives
 * 5, power above 12 gives 25, and powers in between map linearly. That force then scales a fixed
 * direction vector, which depends on the side, game mode, catapult type or AI type.
 */
using System;
using UnityEngine;
using Logic;

internal class ThrowCalculator
{
	internal const float MaxPower = 12f;

	internal const float MinPower = 1f;

	private const float MinAimFactor = 0.2f;

	private const float MaxAimFactor = 0.8f;

	private const float MinForce = 5f;

	private const float MaxForce = 25f;

	public static float GetAimFactor(float power)
	{
		float num = 0f;
		if (power < MinPower)
		{
			num = MaxAimFactor;
		}
		else if (power > MaxPower)
		{
			num = MinAimFactor;
		}
		else
		{
			// Falls linearly from 0.8 toward 0.2 across the power range; for example, power 6 is
			// 50 percent, so 0.8 - 0.006 * 50 = 0.5.
			float percent = power / MaxPower * 100f;
			num = 0.006f * percent;
			num = MaxAimFactor - num;
		}
		return num;
	}

	public static float GetPlayerAngle(float power)
	{
		float num = 0f;
		// Catapult types outside 0 to 5 fall through and return 0; for example, type 1 at power 5
		// gives -(75 - 30) = -45.
		switch (Logic.NewDataController.Instance.GetCurrentCatapultType())
		{
		case 0:
		{
			num = (75f - power * 4f) * -1f;
			break;
		}
		case 1:
		{
			num = (75f - power * 6f) * -1f;
			break;
		}
		case 2:
		{
			num = (75f - power * 4f) * -1f;
			break;
		}
		case 3:
		{
			num = (75f - power * 6f) * -1f;
			break;
		}
		case 4:
		{
			num = (75f - power * 6f) * -1f;
			break;
		}
		case 5:
		{
			num = (75f - power * 4f) * -1f;
			break;
		}
		}
		return num;
	}

	public static Vector2 GetThrowForce(Side thrower, float power, bool alternate = false, int aiType = -1)
	{
		int catapultType = Logic.NewDataController.Instance.GetCurrentCatapultType();
		Vector2 direction;
		switch (thrower)
		{
		case Side.Player1:
		{
			if (Logic.NewDataController.Instance.GetGameMode() == GameMode.Single)
			{
				if (catapultType == 1)
				{
					direction = new Vector2(16f, 16f);
				}
				else if (catapultType == 2)
				{
					if (!alternate)
					{
						direction = new Vector2(16f, 16f);
					}
					else
					{
						direction = new Vector2(16f, 14f);
					}
				}
				else
				{
					direction = new Vector2(20f, 12.8f);
				}
			}
			else
			{
				direction = new Vector2(20f, 12.8f);
			}
			break;
		}
		case Side.AI:
		{
			// AI types 3, 4 and 5 get the longer, steeper vector; any other value, including the
			// default -1, gets the shorter one.
			if (aiType != 3 && aiType != 4 && aiType != 5)
			{
				direction = new Vector2(-14f, 10f);
			}
			else
			{
				direction = new Vector2(-21f, 15f);
			}
			break;
		}
		default:
		{
			direction = new Vector2(-14f, 10f);
			break;
		}
		}
		float force;
		if (power <= MinPower)
		{
			force = MinForce;
		}
		else if (power > MaxPower)
		{
			force = MaxForce;
		}
		else
		{
			// At power 12 this gives 5 + 11 * 1.82 = 25.02, so the top of the linear range lands
			// just above MaxForce.
			force = MinForce + (power - MinPower) * 1.82f;
		}
		return direction * force;
	}

	public static float GetAiAngle(float power, int aiType)
	{
		float num = 0f;
		// AI types outside 0 to 5 return 0; types 0, 3 and 5 give positive angles, and types 1, 2
		// and 4 give negative ones.
		switch (aiType)
		{
		case 0:
		{
			num = 70f - power * 4f;
			break;
		}
		case 1:
		{
			num = (15f + power * 4f) * -1f;
			break;
		}
		case 2:
		{
			num = (5f + power * 4f) * -1f;
			break;
		}
		case 3:
		{
			num = 70f - power * 4f;
			break;
		}
		case 4:
		{
			num = (15f + power * 4f) * -1f;
			break;
		}
		case 5:
		{
			num = 70f - power * 4f;
			break;
		}
		}
		return num;
	}

	public static Vector2 GetAiForce(float power)
	{
		float num = 0f;
		Vector2 vector = Vector2.zero;
		vector = new Vector2(-20f, 12.8f);
		if (power <= MinPower)
		{
			num = MinForce;
		}
		else if (power > MaxPower)
		{
			num = MaxForce;
		}
		else
		{
			num = MinForce + (power - MinPower) * 1.82f;
		}
		return vector * num;
	}
}
