using UnityEngine;


public class RTRotationTweenEffect : TweenEffectBase
{

	/// <summary>
	/// Euler angle rotation added by the tween
	/// </summary>
	public Vector3 targetRotation;

	protected override void SetTweenOptions(ref GoTweenConfig config)
	{
		// True means the angles add to the starting rotation.
		config.localRotation(targetRotation, true);
	}
}
