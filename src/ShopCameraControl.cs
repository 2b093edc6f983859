/*
 * Moves and zooms an orthographic camera between a home view and a shop view chosen from the
 * screen's aspect ratio, using GoKit tweens. Awake records the home position and size and computes
 * the first target. ZoomIn, ZoomIn2 and ZoomOut each start one position tween on this transform
 * and one orthographicSize tween on the camera. A move is refused while isMoving is set or while
 * mainControl reports an animation or a camera move. isMoving and mainControl.isCameraMoving stay
 * true until the size tween completes, and during each size tween invisibleCamera is given the
 * same orthographic size on every update.
 */
using UnityEngine;
using DG.Tweening;

public class ShopCameraControl : MonoBehaviour
{
	public float duration1 = 0.5f;

	public float duration2 = 0.5f;

	public float size1 = 16.5f;

	public Transform cameraPosition;

	public View.GUIControl_MainMenu mainControl;

	public GoEaseType easeType1;

	public GoEaseType easeType2;

	public bool isMoving;

	public Camera camera;

	public Camera invisibleCamera;

	Vector3 p0;

	float s0;

	/// <summary>
	/// Picks the shop view from pixel width over height, and the first matching band wins. For
	/// 1920x1080 the ratio is 1.78, which falls in the below-1.8 band and gives position (-8.9,
	/// -2.1, -10) and size 20. At a ratio of 2.2 or wider no band matches, so cameraPosition and
	/// size1 keep whatever they already held.
	/// </summary>
	void CalculateZoomTarget()
	{
		float width = camera.pixelWidth;
		float height = camera.pixelHeight;
		if(width / height < (float)1.4)
		{
			cameraPosition.position = new Vector3(-17.4f, -2.75f, -10.0f);
			size1 = 20.6f;
		}
		else if(width / height < (float)1.51)
		{
			cameraPosition.position = new Vector3(-14.0f, -2.75f, -10.0f);
			size1 = 20.6f;
		}
		else if(width / height < (float)1.65)
		{
			cameraPosition.position = new Vector3(-12.0f, -2.75f, -10.0f);
			size1 = 20.5f;
		}
		else if(width / height < (float)1.7)
		{
			cameraPosition.position = new Vector3(-11.5f, -2.0f, -10.0f);
			size1 = 20.0f;
		}
		else if(width / height < (float)1.8)
		{
			cameraPosition.position = new Vector3(-8.9f, -2.1f, -10.0f);
			size1 = 20f;
		}
		else if(width / height < (float)1.85)
		{
			cameraPosition.position = new Vector3(-9.35f, -2.9f, -10.0f);
			size1 = 19.0f;
		}
		else if(width / height < (float)2.05)
		{
			cameraPosition.position = new Vector3(-5.59f, -2.66f, -10.0f);
			size1 = 19f;
		}
		else if(width / height < (float)2.2)
		{
			cameraPosition.position = new Vector3(-3.45f, -2.66f, -10.0f);
			size1 = 19f;
		}
	}

	void OnZoomInMoveComplete(AbstractGoTween simpleTween)
	{
		Go.killAllTweensWithTarget(this.transform);
	}

	private void Start ()
	{
		invisibleCamera.orthographicSize = camera.orthographicSize;
	}

	public void ZoomIn()
	{
		// The target is recomputed before the guards, so it follows the current screen shape even
		// when this call then returns early.
		CalculateZoomTarget();
		if (isMoving)
			return;
		if (mainControl.IsInAnimation ())
			return;
		if (mainControl.IsCameraMoving ())
			return;
		else
		{
			// Set before the tweens start, so a second call, or mainControl, sees the move at
			// once.
			isMoving = true;
			mainControl.isCameraMoving = isMoving;
			var config1 = new GoTweenConfig()
				.position(cameraPosition.position, false) 
					.setEaseType(easeType1) 
					.setUpdateType(GoUpdateType.LateUpdate)
					.onComplete(OnZoomInMoveComplete);
			Go.to(this.transform, duration1, config1);
			var config2 = new GoTweenConfig()
				.floatProp("orthographicSize", size1, false)
					.setEaseType(easeType1)
					.onUpdate(OnZoomInSizeUpdate)
					.onComplete(OnZoomInSizeComplete);
			Go.to(camera, duration2, config2);
		}
	}

	void OnZoomInSizeUpdate(AbstractGoTween simpleTween)
	{
		invisibleCamera.orthographicSize = camera.orthographicSize;
	}

	void OnZoomInSizeComplete(AbstractGoTween simpleTween)
	{
		// The busy flags follow the size tween only, so if duration1 exceeds duration2 the
		// position tween is still running when they clear.
		isMoving = false;
		mainControl.isCameraMoving = isMoving;
		Go.killAllTweensWithTarget(camera);
	}

	void Awake ()
	{
		CalculateZoomTarget ();
		// Home view that ZoomOut returns to.
		p0 = camera.transform.position;
		s0 = camera.orthographicSize;
	}

	void OnZoomOutSizeComplete(AbstractGoTween simpleTween)
	{
		isMoving = false;
		mainControl.isCameraMoving = isMoving;
		Go.killAllTweensWithTarget(camera);
	}

	public void ZoomIn2()
	{
		CalculateZoomTarget();
		if (isMoving)
			return;
		if (mainControl.IsInAnimation ())
			return;
		if (mainControl.IsCameraMoving ())
			return;
		else
		{
			isMoving = true;
			mainControl.isCameraMoving = isMoving;
			// The position tween is relative here, so cameraPosition.position is added to the
			// transform's current position rather than reached as an absolute point.
			var config1 = new GoTweenConfig()
				.position(cameraPosition.position, true)
					.setEaseType(easeType1) 
					.setUpdateType(GoUpdateType.LateUpdate)
					.onComplete(OnZoomInMoveComplete);
			Go.to(this.transform, duration1, config1);
			var config2 = new GoTweenConfig()
				.floatProp("orthographicSize", size1, false)
					.setEaseType(easeType1)
					.onUpdate(OnZoomIn2SizeUpdate)
					.onComplete(OnZoomInSizeComplete);
			Go.to(camera, duration2, config2);
		}
	}

	void OnZoomOutMoveComplete(AbstractGoTween simpleTween)
	{
		Go.killAllTweensWithTarget(this.transform);
	}

	void OnZoomIn2SizeUpdate(AbstractGoTween simpleTween)
	{
		invisibleCamera.orthographicSize = camera.orthographicSize;
	}

	public void ZoomOut()
	{
		if (isMoving)
			return;
		if (mainControl.IsInAnimation ())
			return;
		if (mainControl.IsCameraMoving ())
			return;
		else
		{
			isMoving = true;
			mainControl.isCameraMoving = isMoving;
			var config1 = new GoTweenConfig().position(p0, false)
				.setEaseType(easeType1)
					.setUpdateType(GoUpdateType.LateUpdate)
					.onComplete(OnZoomOutMoveComplete);
			Go.to(this.transform, duration1, config1);
			var config2 = new GoTweenConfig()
				.floatProp("orthographicSize", s0, false)
					.setEaseType(easeType2)
					.onUpdate(OnZoomOutSizeUpdate)
					.onComplete(OnZoomOutSizeComplete);
			Go.to(camera, duration2, config2);
		}
	}

	void OnZoomOutSizeUpdate(AbstractGoTween simpleTween)
	{
		invisibleCamera.orthographicSize = camera.orthographicSize;
	}
}
