/*
 * Shows a countdown on a UI Text. StartCountdownTimer activates the object. Update then grows the
 * font each frame on unscaled time and calls NextCount once per second to step the number. At the
 * end, EndCountdown runs the callback and either hides the object at once or shows textEnd, fades
 * it with DOTween and hides it. Awake stores the start value and alpha that each reset restores.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CountdownText : MonoBehaviour
{
	public int beginCountdown = 3;

	public int speed = 10;

	public string textEnd = "Start";

	public bool restart;

	public Action callback;

	private Text text;

	private int real_fontSize = 1;

	private float real_alpha = 1f;

	private bool isCountdown;

	private float curtime;

	private int fromValue;

	public void StartCountdownTimer(Action callback)
	{
		SetActiveState(true);
		this.callback = callback;
		isCountdown = true;
	}

	private void Update()
	{
		if (isCountdown)
		{
			curtime += Time.unscaledDeltaTime;
			// While curtime is between 1 and 2 the cast gives 1, so the font grows by speed points
			// per frame, for example 10 at the default.
			text.fontSize += (int)curtime * speed;
			// curtime restarts at 1, so each number shows for one second of real time, even while
			// timeScale is zero.
			if (curtime >= 2f)
			{
				NextCount();
			}
		}
	}

	private void ResetCountdown()
	{
		curtime = 1f;
		text.fontSize = real_fontSize;
		beginCountdown = fromValue;
		text.text = beginCountdown.ToString();
	}

	private void RestartCountdown()
	{
		ResetCountdown();
		text.color = new Color(text.color.r, text.color.g, text.color.b, real_alpha);
		SetActiveState(false);
	}

	private void EndCountdown()
	{
		if (callback != null)
		{
			callback();
		}
		isCountdown = false;
		if (restart)
		{
			text.text = textEnd;
			text.fontSize -= 50;
			text.DOFade(0f, 1.25f).SetDelay(1f).OnComplete(RestartCountdown);
		}
		else
		{
			ResetCountdown();
			SetActiveState(false);
		}
	}

	private void Awake()
	{
		text = GetComponent<Text>();
		text.text = beginCountdown.ToString();
		text.fontSize = real_fontSize;
		fromValue = beginCountdown;
		real_alpha = text.color.a;
		curtime = 1f;
	}

	private void NextCount()
	{
		// With restart off, 3 steps to 2, 1, 0 and ends at 0. With restart on, it ends while 1 is
		// shown, before decrementing, so both modes show 3, 2, 1.
		int num = 0;
		if (restart)
		{
			num = 1;
		}
		else
		{
			curtime = 1f;
			text.fontSize = real_fontSize;
			beginCountdown--;
		}
		if (beginCountdown == num)
		{
			EndCountdown();
			return;
		}
		if (restart)
		{
			curtime = 1f;
			text.fontSize = real_fontSize;
			beginCountdown--;
		}
		text.text = beginCountdown.ToString();
	}

	private void SetActiveState(bool active)
	{
		gameObject.SetActive(active);
	}
}
