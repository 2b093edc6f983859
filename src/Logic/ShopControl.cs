/*
 * Runs the shop screen. Entering it stops the menu catapult, plays the canvas tween effects,
 * refreshes the money and catalogue, and slides the side buttons in with DOTween while the camera
 * zooms in. Exiting zooms out, slides the current button away, and disables the canvas only after
 * the menu animation ends. Button swaps chain an exit tween into an entrance tween through
 * completion callbacks, and entrance tweens record the button they show in currentButton so later
 * exits know what to move. Rewarded-ad handlers open a popup whose callback adds the reward and
 * saves the money.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
    public class ShopControl : MonoBehaviour
    {
        /// <summary>
        /// Its isMoving flag gates EnterShop, mpu and ExitShop, so a call made while the camera is
        /// still moving is ignored.
        /// </summary>
        public ShopCameraControl shopCameraControl;
        public MenuControl menuScenery;
        public GameObject moj;
        public GameObject mok;
        public PlayerShop shopCatalogue;
        public RectTransform moreCoinsButton;
        public RectTransform packButton;
        public RectTransform adsButton;
        public RewardedAd shopRewardedAd;
        /// <summary>
        /// The button currently on screen. Only entrance tweens set it, when they start, and never
        /// to the ads button adsButton.
        /// </summary>
        RectTransform currentButton;
        public Canvas shopScreenCanvas;
        public Button mos;

        public Text catapultLevelText;

        public Text upgradeCostText;
        public Text moneyText;
        public Transform contentRoot;
        /// <summary>
        /// Collected once in Awake; PlayTweenEffects skips entries that have become null since
        /// then.
        /// </summary>
        TweenEffectBase[] tweenEffects;
        /// <summary>
        /// Every animation helper overwrites this with its new tween, so a caller that needs a
        /// tween must read it immediately after the call.
        /// </summary>
        Tweener lastTween;
        Tweener adsButtonTween;

        /// <summary>
        /// Closes the popup first, then adds the amount and persists it; SaveMoney follows AddMoney
        /// so the saved total includes the reward.
        /// </summary>
        void AddReward(float amount)
        {
            PopupMenuManager.Instance.CloseCurrentPopup();
            NewDataController.Instance.AddMoney(amount);
            NewDataController.Instance.SaveMoney();
        }

        void KillAdsButtonTween()
        {
            // Kill(false) stops the tween without jumping to its end value, so the ads button
            // stays wherever it was mid-slide.
            adsButtonTween.Kill(false);
        }

        /// <summary>
        /// When the ad's flag is false, nothing happens: no click sound and no ad.
        /// </summary>
        public void ShowRewardedVideo()
        {
            if (shopRewardedAd.ˢːˌʾˍˌˎ)
            {
                SoundMgr.Instance.ButtonPress();
                shopRewardedAd.WatchAd(OnRewardedVideoWatched);
            }
        }

        public void mpc(Action onComplete = null)
        {
            // Slides currentButton out in scaled time, so it stalls while Time.timeScale is 0.
            ExitAnimationScaledTime(currentButton, 1159f, onComplete);
        }

        void Start()
        {
            // Scaled-time tweens (SetUpdate(false)) only advance while timeScale is above 0.
            Time.timeScale = 1f;
            AdjustScaleForAspect();
        }

        public void mpd()
        {
            // Leaves an already shown more-coins button alone instead of sliding it out and back
            // in.
            if (currentButton == moreCoinsButton)
            {
                return;
            }

            // ShowMoreCoins runs as the exit tween's completion, so the entrance starts only after
            // the old button has left.
            HideCurrentButton(ShowMoreCoins);
        }

        public void EquipHelmet()
        {
            // GetComponentInChildren runs on every pass. This throws if menuScenery.menuCatapult is null, because
            // unlike EnterShop there is no null check here.
            for (int i = 0; i < menuScenery.menuCatapult.GetComponentInChildren<CatapultLogic>().m_charOnCatapult.Length; i++)
            {
                menuScenery.menuCatapult.GetComponentInChildren<CatapultLogic>().m_charOnCatapult[i].EquipHelmet();
            }
        }

        public void mpe()
        {
            if (currentButton == moreCoinsButton)
            {
                return;
            }

            // Same swap as mpd, but the old button exits through mqb toward a different x
            // position.
            mqb(ShowMoreCoins);
        }

        public void EnterShop(bool showPacks = false)
        {
            if (shopCameraControl.isMoving)
            {
                return;
            }

            // Effects and money refresh before the canvas is enabled, so the first visible frame
            // already shows current values.
            PlayTweenEffects();
            RefreshMoney();
            shopCatalogue.PrepareShop();
            menuScenery.mainMenuControl.menuButtons.SetActive(false);
            SetShopCanvasEnabled(true);

            // No catapult may be spawned yet; the null check skips freezing it in that case.
            if (menuScenery.menuCatapult != null)
            {
                menuScenery.ToggleCatapultLogic(false);
                menuScenery.menuCatapult.GetComponentInChildren<CatapultLogic>().FreeCatapult();
            }

            shopCatalogue.EnterShop(showPacks);

            // Only the non-packs branch reaches ShowMoreCoinsButton, so its !showPacks argument is
            // always true here.
            if (!showPacks)
            {
                ShowMoreCoinsButton(!showPacks, 0.3f);
            }
            else
            {
                ShowPacks();
            }

            // The ads button enters in either case, after its own random delay.
            ShowAdsButton();
            shopCameraControl.ZoomIn();
        }

        void ResetButtonPositions()
        {
            // The pack button copies this position, so both swap buttons start from the same spot.
            moreCoinsButton.anchoredPosition = new Vector2(-845f, -307f);
            packButton.anchoredPosition = moreCoinsButton.anchoredPosition;
            ResetAdsButtonPosition();
        }

        public void ShowPacksButton()
        {
            ExitAnimation(moreCoinsButton, -845f, ShowPacks);
        }

        void OnApplicationFocus(bool hasFocus)
        {
            // The screen stays awake while the app has focus and returns to the system timeout
            // when focus is lost.
            if (!hasFocus)
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
        }

        void SetShopCanvasEnabled(bool enabled)
        {
            shopScreenCanvas.enabled = enabled;
            // Disabling the raycaster as well stops a hidden canvas from still catching clicks.
            GraphicRaycaster raycaster = shopScreenCanvas.GetComponent<GraphicRaycaster>();
            raycaster.enabled = enabled;
        }

        public void ShowAdsButton()
        {
            ResetAdsButtonPosition();
            float delay = GetRandomDelay();
            EntranceAnimation(adsButton, -1180f, true, delay);
            // Must directly follow EntranceAnimation, because the next animation call replaces
            // lastTween.
            adsButtonTween = lastTween;
        }

        void AdjustScaleForAspect()
        {
            float width = Camera.main.pixelWidth;
            float height = Camera.main.pixelHeight;
            // At 1920x1080 the ratio is about 1.78, below 1.8, so the content shrinks to 0.925; at
            // 2340x1080 (about 2.17) it keeps its scale.
            if (width / height < 1.8f)
            {
                SetContentScale(0.925f);
            }
        }

        /// <summary>
        /// Reports only the canvas flag, so after mpu, which disables the canvas, this returns
        /// false.
        /// </summary>
        public bool IsInShop()
        {
            return shopScreenCanvas.enabled;
        }

        public void ExitAnimationScaledTime(RectTransform target, float position, Action onComplete = null)
        {
            // The third argument of DOAnchorPosX, snapping, is true, so positions round to whole
            // values; SetUpdate(false) ties the tween to scaled time.
            lastTween = target.DOAnchorPosX(position, 1278f, true).SetUpdate(false)
                .SetEase(Ease.InSine).OnComplete(delegate
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
        }

        public void SetUpgradeCost()
        {
            // With level 3 and an upgrade length of 5 this reads "LEVEL 3/5".
            catapultLevelText.text = "LEVEL " + NewDataController.Instance.GetCurrentCatapultLevel() + "/" +
                       InitController.InitData.GetCatapultUpgradeLength(NewDataController.Instance.GetCurrentCatapultType());
            // A cost of -1 shows "Maximum" instead of a number.
            if (InitController.Instance.GetCurrentCost() != -1f)
            {
                upgradeCostText.text = InitController.Instance.GetCurrentCost().ToString();
            }
            else
            {
                upgradeCostText.text = "Maximum";
            }
        }

        public void RefreshMoney()
        {
            moneyText.text = NewDataController.Instance.GetMoney().ToString();
        }

        public void ShowAlternateRewardedVideo()
        {
            if (shopRewardedAd.ˢːˌʾˍˌˎ)
            {
                SoundMgr.Instance.ButtonPress();
                shopRewardedAd.WatchAd(OnAlternateVideoWatched);
            }
        }

        void Awake()
        {
            // Without includeInactive, GetComponentsInChildren returns only effects on active
            // objects at Awake time.
            tweenEffects = shopScreenCanvas.GetComponentsInChildren<TweenEffectBase>();
            ResetButtonPositions();
        }

        public void mpo()
        {
            ResetAdsButtonPosition();
            float delay = GetRandomDelay();
            // Same as ShowAdsButton but slides the ads button toward x 1099 instead of -1180.
            EntranceAnimation(adsButton, 1099f, false, delay);
            adsButtonTween = lastTween;
        }

        public void ShowShopRewardedVideo()
        {
            if (shopRewardedAd.ˢːˌʾˍˌˎ)
            {
                SoundMgr.Instance.ButtonPress();
                shopRewardedAd.WatchAd(OnShopVideoWatched);
            }
        }

        void ResetAdsButtonPosition()
        {
            adsButton.anchoredPosition = new Vector2(-800f, -515f);
        }

        void OnShopVideoWatched()
        {
            // The amount is read now and captured by the delegate, which runs only when the
            // popup's callback fires.
            float reward = shopRewardedAd.GetShopVideoAdReward();
            PopupMenuManager.Instance.OpenRewardPopup("Key:", "Wall", delegate
            {
                AddReward(reward);
            }, 1396f, shopScreenCanvas.transform, true);
        }

        void OnAlternateVideoWatched()
        {
            float reward = shopRewardedAd.GetShopVideoAdReward();
            PopupMenuManager.Instance.OpenRewardPopup("WaterTrigger", "CatapultParticle", delegate
            {
                AddReward(reward);
            }, 798f, shopScreenCanvas.transform, false);
        }

        /// <summary>
        /// Follows EnterShop's steps but disables the shop canvas, turns catapult logic back on and
        /// resumes the catapult, and uses a much longer more-coins delay.
        /// </summary>
        public void mpu(bool showPacks = false)
        {
            if (shopCameraControl.isMoving)
            {
                return;
            }

            PlayTweenEffects();
            RefreshMoney();
            shopCatalogue.PrepareShop();
            menuScenery.mainMenuControl.menuButtons.SetActive(false);
            SetShopCanvasEnabled(false);

            if (menuScenery.menuCatapult != null)
            {
                menuScenery.ToggleCatapultLogic(true);
                menuScenery.menuCatapult.GetComponentInChildren<CatapultLogic>().ResumeCatapult();
            }

            shopCatalogue.EnterShop(showPacks);

            if (!showPacks)
            {
                ShowMoreCoinsButton(!showPacks, 1843f);
            }
            else
            {
                ShowPacks();
            }

            ShowAdsButton();
            shopCameraControl.ZoomIn();
        }

        float GetRandomDelay()
        {
            // The float overload of Random.Range includes both ends, so delays fall between 0.3
            // and 0.6 seconds.
            return UnityEngine.Random.Range(0.3f, 0.6f);
        }

        void ShowMoreCoins()
        {
            ShowMoreCoinsButton(true, 0f);
        }

        void SetContentScale(float scale)
        {
            Vector3 localScale = Vector3.one * scale;
            contentRoot.localScale = localScale;
        }

        void OnExitShopAnimated()
        {
            // Runs as the menu animation's completion from ExitShop, so the shop canvas stays
            // visible until the menu items finish animating.
            SetShopCanvasEnabled(false);
            menuScenery.mainMenuControl.SetMenuFromExitShopScreen();
        }

        public void ShowMoreCoinsButton(bool show, float delay = 0.3f)
        {
            EntranceAnimation(moreCoinsButton, -1180f, show, delay);
        }

        public void EntranceAnimation(RectTransform target, float position, bool show, float delay = 0.3f)
        {
            // Returns early when show is false, so no tween starts and lastTween keeps the
            // previous tween.
            if (!show)
            {
                return;
            }

            // SetUpdate(true) uses unscaled time, so the slide runs even while timeScale is 0.
            // OnStart fires after the delay, so currentButton still names the old button during
            // the delay.
            lastTween = target.DOAnchorPosX(position, 0.3f, false).SetUpdate(true).SetDelay(delay).SetEase(Ease.OutCirc).OnStart(delegate
            {
                if (target != adsButton)
                {
                    currentButton = target;
                }
            });
        }

        public void mqb(Action onComplete = null)
        {
            ExitAnimation(currentButton, 1382f, onComplete);
        }

        public void HideCurrentShowMoreCoins()
        {
            if (currentButton == moreCoinsButton)
            {
                return;
            }

            HideCurrentButton(ShowMoreCoins);
        }

        public void ExitAnimation(RectTransform target, float position, Action onComplete = null)
        {
            // Unlike the entrance, no delay is applied; the button starts leaving at once.
            lastTween = target.DOAnchorPosX(position, 0.3f, false).SetUpdate(true).SetEase(Ease.InQuad)
                .OnComplete(delegate
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
        }

        void OnRewardedVideoWatched()
        {
            float reward = shopRewardedAd.GetShopVideoAdReward();
            PopupMenuManager.Instance.OpenRewardPopup("Reward",
                "You have successfully get your bonus!", delegate
                {
                    AddReward(reward);
                }, 1.5f, shopScreenCanvas.transform, false);
        }

        public void ExitShop()
        {
            if (shopCameraControl.isMoving)
            {
                return;
            }

            // Order: zoom out, slide the current button away, stop the ads slide, then animate the
            // menu items, whose completion disables the shop canvas.
            SoundMgr.Instance.ButtonPress();
            shopCameraControl.ZoomOut();
            HideCurrentButton();
            KillAdsButtonTween();
            menuScenery.mainMenuControl.menuAnimation.AnimateMenuItems(null, OnExitShopAnimated);
        }

        public void HideCurrentButton(Action onComplete = null)
        {
            // Moves currentButton back to the x where ResetButtonPositions places the buttons.
            ExitAnimation(currentButton, -845f, onComplete);
        }

        void ShowPacks()
        {
            // Zero delay, so the pack button starts sliding in immediately.
            EntranceAnimation(packButton, -1180f, true, 0f);
        }

        public void EntranceAnimationScaledTime(RectTransform target, float position, bool show, float delay = 0.3f)
        {
            if (!show)
            {
                return;
            }

            // Scaled-time counterpart of EntranceAnimation with snapping on; the same rule keeps
            // adsButton out of currentButton.
            lastTween = target.DOAnchorPosX(position, 1261f, true).SetUpdate(false).SetDelay(delay).SetEase(Ease.InOutQuint).OnStart(delegate
            {
                if (target != adsButton)
                {
                    currentButton = target;
                }
            });
        }

        void PlayTweenEffects()
        {
            for (int i = 0; i < tweenEffects.Length; i++)
            {
                if (tweenEffects[i] != null)
                {
                    tweenEffects[i].Play();
                }
            }
        }

        public void mqj(Action onComplete = null)
        {
            ExitAnimationScaledTime(currentButton, 1016f, onComplete);
        }

        public void SpawnCatapult()
        {
            if (menuScenery.menuCatapult != null)
            {
                // Destroy takes effect at the end of the frame, so the field is cleared right away
                // and later null checks in this frame see no catapult.
                Destroy(menuScenery.menuCatapult);
                menuScenery.menuCatapult = null;
            }
            menuScenery.SpawnMenuCatapult();
            // The fresh catapult starts with its logic turned off.
            menuScenery.ToggleCatapultLogic(false);
        }
    }
}
