using UnityEngine;


public class RTPositionTweenEffect : TweenEffectBase
{

	/// <summary>
	/// Final position of the tween
	/// </summary>
	public Vector3 targetPosition;

	protected override void SetTweenOptions(ref GoTweenConfig config)
	{
		// False means targetPosition is absolute, not an offset.
		config.anchoredPosition(targetPosition, false);
	}
}
