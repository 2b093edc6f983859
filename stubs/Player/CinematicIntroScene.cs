// Stand-in for the engine's scene file CinematicIntroScene: the intro cinematic of a first run.
// Its movie screens start hidden under one parent; each shows with a fade whose end calls the cinematic's
// OnScreenHasShownCallback (the screen's "shown" event), so the intro ends after the last screen and loads the menu.
using UnityEngine;
using UnityEngine.UI;
using View;

public static partial class Scenes
{
    static void BuildCinematicIntroScene()
    {
        var canvas = Ui("Canvas");
        canvas.gameObject.AddComponent<Canvas>();
        var cinematic = Add<TutorialCinematic>("TutorialCinematic", canvas);
        cinematic.tutorialType = TutorialCinematic.TutorialType.Movie;
        cinematic.tutorialScreen = Ui("TutorialScreen", canvas).gameObject.AddComponent<Image>();
        cinematic.skipTutorialButton = Ui("SkipButton", canvas).gameObject.AddComponent<Button>();
        cinematic.skipTutorialButton.gameObject.SetActive(false);
        cinematic.skipTutorialButton.onClick.AddListener(cinematic.SkipTutorial_OnClick);

        var screens = Ui("MovieScreens", canvas);
        cinematic.movieTutorialScreens = new Button[3];
        for (int i = 0; i < cinematic.movieTutorialScreens.Length; i++)
        {
            var screen = Ui("Screen" + (i + 1), screens).gameObject;
            screen.AddComponent<Image>();
            cinematic.movieTutorialScreens[i] = screen.AddComponent<Button>();
            var fade = screen.AddComponent<FadeTweenEffect>();
            fade.duration = 1f;
            fade.playOnEnable = true;
            fade.onComplete.AddListener(cinematic.OnScreenHasShownCallback);
            screen.SetActive(false);
        }

        var loading = Ui("LoadingScreen", canvas).gameObject;
        cinematic.loadingScreen = loading.AddComponent<LoadingScreen>();
        cinematic.loadingScreen.raycaster = loading.AddComponent<GraphicRaycaster>();
        cinematic.loadingScreen.fadeImage = Ui("Fade", loading.transform).gameObject.AddComponent<Image>();
        loading.SetActive(false);
    }
}
