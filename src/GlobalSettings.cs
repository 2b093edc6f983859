/*
 * Holds app-wide settings in one shared instance and saves three consent choices to PlayerPrefs:
 * personalized AdMob ads, analytics and Unity Ads consent. Each setter writes its PlayerPrefs key
 * and the matching in-memory flag together. LoadConsent reads all three keys back into the flags,
 * so it has to run before the getters reflect choices from an earlier session. Start_Admob reads
 * sceneToLoad, noAdShownYet and the consent getters.
 */
using UnityEngine;

public class GlobalSettings
{
    public float settingFloat;
    public int settingInt1 = 0;
    /// <summary>
    /// Scene that Start_Admob.ForceLoadScene loads once an interstitial closes or is skipped.
    /// </summary>
    public string sceneToLoad = "MainScene";
    public bool settingFlag1 = true;
    public bool settingFlag2 = true;
    public int settingInt2 = 0;
    public int settingInt3 = 0;
    public bool settingFlag3 = false;
    public string settingText1 = string.Empty;
    public GameObject settingObject1;
    public GameObject settingObject2;
    public bool settingFlag4 = false;
    public bool settingFlag5 = true;
    public bool settingFlag6 = true;
    public bool settingFlag7 = true;
    /// <summary>
    /// Cleared by Start_Admob the first time an interstitial or rewarded video is shown; nothing
    /// shown here sets it back to true.
    /// </summary>
    public bool noAdShownYet = true;
    public bool settingFlag8 = false;
    public bool settingFlag9 = true;
    public bool settingFlag10 = false;
    public string settingText2 = string.Empty;
    public bool settingFlag11 = true;
    public bool settingFlag12 = true;
    public static GlobalSettings Instance = new GlobalSettings();
    /// <summary>
    /// All three consent flags start true, so consent is assumed until a setter or LoadConsent
    /// changes it.
    /// </summary>
    private bool adMobPersonalized = true;
    private bool analyticsEnabled = true;
    private bool unityAdsConsent = true;
    public bool settingFlag13 = false;

    /// <summary>
    /// The stored value is inverted: 0 means consent given and 1 means withheld, which is what
    /// LoadConsent expects.
    /// </summary>
    public void SetUnityAdsConsent(bool consentGiven)
    {
        if (consentGiven)
        {
            PlayerPrefs.SetInt("visiblToggleUnityAds", 0);
            unityAdsConsent = true;
        }
        else
        {
            PlayerPrefs.SetInt("visiblToggleUnityAds", 1);
            unityAdsConsent = false;
        }
    }

    public void SetAdMobPersonalized(bool personalized)
    {
        if (personalized)
        {
            PlayerPrefs.SetInt("visiblToggleAdMob", 0);
            adMobPersonalized = true;
        }
        else
        {
            PlayerPrefs.SetInt("visiblToggleAdMob", 1);
            adMobPersonalized = false;
        }
    }

    public void SetAnalyticsEnabled(bool enabled)
    {
        if (enabled)
        {
            PlayerPrefs.SetInt("visiblToggleGoogleAnl", 0);
            analyticsEnabled = true;
        }
        else
        {
            PlayerPrefs.SetInt("visiblToggleGoogleAnl", 1);
            analyticsEnabled = false;
        }
    }

    public bool IsAdMobPersonalized()
    {
        return adMobPersonalized;
    }

    public bool IsUnityAdsConsent()
    {
        return unityAdsConsent;
    }

    /// <summary>
    /// A missing key counts as consent and any stored value other than 0 counts as withheld; for
    /// example, a stored 2 gives false, the same as 1.
    /// </summary>
    public void LoadConsent()
    {
        if (!PlayerPrefs.HasKey("visiblToggleAdMob"))
        {
            adMobPersonalized = true;
        }
        else if (PlayerPrefs.GetInt("visiblToggleAdMob") == 0)
        {
            adMobPersonalized = true;
        }
        else
        {
            adMobPersonalized = false;
        }

        if (!PlayerPrefs.HasKey("visiblToggleGoogleAnl"))
        {
            analyticsEnabled = true;
        }
        else if (PlayerPrefs.GetInt("visiblToggleGoogleAnl") == 0)
        {
            analyticsEnabled = true;
        }
        else
        {
            analyticsEnabled = false;
        }

        if (!PlayerPrefs.HasKey("visiblToggleUnityAds"))
        {
            unityAdsConsent = true;
        }
        else if (PlayerPrefs.GetInt("visiblToggleUnityAds") == 0)
        {
            unityAdsConsent = true;
        }
        else
        {
            unityAdsConsent = false;
        }
    }

    public bool IsAnalyticsEnabled()
    {
        return analyticsEnabled;
    }
}
