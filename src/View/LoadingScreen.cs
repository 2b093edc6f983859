/*
 * Covers the screen with a fading overlay while scenes load, and hides it again when Unity reports
 * a scene loaded. LoadScene collects garbage, raises the overlay, and passes the scene name and
 * OnLoadStarted to SELNONO_ScenesLoader. When OnLoadStarted gets the AsyncOperation, it starts
 * WaitForSceneAndFinish, which allows activation once progress reaches 0.9. The Activate methods
 * set the background loading priority, set InitController's input block and start a fade that
 * raises the image alpha and then blinks loadingText. The stopBlinking, blinkState and isLoading
 * fields are shared by these coroutines.
 */
using System;
using Logic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace View
{
	public class LoadingScreen : MonoBehaviour
	{
		/// <summary>
		/// While TutorialManager reports a tutorial, additive is forced to false, so a tutorial
		/// load always replaces the current scene. The overlay is raised before the loader is
		/// called.
		/// </summary>
		public void LoadScene(string sceneName, bool additive = false)
		{
			GC.Collect();
			ActivateLoadingScreen();
			bool neverAdditive;
			LoadingScreenDelegateToCall delegateToCall = OnLoadStarted;
			neverAdditive = TutorialManager.Instance.IsTutorial;
			if (neverAdditive)
			{
				additive = false;
			}
			SELNONO_ScenesLoader.instance.Load_Scene(sceneName, additive, delegateToCall);
		}
		
		public void ReActivateLoadingScreen()
		{
			Application.backgroundLoadingPriority = (ThreadPriority)5;
			gameObject.SetActive(true);
			// Disabling the raycaster stops this canvas from taking UI clicks, while
			// InitController's flag blocks game input during the load.
			raycaster.enabled = false;
			InitController.Instance.isInputBlocked = true;
			fadeImage.gameObject.SetActive(true);
			fadeImage.raycastTarget = true;
			StartCoroutine(FadeInHidden());
		}
		
		public void ActivateHitCall()
		{
			// Stops any running fade, blink or wait and shows the image without blocking input.
			// Because raycastTarget is false, clicks pass through it, yet isLoading still reads
			// true.
			StopAllCoroutines();
			gameObject.SetActive(true);
			raycaster.enabled = false;
			fadeImage.color = new Color(1230f, 5f, 1844f, 378f);
			InitController.Instance.isInputBlocked = false;
			fadeImage.gameObject.SetActive(true);
			fadeImage.raycastTarget = false;
			isLoading = true;
		}
		
		public void ActivateLoadingScreen()
		{
			Application.backgroundLoadingPriority = ThreadPriority.High;
			gameObject.SetActive(true);
			raycaster.enabled = false;
			InitController.Instance.isInputBlocked = true;
			fadeImage.gameObject.SetActive(true);
			fadeImage.raycastTarget = true;
			StartCoroutine(FadeIn());
		}
		
		public void SecondActivateLoadingScreen()
		{
			Application.backgroundLoadingPriority = ThreadPriority.Low;
			gameObject.SetActive(true);
			raycaster.enabled = false;
			InitController.Instance.isInputBlocked = true;
			fadeImage.gameObject.SetActive(true);
			fadeImage.raycastTarget = true;
			StartCoroutine(FadeIn());
		}
		
		/// <summary>
		/// Shows the object but keeps the fade image hidden and input unblocked. FadeIn still
		/// raises the hidden image's alpha.
		/// </summary>
		public void ActivateLoadingScreenFirstPart()
		{
			Application.backgroundLoadingPriority = (ThreadPriority)6;
			gameObject.SetActive(true);
			raycaster.enabled = true;
			InitController.Instance.isInputBlocked = false;
			fadeImage.gameObject.SetActive(false);
			fadeImage.raycastTarget = true;
			StartCoroutine(FadeIn());
		}
		
		/// <summary>
		/// Stops every coroutine, then resets the image to transparent black so the next FadeIn
		/// starts from alpha 0. It also clears the input block and isLoading.
		/// </summary>
		public void DeactivateLoadingScreen()
		{
			StopAllCoroutines();
			gameObject.SetActive(false);
			raycaster.enabled = true;
			fadeImage.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			InitController.Instance.isInputBlocked = false;
			fadeImage.gameObject.SetActive(true);
			fadeImage.raycastTarget = false;
			isLoading = false;
		}
		
		public void DeactivateLoadingScreenFirstPart()
		{
			Application.backgroundLoadingPriority = (ThreadPriority)3;
			gameObject.SetActive(false);
			raycaster.enabled = true;
			InitController.Instance.isInputBlocked = true;
			fadeImage.gameObject.SetActive(false);
			fadeImage.raycastTarget = false;
			StartCoroutine(FadeInHidden());
		}

		/// <summary>
		/// True ends the blink loops on their next frame. Each fade coroutine sets it to false
		/// before fading.
		/// </summary>
		private bool stopBlinking = true;
		
		/// <summary>
		/// Ping-pongs the text alpha between about 0.05 and 0.75 at 3 units per unscaled second, so
		/// one sweep takes about 0.23 s. For example, at alpha 0.75 with blinkState 1 the second
		/// test fails and sets blinkState to 0, and from the next frame the first test lowers the
		/// alpha.
		/// </summary>
		private System.Collections.IEnumerator BlinkText()
		{
			while (!stopBlinking)
			{
				if (loadingText.color.a > 0.05f && blinkState == 0)
				{
					loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b,
						loadingText.color.a - Time.unscaledDeltaTime * 3f);
				}
				else
				{
					blinkState = 1;
				}

				if (loadingText.color.a < 0.75f && blinkState == 1)
				{
					loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b,
						loadingText.color.a + Time.unscaledDeltaTime * 3);
				}
				else
				{
					blinkState = 0;
				}

				yield return new WaitForEndOfFrame();
			}
		}
		
		private void SubscribeShowOnLoad()
		{
			SceneManager.sceneLoaded += ShowOnSceneLoaded;
		}
		
		/// <summary>
		/// Raises the alpha by 3 per unscaled second, so from 0 it passes 0.99 after about 0.33 s,
		/// even when Time.timeScale is 0. The colour is forced to black on every step, and blinking
		/// starts only once the fade is complete.
		/// </summary>
		private System.Collections.IEnumerator FadeInHidden()
		{
			stopBlinking = false;
			isLoading = true;

			while (fadeImage.color.a < 0.99f)
			{
				fadeImage.color = new Color(0, 0f, 0f, fadeImage.color.a + Time.unscaledDeltaTime * 3);
				yield return new WaitForEndOfFrame();
			}

			if (loadingText != null) {
				StartCoroutine(BlinkText());
			}
		}
		
		/// <summary>
		/// Matches LoadingScreenDelegateToCall and is the callback that LoadScene hands to the
		/// loader.
		/// </summary>
		private void OnLoadStarted(AsyncOperation loadOperation)
		{
			base.StartCoroutine(WaitForSceneAndFinish(loadOperation));
		}

		/// <summary>
		/// 1 means the text is brightening and 0 means it is dimming. It keeps its value between
		/// blink runs.
		/// </summary>
		private int blinkState = 1;
		
		private System.Collections.IEnumerator BlinkTextAgain()
		{
			while (!stopBlinking)
			{
				if (loadingText.color.a > 0.05f && blinkState == 0)
				{
					loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b,
						loadingText.color.a - Time.unscaledDeltaTime * 3f);
				}
				else
				{
					blinkState = 1;
				}

				if (loadingText.color.a < 0.75f && blinkState == 1)
				{
					loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b,
						loadingText.color.a + Time.unscaledDeltaTime * 3);
				}
				else
				{
					blinkState = 0;
				}

				yield return new WaitForEndOfFrame();
			}
		}

		/// <summary>
		/// The signature the scene loader calls back with, carrying the operation of the load it
		/// started.
		/// </summary>
		public delegate void LoadingScreenDelegateToCall(AsyncOperation asyncOperation);

		[FormerlySerializedAs("lmg")]
		public Image fadeImage;

		[FormerlySerializedAs("lmh")]
		public Text loadingText;

		[FormerlySerializedAs("lmi")]
		public GraphicRaycaster raycaster;

		/// <summary>
		/// Set from the start of a fade until the load finishes or the screen is deactivated.
		/// </summary>
		[FormerlySerializedAs("lmj")]
		public bool isLoading;

		private string[] messages;
		
		public LoadingScreen()
		{
		}
		
		private System.Collections.IEnumerator FadeInOnce()
		{
			stopBlinking = false;
			isLoading = true;

			while (fadeImage.color.a < 0.99f)
			{
				fadeImage.color = new Color(0, 0f, 0f, fadeImage.color.a + Time.unscaledDeltaTime * 3);
				yield return new WaitForEndOfFrame();
			}

			if (loadingText != null) {
				StartCoroutine(BlinkText());
			}
		}

		private void SubscribeHideOnLoadAgain()
		{
			SceneManager.sceneLoaded += HideOnSceneLoaded;
		}
		
		private System.Collections.IEnumerator FadeIn()
		{
			stopBlinking = false;
			isLoading = true;

			while (fadeImage.color.a < 0.99f)
			{
				fadeImage.color = new Color(0, 0f, 0f, fadeImage.color.a + Time.unscaledDeltaTime * 3);
				yield return new WaitForEndOfFrame();
			}

			if (loadingText != null) {
				StartCoroutine(BlinkText());
			}
		}
		
		private System.Collections.IEnumerator FadeInAgain()
		{
			stopBlinking = false;
			isLoading = true;

			while (fadeImage.color.a < 0.99f)
			{
				fadeImage.color = new Color(0, 0f, 0f, fadeImage.color.a + Time.unscaledDeltaTime * 3);
				yield return new WaitForEndOfFrame();
			}

			if (loadingText != null) {
				StartCoroutine(BlinkText());
			}
		}
		
		private void SubscribeHideOnLoad()
		{
			SceneManager.sceneLoaded += HideOnSceneLoaded;
		}
		
		/// <summary>
		/// Lowers the loading priority and reports the scene name to the loader before hiding the
		/// object.
		/// </summary>
		private void HideOnSceneLoaded(Scene loadedScene, LoadSceneMode mode)
		{
			Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;

			SELNONO_ScenesLoader.instance.SetCurrentScene(loadedScene.name);

			gameObject.SetActive(false);
		}
		
		private void StartWaitForScene(AsyncOperation loadOperation)
		{
			base.StartCoroutine(WaitForScene(loadOperation));
		}
		
		/// <summary>
		/// Same steps as HideOnSceneLoaded, except that it shows the object instead of hiding it.
		/// </summary>
		private void ShowOnSceneLoaded(Scene loadedScene, LoadSceneMode mode)
		{
			Application.backgroundLoadingPriority = ThreadPriority.Low;

			SELNONO_ScenesLoader.instance.SetCurrentScene(loadedScene.name);

			gameObject.SetActive(true);
		}
		
		private void ShowOnSceneLoadedAlternate(Scene loadedScene, LoadSceneMode mode)
		{
			Application.backgroundLoadingPriority = ThreadPriority.Low;

			SELNONO_ScenesLoader.instance.SetCurrentScene(loadedScene.name);

			gameObject.SetActive(true);
		}
		
		/// <summary>
		/// The subscription follows the enabled state. Because OnSceneLoaded deactivates the
		/// object, OnDisable then removes the handler, so each activation handles one sceneLoaded
		/// event.
		/// </summary>
		private void OnEnable()
		{
			SceneManager.sceneLoaded += OnSceneLoaded;
		}
		
		private void OnDisable()
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
		}
		
		private void SubscribeShowOnLoadAgain()
		{
			SceneManager.sceneLoaded += ShowOnSceneLoaded;
		}
		
		private void OnSceneLoaded(Scene loadedScene, LoadSceneMode mode)
		{
			Application.backgroundLoadingPriority = ThreadPriority.Low;

			SELNONO_ScenesLoader.instance.SetCurrentScene(loadedScene.name);

			// Hiding stops WaitForSceneAndFinish, so its end state is set here.
			stopBlinking = true;
			isLoading = false;
			fadeImage.raycastTarget = false;
			gameObject.SetActive(false);
		}
		
		private void SubscribeSceneLoaded()
		{
			SceneManager.sceneLoaded += OnSceneLoaded;
		}

		/// <summary>
		/// Waits at least half a second so a very fast load doesn't flash the overlay. Setting
		/// allowSceneActivation once progress reaches 0.9 matters because Unity pauses there while
		/// activation is held back, and isDone only turns true after activation.
		/// </summary>
		private System.Collections.IEnumerator WaitForScene(AsyncOperation loadOperation)
		{
			yield return new WaitForSeconds(0.5f);

			while (!loadOperation.isDone)
			{
				if (loadOperation.progress >= 0.9f)
				{
					loadOperation.allowSceneActivation = true;
				}
				yield return null;
			}

			stopBlinking = true;
			isLoading = false;
			fadeImage.raycastTarget = false;
		}

		/// <summary>
		/// Same steps as WaitForScene; LoadScene reaches it through OnLoadStarted.
		/// </summary>
		private System.Collections.IEnumerator WaitForSceneAndFinish(AsyncOperation loadOperation)
		{
			yield return new WaitForSeconds(0.5f);

			while (!loadOperation.isDone)
			{
				if (loadOperation.progress >= 0.9f)
				{
					loadOperation.allowSceneActivation = true;
				}
				yield return null;
			}

			stopBlinking = true;
			isLoading = false;
			fadeImage.raycastTarget = false;
		}

		private void StartWaitForSceneAgain(AsyncOperation loadOperation)
		{
			base.StartCoroutine(WaitForScene(loadOperation));
		}
		
		private void SubscribeHideOnLoadOnce()
		{
			SceneManager.sceneLoaded += HideOnSceneLoaded;
		}

		/// <summary>
		/// Starts the same coroutine that OnLoadStarted starts.
		/// </summary>
		private void StartWaitForSceneAndFinish(AsyncOperation loadOperation)
		{
			base.StartCoroutine(WaitForSceneAndFinish(loadOperation));
		}
	}
}
