/*
 * Keeps a single persistent instance holding the daily rewarded-ad view limit and the minutes
 * between views; later copies destroy themselves.
 */
using UnityEngine;

public class RewardedAdManager : MonoBehaviour
{
    public static RewardedAdManager Instance;
    public int rewardedAdDailyLimit = 3;

    public int rewardedAdIntervalInMinutes = 60;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            return;
        }

        Destroy(gameObject);
    }
}
