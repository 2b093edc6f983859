/*
 * Moves a periscope object with DOTween from its Awake position to targetPos over two seconds with
 * an OutSine ease. When that tween completes, it schedules a named call through Invoke after
 * timerSpeed seconds. MoveBack returns the object to the start position in 0.75 seconds, then
 * destroys it and runs the stored callback. All three callback setters write the same field, so
 * the last one called wins.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Periscope : MonoBehaviour
{
	private void Move()
	{
		TweenSettingsExtensions.OnComplete<Tweener>(TweenSettingsExtensions.SetEase<Tweener>(ShortcutExtensions.DOMove(base.transform, this.targetPos, 2f, false), Ease.OutSine), new TweenCallback(this.WaitAndMoveBack));
	}

	public void StartMoving(Vector3 target)
	{
		this.SetTarget(target);
		this.Move();
	}

	private void WaitAndMoveBack()
	{
		base.Invoke("ʿ˅˴ʼʼ˵˦", this.timerSpeed);
	}

	private void SetTarget(Vector3 target)
	{
		this.targetPos = target;
	}

	public void StartMovingTo(Vector3 target)
	{
		this.SetTarget(target);
		this.Move();
	}

	private void Awake()
	{
		this.startPos = base.transform.position;
	}

	public void SetOnHideAction(Action action)
	{
		this.onHideAction = action;
	}

	private void MoveBack()
	{
		TweenSettingsExtensions.OnComplete<Tweener>(TweenSettingsExtensions.SetEase<Tweener>(ShortcutExtensions.DOMove(base.transform, this.startPos, 0.75f, false), Ease.OutSine), new TweenCallback(this.DestroyAndNotify));
	}

	public void SetHideCallback(Action action)
	{
		this.onHideAction = action;
	}

	public void SetOnHiddenAction(Action action)
	{
		this.onHideAction = action;
	}

	private void DestroyAndNotify()
	{
		// Unity defers Destroy to the end of the frame, so the callback still runs on this
		// instance.
		UnityEngine.Object.Destroy(base.gameObject);
		if (this.onHideAction != null)
		{
			this.onHideAction();
		}
	}

	public Vector3 targetPos;

	private Vector3 startPos;

	private Action onHideAction;

	public float timerSpeed = 2f;
}
