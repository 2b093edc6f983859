/*
 * Shows a smoothed frame rate in the attached Text, visible only when InitController enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSScript : MonoBehaviour {
	Text text;
	float deltaTime = 0.0f;

	void Awake()
	{
		text = GetComponent<Text>();
	}

	void OnEnable()
	{
		ToggleFps();
	}
	public void ToggleFps()
	{
		bool show = Logic.InitController.Instance.FPS_ENABLED;
		// Disabling the component also stops Update, so no smoothing runs while hidden.
		this.enabled = show;
		text.enabled = show;

	}
	void Update()
	{
		// Moving average with weight 0.1, e.g. 0.02 average and a 0.03 frame give 0.021.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
		float fps = 1.0f / deltaTime;
		text.text = string.Format("{0:0.} fps", fps);
	}
}
