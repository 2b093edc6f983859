using UnityEngine;


/// <summary>
/// Scale tween
/// </summary>
public class ScaleTweenEffect : TweenEffectBase
{

	/// <summary>
	/// Scale added by the tween
	/// </summary>
	public Vector3 targetScale;

	protected override void SetTweenOptions(ref GoTweenConfig config)
	{
		// True adds targetScale to the current scale.
		config.scale(targetScale, true);
	}
}
