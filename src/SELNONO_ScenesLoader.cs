using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using View;

/// <summary>
/// Loads scenes through the SceneManager and tells which scene the game is in. The current scene is
/// the active one, so objects of a scene being built already see their own scene in Awake.
/// </summary>
public class SELNONO_ScenesLoader : Singleton<SELNONO_ScenesLoader>
{
    public enum SceneEnum
    {
        None,
        MainScene,
        GameScene
    }

    public SceneEnum currentScene
    {
        get { return GetSceneEnum(SceneManager.GetActiveScene().name); }
    }

    private static SceneEnum GetSceneEnum(string sceneName)
    {
        SceneEnum scene;
        if (Enum.TryParse(sceneName, out scene))
        {
            return scene;
        }
        return SceneEnum.None;
    }

    public bool IsMenuScene()
    {
        return currentScene == SceneEnum.MainScene;
    }

    public bool IsGameScene()
    {
        return currentScene == SceneEnum.GameScene;
    }

    /// <summary>
    /// Starts an async load held at 0.9 until the callback's owner allows activation; with no
    /// callback the scene opens as soon as it is loaded.
    /// </summary>
    public void Load_Scene(string sceneName, bool additive, LoadingScreen.LoadingScreenDelegateToCall callback)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
        if (callback != null)
        {
            operation.allowSceneActivation = false;
            callback(operation);
        }
    }

    /// <summary>
    /// Makes the loaded scene the current one; after an additive load this moves the game into it.
    /// </summary>
    public void SetCurrentScene(string sceneName)
    {
        Scene scene = SceneManager.GetSceneByName(sceneName);
        if (scene.IsValid() && scene.isLoaded)
        {
            SceneManager.SetActiveScene(scene);
        }
    }
}
