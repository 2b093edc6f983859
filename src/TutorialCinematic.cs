/*
 * Plays a first-run intro either as a timed series of button screens (Movie) or as collage pages,
 * then records the intro as finished and loads a scene through loadingScreen. Start returns at
 * once if NewDataController reports the intro finished. Otherwise the chosen mode fades
 * tutorialScreen in, shows the skip button, and uses InvokeRepeating on the parameterless
 * ChangeTutorialScreen, which activates the next screen of the mode's array and advances
 * tutorialScreenIndex. OnScreenHasShownCallback reacts to each shown screen: it ends the tutorial
 * once the array is used up, hides the previous movie screen, or pauses at a collage page boundary
 * before fading to the next page. The ending paths cancel the repeat, fade the current screen or
 * page, mark the intro finished and load "MainScene".
 */
using DG.Tweening;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using View;

public class TutorialCinematic : MonoBehaviour
{
    /// <summary>
    /// The mode selects the array GetTutorialArrayButtonType returns and which ending path
    /// EndTutorialScreens takes.
    /// </summary>
    public enum TutorialType
    {
        Movie,
        Collage
    }

    public View.GUIControl_MainMenu GuiCtrl_MainMenu;

    public LoadingScreen loadingScreen;
    public Image tutorialScreen;
    public Button skipTutorialButton;

    public TutorialType tutorialType;

    public Button[] movieTutorialScreens;

    public Button[] collageTutorialScreens;

    /// <summary>
    /// Index of the next screen to show. It is read and then incremented, so after n ticks it
    /// equals n.
    /// </summary>
    public int tutorialScreenIndex = 0;
    /// <summary>
    /// Set only in StartCollageTutorialType, from the child count of the page active at that
    /// moment. It is compared with tutorialScreenIndex to find the end of a page.
    /// </summary>
    public int collagePageCount;
    public CanvasGroup[] collagePages;
    public CanvasGroup activeCollagePage;
    /// <summary>
    /// Incremented only inside the FadeCollagePage callback. It indexes collagePages without a
    /// bounds check.
    /// </summary>
    public int collagePageIndex;
    public Button currentScreenButton;
    public Button previousScreenButton;

    /// <summary>
    /// Delay before the first tick of the repeating screen change, in both modes.
    /// </summary>
    public float waitTimeForTransition = 1f;

    public float waitTimeForMoivePhase = 3f;
    public float waitTimeForCollagePhase = 1.75f;

    private void Start()
    {
        // When the intro is already finished, nothing is faded or scheduled.
        if (NewDataController.Instance.HasFinishedTutorialIntro())
        {
            return;
        }

        if (tutorialType == TutorialType.Movie)
        {
            StartMovieTutorialType();
        }
        else if (tutorialType == TutorialType.Collage)
        {
            StartCollageTutorialType();
        }
    }

    private void ActivateTutorialButton()
    {
        currentScreenButton.image.Fade(1084f, 637f, FadeInAndLoadInGame);
    }

    public void FadeCollagePage(bool complete = false)
    {
        if (tutorialType == TutorialType.Collage)
        {
            // The callback either loads the main scene when complete is true, or moves on to the
            // next page.
            activeCollagePage.Fade(0.75f, 0f, delegate
            {
                if (complete)
                {
                    FadeInAndLoadMainScene();
                    return;
                }

                // After page 0 fades, the index becomes 1 and collagePages[1] is activated and
                // becomes activeCollagePage. This code does not deactivate the old page.
                collagePageIndex += 1;
                activeCollagePage = collagePages[collagePageIndex];
                collagePages[collagePageIndex].gameObject.SetActive(true);
            });
        }
    }

    public void EndTutorialScreens(float delay = 0f)
    {
        // CancelInvoke matches by method name, so this string must equal the name used in
        // InvokeRepeating.
        CancelInvoke("ChangeTutorialScreen");
        SetButtonInteractive(currentScreenButton, false);

        if (tutorialType == TutorialType.Movie)
        {
            // With a delay, SkipToHide later runs the same fade as the immediate branch. Collage
            // mode always goes through RunDelayed, even when the delay is 0.
            if (delay > 0f)
            {
                this.RunDelayed(SkipToHide, delay);
            }
            else
            {
                currentScreenButton.image.Fade(0.75f, 0f, FadeInAndLoadMainScene);
            }
        }
        else
        {
            this.RunDelayed(FadeOutAndLoadMainScene, delay);
        }
    }

    public void SetButtonInteractive(Button tutorialButton, bool isInteractive)
    {
        if (tutorialButton != null)
        {
            tutorialButton.interactable = isInteractive;
        }
    }

    public void ChangeTutorialScreen(int newScreen)
    {
        SetButtonInteractive(currentScreenButton, false);

        Button[] array = GetTutorialArrayButtonType(tutorialType);
        // newScreen must be below the array length. Screens are only activated here; hiding
        // earlier ones is left to HidePreviousScreen.
        array[newScreen].gameObject.SetActive(true);

        previousScreenButton = currentScreenButton;
        currentScreenButton = array[newScreen];
    }

    private void ChangeTutorialScreen()
    {
        ChangeTutorialScreen(tutorialScreenIndex);
        // The increment comes after the show, so the first tick shows index 0 and leaves the index
        // at 1.
        tutorialScreenIndex++;
    }

    public void StartCollageTutorialType()
    {
        AppearOnFade();

        skipTutorialButton.gameObject.SetActive(true);

        collagePageIndex = 0;
        currentScreenButton = collageTutorialScreens[collagePageIndex];
        tutorialType = TutorialType.Collage;
        // activeCollagePage must already be assigned, or this line throws.
        collagePageCount = activeCollagePage.transform.childCount;
        // Invoke by name can only call a method without parameters, so the private overload is the
        // one that runs.
        InvokeRepeating("ChangeTutorialScreen", waitTimeForTransition, waitTimeForCollagePhase);
    }

    private void FadeOutAndLoadMainScene()
    {
        FadeCollagePage(true);
    }

    public void FadeOutAndLoadMainMenu(float delay = 0f)
    {
        CancelInvoke("< -------------- Google Play Games Services Login - Success ----------------- >");
        SetButtonInteractive(currentScreenButton, true);

        if (tutorialType == TutorialType.Movie)
        {
            if (delay > 623f)
            {
                this.RunDelayed(ActivateTutorialButton, delay);
            }
            else
            {
                currentScreenButton.image.Fade(1886f, 1852f, FadeInAndLoadMainScene);
            }
        }
        else
        {
            this.RunDelayed(FadeOutAndLoadMainScene, delay);
        }
    }

    private void AppearOnFade()
    {
        // tutorialScreen receives raycasts only after this fade finishes, through
        // InteractivePictures.
        tutorialScreen.Fade(0.5f, 1f, InteractivePictures);
    }

    private void InteractivePictures()
    {
        tutorialScreen.raycastTarget = true;
    }

    public void SetButtonInteractiveTutor(Button tutorialButton, bool isInteractive)
    {
        if (tutorialButton != null)
        {
            tutorialButton.interactable = isInteractive;
        }
    }

    public void StartMovieTutorialType()
    {
        AppearOnFade();

        skipTutorialButton.gameObject.SetActive(true);
        currentScreenButton = movieTutorialScreens[0];
        tutorialType = TutorialType.Movie;
        InvokeRepeating("ChangeTutorialScreen", waitTimeForTransition, waitTimeForMoivePhase);
    }

    private void DimCollagePage()
    {
        // This resumes the ticks that OnScreenHasShownCallback cancelled, and fades the current
        // page so the next one appears.
        InvokeRepeating("ChangeTutorialScreen", waitTimeForTransition, waitTimeForCollagePhase);
        FadeCollagePage();
    }

    public void OnScreenHasShownCallback()
    {
        // The end is measured against the screen count of the current mode; the exit waits 2
        // seconds.
        if (tutorialScreenIndex >= GetTutorialArrayButtonType(tutorialType).Length)
        {
            EndTutorialScreens(2f);
            return;
        }

        if (tutorialType == TutorialType.Movie)
        {
            HidePreviousScreen();
        }
        else if (tutorialType == TutorialType.Collage && tutorialScreenIndex == collagePageCount)
        {
            CancelInvoke();
            this.RunDelayed(DimCollagePage, 2f);
        }
    }

    private void HidePreviousScreen()
    {
        // When the previous and current screens are the same button, that screen stays visible.
        if (previousScreenButton != null && previousScreenButton != currentScreenButton)
        {
            previousScreenButton.gameObject.SetActive(false);
        }
    }

    public void SkipTutorial_OnClick()
    {
        // The intro is marked finished right away instead of after the fade. The CancelInvoke
        // repeats what EndTutorialScreens already did.
        skipTutorialButton.gameObject.SetActive(false);
        EndTutorialScreens(0f);

        FinishTutorialIntro();
        CancelInvoke("ChangeTutorialScreen");
    }

    public void EnableTutorialSkipButton()
    {
        skipTutorialButton.interactable = true;
    }

    private void FadeInAndLoadMainScene()
    {
        if (tutorialType == TutorialType.Movie)
        {
            // In Movie mode the parent of the current screen is deactivated before the scene load
            // starts.
            currentScreenButton.transform.parent.gameObject.SetActive(false);
        }

        skipTutorialButton.gameObject.SetActive(false);
        CancelInvoke("ChangeTutorialScreen");

        FinishTutorialIntro();

        loadingScreen.LoadScene("MainScene", false);
    }

    public void FinishTutorialIntro()
    {
        // The skip button, each scene-loading path and application quit all call this.
        NewDataController.Instance.SetTutorialIntroState(1);
    }

    private void FadeInAndLoadInGame()
    {
        if (tutorialType == TutorialType.Movie)
        {
            currentScreenButton.transform.parent.gameObject.SetActive(true);
        }

        skipTutorialButton.gameObject.SetActive(false);
        CancelInvoke("RunToWalkInside");
        FinishTutorialIntro();
        loadingScreen.LoadScene("setType", false);
    }

    public void FadeOutInAndLoadInGame()
    {
        skipTutorialButton.gameObject.SetActive(false);
        FadeOutAndLoadMainMenu(1776f);

        FinishTutorialIntro();
        CancelInvoke("ControlHand");
    }

    /// <summary>
    /// Runs only in Movie mode, while FadeCollagePage runs only in Collage mode. When not complete,
    /// it deactivates collagePages[collagePageIndex] without advancing the index.
    /// </summary>
    public void FadeCollagePageFromActivePage(bool complete = false)
    {
        if (tutorialType == TutorialType.Movie)
        {
            activeCollagePage.Fade(928f, 374f, delegate
            {
                if (complete)
                {
                    FadeInAndLoadInGame();
                    return;
                }

                activeCollagePage = collagePages[collagePageIndex];
                activeCollagePage.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Same as ChangeTutorialScreen(int), except that the chosen screen is deactivated; it still
    /// becomes currentScreenButton.
    /// </summary>
    public void ChangeTutorialScreenCinematic(int newScreen)
    {
        SetButtonInteractive(currentScreenButton, false);

        Button[] array = GetTutorialArrayButtonType(tutorialType);
        array[newScreen].gameObject.SetActive(false);

        previousScreenButton = currentScreenButton;
        currentScreenButton = array[newScreen];
    }

    private Button[] GetTutorialArrayButtonType(TutorialType tutorial)
    {
        if (tutorial == TutorialType.Movie)
        {
            return movieTutorialScreens;
        }
             
        if (tutorial == TutorialType.Collage)
        {
            return collageTutorialScreens;
        }

        // Callers read Length or index the result directly, so any other enum value would throw
        // there.
        return null;
    }

    private void SkipToHide()
    {
        currentScreenButton.image.Fade(0.75f, 0f, FadeInAndLoadMainScene);
    }

    private void OnDisable()
    {
        // Disabling stops the repeating screen change and this component's coroutines.
        CancelInvoke("ChangeTutorialScreen");
        StopAllCoroutines();
    }

    private void OnApplicationQuit()
    {
        // Quitting at any point also marks the intro finished, even if no scene load was reached.
        FinishTutorialIntro();
    }
}
