using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Fade tween that work with UI to tween the alpha color.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class FadeTweenEffect : TweenEffectBase
{

	/// <summary>
	/// Alpha of the tween
	/// </summary>
	public float alpha = 1f;

	protected override void SetTweenOptions(ref GoTweenConfig config)
	{
		// Tweens the CanvasGroup alpha property by name, so the target must be the CanvasGroup
		// rather than the transform.
		config.floatProp("alpha", alpha);
	}

	protected override object GetTarget()
	{
		return GetComponent<CanvasGroup>();
	}
}
