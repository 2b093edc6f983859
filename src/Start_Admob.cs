/*
 * Shows Google Mobile Ads interstitials and rewarded videos from one instance that survives scene
 * loads. Interstitials gate scene changes: each show path either displays a loaded ad and stores
 * the follow-up in interstitialClosedAction, which HandleInterstitialClosed runs after requesting
 * the next ad, or runs the follow-up at once. Rewarded videos use the shared RewardBasedVideoAd,
 * whose handlers reload it after close, retry after failure and run the reward callback on the
 * reward event.
 */
using System;
using GoogleMobileAds.Api;
using Opencoding.Console;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Start_Admob : MonoBehaviour
{
	public static Start_Admob Instance;
	private int adInterval = 75;
	private string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	private string rewardedAdUnitId = "YOUR_REWARDED_AD_UNIT_ID";
	/// <summary>
	/// Static, so pacing outlives any one instance; it is set whenever an ad is shown and when
	/// InitializeAds enables ads, so the first timed interstitial waits a full interval.
	/// </summary>
	private static float lastAdTime;
	private string currentAdUnitId;
	private RewardBasedVideoAd rewardBasedVideo;
	private AdRequest interstitialRequest;
	private InterstitialAd interstitial;
	/// <summary>
	/// Reset to zero in every Awake, including on a duplicate instance that then destroys itself.
	/// </summary>
	public static int interstitialsShown;
	/// <summary>
	/// Once false, through DisableAdmob or InitializeAds, no interstitial is requested or shown;
	/// rewarded videos do not check it.
	/// </summary>
	private bool adsActive = true;
	/// <summary>
	/// Kept so a new load failure restarts the 60 second wait instead of queuing a second request.
	/// </summary>
	private Coroutine interstitialRetryRoutine;
	private Coroutine rewardedRetryRoutine;
	/// <summary>
	/// Runs only when rewardEarned is also true; both are reset after it runs.
	/// </summary>
	private Action rewardCallback;
	private bool rewardEarned;
	// What follows the interstitial being shown, run when it closes.
	private Action interstitialClosedAction;

	/// <summary>
	/// Shows only if ads are active, an interstitial is loaded, Unity_PurchaiseIAP.Instance.uew is
	/// true and more than adInterval seconds have passed; with lastAdTime 100 and the interval 75,
	/// Time.time must exceed 175. Every other case loads the scene directly.
	/// </summary>
	public void ShowInter_time()
	{
		if (interstitial == null)
		{
			ForceLoadScene();
			return;
		}
		
		Debug.Log(" ************* Admob Active: " + adsActive + "   Interstitial loaded:" + interstitial.IsLoaded() + ",  Show Ad Delayed");
		if (adsActive && interstitial.IsLoaded() && Unity_PurchaiseIAP.Instance.uew)
		{
			if (lastAdTime + adInterval < Time.time)
			{
				interstitialsShown++;
				lastAdTime = Time.time;
				SetAdState(false);
				// Set before Show so the close handler finds the scene load to run.
				interstitialClosedAction = ForceLoadScene;
				interstitial.Show();
				if (GlobalSettings.Instance.noAdShownYet)
				{
					GlobalSettings.Instance.noAdShownYet = false;
				}
			}
			else
			{
				ForceLoadScene();
			}
		}
		else
		{
			ForceLoadScene();
		}
	}

	/// <summary>
	/// Shows a loaded interstitial on the same terms as Show_Inter_default and runs onFinished when
	/// it closes; with no interstitial to show, onFinished runs at once and no scene is loaded.
	/// </summary>
	public void ShowInterstitialVideo(Action onFinished)
	{
		if (interstitial != null && adsActive && interstitial.IsLoaded() && Unity_PurchaiseIAP.Instance.uew)
		{
			interstitialsShown++;
			lastAdTime = Time.time;
			SetAdState(false);
			interstitialClosedAction = onFinished;
			interstitial.Show();
			if (GlobalSettings.Instance.noAdShownYet)
			{
				GlobalSettings.Instance.noAdShownYet = false;
			}
		}
		else if (onFinished != null)
		{
			onFinished();
		}
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
		// A fresh interstitial is requested for next time, then the game goes on where it left off.
		RequestNewInterstitialAd();
		// Taken and cleared before it runs, so a follow-up that shows another interstitial keeps
		// the action it stores.
		var closedAction = interstitialClosedAction;
		interstitialClosedAction = null;
		if (closedAction != null)
		{
			closedAction();
		}
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLeftApplication event received");
	}

	public bool IsRewardedVideoLoaded()
	{
		if (rewardBasedVideo == null)
		{
			return false;
		}

		return rewardBasedVideo.IsLoaded();
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoClosed event received");
		// Reload after a 2 second delay; EventManager.OnRewardedVideoLoadHandle also runs on load
		// and on load failure, so each change in availability reaches it.
		this.RunDelayedRealtime(RequestRewardedVideo, 2f);
		SetAdState(true);
		EventManager.OnRewardedVideoLoadHandle();
	}

	public void RequestInterstitial_And_Load()
	{
		if (adsActive)
		{
			currentAdUnitId = interstitialAdUnitId;
			// The previous interstitial is destroyed before a new object replaces it, and handlers
			// are attached to each new object.
			if (interstitial != null)
			{
				interstitial.Destroy();
			}

			interstitial = new InterstitialAd(currentAdUnitId);
			// A failed load schedules a retry 60 seconds later rather than requesting again at
			// once.
			interstitial.OnAdFailedToLoad += (s, e) => RequestNewInterstitialAd_OnAdFail();
			interstitial.OnAdClosed += HandleInterstitialClosed;
			if (GlobalSettings.Instance.IsAdMobPersonalized())
			{
				interstitialRequest = new AdRequest.Builder().Build();
				Debug.Log("----------- Смотрим трагетную рекламу Inter ------");
			}
			else
			{
				// The npa extra set to 1 asks AdMob for non-personalized ads when GlobalSettings
				// reports that personalization is not allowed.
				interstitialRequest = new AdRequest.Builder().AddExtra("npa", "1").Build();
				Debug.Log("----------- Смотрим - НЕ - трагетную рекламу Inter ------");
			}

			interstitial.LoadAd(interstitialRequest);
		}
	}

	private void InvokeRewardCallback()
	{
		if (rewardCallback != null && rewardEarned)
		{
			Debug.Log("Rewarded Video Invoke Callback");
			rewardCallback.Invoke();
			rewardEarned = false;
			ClearRewardCallback();
		}
	}

	private void RequestRewardedVideo()
	{
		AdRequest adRequest;
		if (GlobalSettings.Instance.IsAdMobPersonalized())
		{
			adRequest = new AdRequest.Builder().Build();
			Debug.Log("----------- Смотрим трагетную рекламу Revarted ------");
		}
		else
		{
			adRequest = new AdRequest.Builder().AddExtra("npa", "1").Build();
			Debug.Log("----------- Смотрим - НЕ - трагетную рекламу Revarted ------");
		}

		rewardBasedVideo.LoadAd(adRequest, rewardedAdUnitId);
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoStarted event received");
	}

	private void Awake()
	{
		// A second copy destroys its GameObject and the first one stays; the survivor is kept
		// across scene loads.
		if (Instance)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}

		interstitialsShown = 0;
	}

	public void ForceLoadScene()
	{
		var loadingScreen = Singleton<ReferencesHolder>.instance.loadingScreen;
		if (loadingScreen != null)
		{
			loadingScreen.ActivateLoadingScreen();
		}

		SceneManager.LoadScene(GlobalSettings.Instance.sceneToLoad);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoOpened event received");
	}

	private void ScheduleRewardedVideoRetry()
	{
		if (rewardedRetryRoutine != null)
		{
			StopCoroutine(rewardedRetryRoutine);
		}

		rewardedRetryRoutine = this.RunDelayedRealtime(RequestRewardedVideo, 60f);
	}

	/// <summary>
	/// Any earlier callback is dropped before Show and the new one is stored after it, so a reward
	/// goes to this caller; with nothing loaded, an error popup opens and onRewarded never runs.
	/// </summary>
	public void ShowRewardVideo(Action onRewarded = null)
	{
		if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
		{
			if (GlobalSettings.Instance.noAdShownYet)
			{
				GlobalSettings.Instance.noAdShownYet = false;
			}

			lastAdTime = Time.time;
			SetAdState(false);
			ClearRewardCallback();
			rewardBasedVideo.Show();
			if (onRewarded != null)
			{
				rewardCallback = onRewarded;
			}
		}
		else
		{
			PopupMenuManager.Instance.OpenErrorPopup("Error",
				"The Ad is not loaded yet, or there is a network problem :)");
		}
	}

	/// <summary>
	/// Same checks as ShowInter_time without the adInterval pacing, so it can show right after
	/// another ad.
	/// </summary>
	public void Show_Inter_default()
	{
		if (interstitial == null)
		{
			ForceLoadScene();
			return;
		}
		
		Debug.Log(" ************* Admob Active: " + adsActive + "   Interstitial loaded:" + interstitial.IsLoaded() + ",  Show Ad Default");
		if (adsActive && interstitial.IsLoaded() && Unity_PurchaiseIAP.Instance.uew)
		{
			interstitialsShown++;
			lastAdTime = Time.time;
			SetAdState(false);
			interstitialClosedAction = ForceLoadScene;
			interstitial.Show();
			if (GlobalSettings.Instance.noAdShownYet)
			{
				GlobalSettings.Instance.noAdShownYet = false;
			}
		}
		else
		{
			ForceLoadScene();
		}
	}

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		Debug.Log("<<<<<<<<<<<<<<<<<<<<<< Rewarded Video Loaded >>>>>>>>>>>>>>>>>>>>>>>>>> ");
		EventManager.OnRewardedVideoLoadHandle();
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		var type = args.Type;
		var num = args.Amount;
		Debug.Log("<<<<<<<<<<<<<<<<<<<<<<  Rewarded Video Successfully Ended  >>>>>>>>>>>>>>>>>>>>>>>>>> " + num + " " +
		          type);
		SetAdState(true);
		// Set before the call so InvokeRewardCallback passes its check; the callback runs on the
		// reward event, not when the video closes.
		rewardEarned = true;
		InvokeRewardCallback();
	}

	private void ClearRewardCallback()
	{
		rewardCallback = null;
	}

	private void SetAdState(bool a)
	{
	}

	public void DisableAdmob()
	{
		adsActive = false;
	}

	private void Start()
	{
		MobileAds.Initialize("YOUR_ADMOB_APP_ID");
		Invoke("˓ˊ˒˶˟ˤʹ", 1.4f);
	}

	public void RequestNewInterstitialAd_OnAdFail()
	{
		if (interstitialRetryRoutine != null)
		{
			StopCoroutine(interstitialRetryRoutine);
		}

		interstitialRetryRoutine = this.RunDelayedRealtime(RequestNewInterstitialAd, 60f);
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("<<<<<<<<<<<<<<<<<<<<<<  Rewarded Video Loaded Fail To Load  >>>>>>>>>>>>>>>>>>>>>>>>>> " + args.Message);
		// Failure drops any pending reward callback and schedules a retry 60 seconds later.
		ClearRewardCallback();
		ScheduleRewardedVideoRetry();
		EventManager.OnRewardedVideoLoadHandle();
	}

	public void RequestNewInterstitialAd()
	{
		Debug.Log("---------> ДАЛ ЗАПРОС НА ИНТРЕР !!<---------");
		SetAdState(true);
		RequestInterstitial_And_Load();
	}

	/// <summary>
	/// Interstitials are requested 2 seconds later only when Unity_PurchaiseIAP.Instance.uew is
	/// true; otherwise ads are turned off. The rewarded video object is obtained and wired in both
	/// cases.
	/// </summary>
	private void InitializeAds()
	{
		if (Unity_PurchaiseIAP.Instance.uew)
		{
			Invoke("RequestInterstitial_And_Load", 2f);
			lastAdTime = Time.time;
			Debug.Log("< -------------------- ADS ARE ACTIVE  ---------------------->");
		}
		else
		{
			adsActive = false;
			Debug.Log("< -------------------- ADS ARE DISABLED ---------------------->");
		}

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		Invoke("˪˕˱ˤˢ˔˗", 3f);
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		// Passes the Unity Ads consent flag to the mediation adapter; it reflects stored choices
		// only if GlobalSettings.LoadConsent ran earlier.
		GoogleMobileAds.Api.Mediation.UnityAds.UnityAds.SetGDPRConsentMetaData(GlobalSettings.Instance.IsUnityAdsConsent());
	}
}
