/*
 * Shows or hides its game object to match whether a rewarded video is loaded, checking again on
 * each enable and on each load event until the enable count reaches MaxNumberOfVideoAds.
 */
using UnityEngine;

public class RewardedVideoChecker : MonoBehaviour
{
    public int MaxNumberOfVideoAds;
    private int _currentNumberOfVideoAds;
    void OnEnable()
    {
        _currentNumberOfVideoAds++;
        OnAdsLoaded_Event();
    }

    void OnDestroy()
    {
        EventManager.OnRewardedVideoLoaded -= OnAdsLoaded_Event;
    }

    /// <summary>
    /// Zero means no limit; with a limit of 2, the first enable (count 1) still checks, while the
    /// second (count 2) and any later ones leave the object as it is.
    /// </summary>
    bool CheckEventExecutionWhenEnabled()
    {
        if (MaxNumberOfVideoAds == 0)
        {
            return true;
        }

        if (_currentNumberOfVideoAds >= MaxNumberOfVideoAds)
        {
            return false;
        }

        return true;
    }

    void Awake()
    {
        _currentNumberOfVideoAds = 0;
        EventManager.OnRewardedVideoLoaded += OnAdsLoaded_Event;
    }

    void OnAdsLoaded_Event()
    {
        if (gameObject != null)
        {
            if (!CheckEventExecutionWhenEnabled())
            {
                return;
            }

            var isLoaded = Start_Admob.Instance.IsRewardedVideoLoaded();
            gameObject.SetActive(isLoaded);
        }
    }
}
