/*
 * Sets the pixel drag threshold of the EventSystem on this object once, at Start, from a physical
 * distance in centimetres.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PhysicalDragThreshold : MonoBehaviour
{

	private const float INCH_TO_CM = 2.54f;

	[SerializeField]
	private float dragThresholdCM = 0.5f; // Размер в Cm

	EventSystem myEvents;

	private void Start()
	{
		if (myEvents == null)
		{
			myEvents = GetComponent<EventSystem>();
		}
		ChangeDragThreshold();
	}

	private void ChangeDragThreshold()
	{
		if (myEvents != null)
		{
			// Example: 0.5 cm at 254 dpi gives 0.5 * 254 / 2.54 = 50 pixels, and the cast
			// truncates any fraction.
			myEvents.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / INCH_TO_CM);
		}
	}

}
