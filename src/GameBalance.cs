using UnityEngine;

public class GameBalance : MonoBehaviour
{
    public static Data data;
    public static bool isDebugMode;
    /// <summary>
    /// When set, an explosion hits each collider once (LightningExplosion keeps the ones it hit).
    /// </summary>
    public static bool IsNotUnique;
    const string FILE_NAME = "balance";


    /// <summary>
    /// Flips GOD_MODE between 0 and 1; any other value stays as it is.
    /// </summary>
    public static void ToggleGodMode()
    {
        if (data.GOD_MODE == 0)
        {
            data.GOD_MODE = 1;
        }
        else if (data.GOD_MODE == 1)
        {
            data.GOD_MODE = 0;
        }
    }

    void Awake()
    {
        LoadBalance();
    }

    private static Data LoadRelease()
    {
        string pathRelease = string.Format("GameBalance/{0}", FILE_NAME);
        TextAsset releaseFile = Resources.Load<TextAsset>(pathRelease);
        // Resources.Load gives null when the asset is absent; that case is treated like empty text.
        if (releaseFile == null || string.IsNullOrEmpty(releaseFile.text))
            return null;
        return JsonUtility.FromJson<Data>(releaseFile.text);
    }

    public static void LoadBalance()
    {
        data = new Data();
        // This replaces the empty Data only when LoadRelease returns a value.
        data = LoadRelease() ?? data;
        isDebugMode = data.IS_DEBUG_MODE == 1;
    }
}
