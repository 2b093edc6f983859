/*
 * Configures an endlessly repeating ping-pong tween that adds scaleAmount to the starting scale.
 */
using UnityEngine;


public class GrowTweenEffect : TweenEffectBase
{

	public Vector3 scaleAmount;

	protected override void SetTweenOptions(ref GoTweenConfig config)
	{
		config.iterations = -1;
		config.loopType = GoLoopType.PingPong;
		config.scale(scaleAmount, true);
	}
}
