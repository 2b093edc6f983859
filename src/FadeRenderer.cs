/*
 * Hands all child sprite renderers to a two-second fade sequence on start, then destroys the
 * object or only deactivates it, as destroy selects.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class FadeRenderer : MonoBehaviour {
	public SpriteRenderer[] renderers;
	public bool destroy;

	void Start() {
		renderers = GetComponentsInChildren<SpriteRenderer>();
		spriteRendererInitializer();
	}

	void spriteRendererInitializer() {
		StartCoroutine(GameExtensions.FadeOutSequence(renderers, 2f, FadeEnded));
	}

	void FadeEnded() {
		if(destroy == true) {
			Destroy(gameObject);
		} else {
			gameObject.SetActive(false);
		}
	}
}
