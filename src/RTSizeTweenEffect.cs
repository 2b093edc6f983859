using UnityEngine;


/// <summary>
/// Size tween that work with UI
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class RTSizeTweenEffect : TweenEffectBase
{

	/// <summary>
	/// Final size of the tween
	/// </summary>
	public Vector2 targetSize;

	protected override void SetTweenOptions(ref GoTweenConfig config)
	{
		// False makes targetSize the final absolute sizeDelta.
		config.sizeDelta(targetSize, false);
	}
}
