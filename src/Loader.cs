/*
 * Drives a loading screen. When Enable is set, the first Update starts an async scene load with
 * activation held back, while the slider fills from 0 to a random midpoint between 0.4 and 0.6
 * over TimeToAnim seconds. The slider moves on to 1 only when both the midpoint is reached and the
 * load is ready. Only then is scene activation released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

using Logic;

public class Loader : MonoBehaviour
{
    public float TimeToAnim = 1.0f;
    public UnityEngine.UI.Slider Slider;

    public bool Enable = false;
    bool CanLoad2;
    bool CanLoad1;
    float CurrentValue;
    float CurrentValue2;
    float MidValue;
    bool CanReset;
    AsyncOperation asyncLoad;
    // Start is called before the first frame update
    void Start()
    {
        if (Enable)
        {
            Slider.value = 0.0f;
            MidValue = Random.Range(0.4f, 0.6f);
        }
    }
    private void Update()
    {
        if (Enable)
        {
            if (!CanReset)
            {
                // Passing true keeps activation held so Update releases it after the bar fills;
                // CanReset makes this run once.
                ForceLoad(true);
                CanReset = true;
            }
            if (!CanLoad1)
            {
                CurrentValue += Time.deltaTime / TimeToAnim;
                // Lerp clamps CurrentValue at 1, so with TimeToAnim 2 the slider reaches MidValue
                // after 2 seconds.
                Slider.value = Mathf.Lerp(0, MidValue, CurrentValue);
                if (Slider.value >= MidValue)
                {
                    CanLoad1 = true;
                }
            }
            if (CanLoad2 && CanLoad1)
            {
                CurrentValue2 += Time.deltaTime / TimeToAnim;
                Slider.value = Mathf.Lerp(MidValue, 1, CurrentValue2);
                if (Slider.value >= 1)
                {
                    Slider.value = 1;
                    asyncLoad.allowSceneActivation = true;
                    CanLoad2 = false;
                }
            }
        }
    }

    private string GetSceneToLoad3()
    {
        string loadScene;
        if (Enable)
        {
            // The target scene depends on tutorial progress only when Enable is set.
            if (NewDataController.Instance.HasFinishedTutorialIntro())
            {
                loadScene = "MainScene";
            }
            else
            {
                loadScene = "CinematicIntroScene";
            }
        }
        else
        {
            loadScene = "InitScene";
        }
        return loadScene;
    }
    public void ForceLoad(bool sceneActive = false)
    {
        string loadScene = GetSceneToLoad3();
        StartCoroutine(LoadScene(loadScene, sceneActive));
    }

    IEnumerator LoadScene(string sceneToLoad, bool sceneActive = false)
    {
        asyncLoad = SceneManager.LoadSceneAsync(sceneToLoad);
        asyncLoad.allowSceneActivation = false;
        while (!asyncLoad.isDone)
        {
            // Unity stops async progress at 0.9 while activation is disallowed, so this marks a
            // loaded scene.
            if (asyncLoad.progress >= 0.9f)
            {
                // With the default false, activation is released at once without waiting for the
                // slider.
                if (!sceneActive)
                {
                    asyncLoad.allowSceneActivation = true;
                }
                CanLoad2 = true;
            }
            yield return null;
        }
    }
}
