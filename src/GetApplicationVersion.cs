/*
 * Writes the application version into this object's Text component on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetApplicationVersion : MonoBehaviour {
	Text text;
	void Awake () {
		text = GetComponent <Text> ();
		SetVersion ();
	}

	void SetVersion () {
		// Objects without a Text component are left unchanged.
		if (text != null) {
			text.text =
				string.Format (
					"version: {0}",
					Application.version
				);
		}
	}

}
