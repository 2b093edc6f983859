using UnityEngine;
using UnityEngine.Events;



public abstract class TweenEffectBase : MonoBehaviour
{

	public float duration;

	public float delay = 0f;

	public enum TweenDirection
	{
		To,
		From
	}
	public TweenDirection direction;

	public GoEaseType easeType = GoEaseType.Linear;

	public GoUpdateType updateMode = GoUpdateType.Update;

	/// <summary>
	/// If true, will play the tween on enable
	/// </summary>
	public bool playOnEnable = false;

	/// <summary>
	/// Called when the tween starts an iteration of its animation
	/// </summary>
	public VoidEvent onAnimationStart;

	/// <summary>
	/// Called when the tween has finished an iteration of its animation
	/// </summary>
	public VoidEvent onAnimationFinish;

	/// <summary>
	/// Called when a forward play has finished
	/// </summary>
	public VoidEvent onComplete = new VoidEvent();

	/// <summary>
	/// Called when a reversed play has finished
	/// </summary>
	public VoidEvent onReverseComplete = new VoidEvent();

	/// <summary>
	/// Total time of this animation, including the delay
	/// </summary>
	public float TotalAnimationTime
	{
		get
		{
			return duration + delay;
		}
	}

	/// <summary>
	/// Always manage to know if the animation is currently playing or not. Works with PlayReversedAndDisable
	/// and similar methods
	/// </summary>
	[HideInInspector]
	public bool isPlaying;

	/// <summary>
	/// If true, the tween is currently playing
	/// </summary>
	public bool IsPlaying
	{
		get
		{
			if (tweenObj == null)
				return false;

			// Checks the live tween state, while the isPlaying field follows iteration callbacks.
			return tweenObj.state == GoTweenState.Running;
		}
	}

	protected AbstractGoTween tweenObj;

	protected virtual void Awake()
	{
		GoTweenConfig config = new GoTweenConfig();
		config.setEaseType(easeType);
		config.setDelay(delay);
		config.setUpdateType(updateMode);
		config.isFrom = direction == TweenDirection.From;

		SetTweenOptions(ref config);

		// The tween removes itself from Go but is kept for replay, since automatic removal is
		// turned off.
		config.onComplete((a) =>
		{
			Go.removeTween(a);
			a.pause();
		});

		config.onIterationStart((a =>
		{
			isPlaying = true;
			onAnimationStart.Invoke();
		}));

		config.onIterationEnd((a =>
		{
			isPlaying = false;
			onAnimationFinish.Invoke();
			if (a.isReversed)
				onReverseComplete.Invoke();
			else
				onComplete.Invoke();
		}));

		// Built once in Awake, so inspector edits made after Awake do not change this tween.
		tweenObj = new GoTween(GetTarget(), duration, config);
		tweenObj.autoRemoveOnComplete = false;
	}

	protected abstract void SetTweenOptions(ref GoTweenConfig config);

	protected virtual object GetTarget()
	{
		return transform;
	}

	protected virtual void OnEnable()
	{
		if (playOnEnable)
			Play();
	}

	protected virtual void OnDestroy()
	{
		KillTween();
	}

	public virtual void Play()
	{
		// A running tween is paused where it is, so switching direction continues from the current
		// point instead of jumping to the start.
		if (tweenObj.state == GoTweenState.Running)
		{
			tweenObj.pause();
		}
		else
		{
			tweenObj.rewind(true);
		}

		// Undoes an earlier PlayReversed so the tween runs forward again from its start.
		if (tweenObj.isReversed)
		{
			tweenObj.reverse();
			tweenObj.rewind(true);
		}

		tweenObj.play();
		// Registers again, because completion removes the tween from Go.
		Go.addTween(tweenObj);
	}

	public virtual void PlayReversed()
	{
		if (tweenObj.state == GoTweenState.Running)
		{
			tweenObj.pause();
		}
		else
		{
			tweenObj.rewind(true);
		}

		if (!tweenObj.isReversed)
		{
			tweenObj.reverse();
			tweenObj.rewind(true);
		}

		tweenObj.play();
		Go.addTween(tweenObj);
	}

	/// <summary>
	/// Calls PlayReversed and then disable the object after the tween finishes playing
	/// </summary>
	public virtual void PlayReversedAndDisable()
	{
		// Removing first keeps a single listener when this is called repeatedly.
		onAnimationFinish.RemoveListener(DisableOnReverseComplete);
		onAnimationFinish.AddListener(DisableOnReverseComplete);

		PlayReversed();
	}

	/// <summary>
	/// Stops the current tween
	/// </summary>
	public void Stop()
	{
		if (tweenObj != null)
			tweenObj.complete();
	}

	/// <summary>
	/// Removes itself first so a later forward play does not hide the object.
	/// </summary>
	private void DisableOnReverseComplete()
	{
		onAnimationFinish.RemoveListener(DisableOnReverseComplete);
		gameObject.SetActive(false);
	}

	protected virtual void KillTween()
	{
		if (tweenObj == null)
			return;

		Go.removeTween(tweenObj);
		tweenObj.destroy();
		tweenObj = null;
	}
}
