/*
 * A limited-time purchase pack entry that uses PlayerPrefs to track when the pack was first seen,
 * whether it was bought, and how much countdown is left. Awake wires the buy button and sets the
 * countdown length from BuyPackManager.PackTimeLeft. It marks the pack expired when the panel is
 * not restarting its cycle and the time is up, and hides the toggle of bought packs. For packs
 * other than the bronze starter pack, Awake then starts the countdown. The countdown is an endless
 * coroutine run through BuyPackManager that refreshes the text every real-time second until it is
 * stopped. Buying goes through BuyPackManager.BuyElectronPack. The success callbacks refresh the
 * coin panels, play the purchase sound and close or rearrange the packs panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using Logic;
using UnityEngine;
using UnityEngine.UI;

public class PackItem : MonoBehaviour
{
    /// <summary>
    /// Awake appends the pack type name, giving the PlayerPrefs key for this pack's start ticks and
    /// the prefix of its other keys.
    /// </summary>
    private string _packId = "PACK_TIMER_";
    /// <summary>
    /// Countdown length in seconds. Awake overwrites this default with BuyPackManager.PackTimeLeft.
    /// </summary>
    public long timeToWait = 60L;
    public BuyPackManager.PackType packType;
    public BuyPackTemplate BuyPackSettings;
    /// <summary>
    /// timeToWait times 1000, set once in Awake. For example, 3600 s gives 3,600,000 ms.
    /// </summary>
    private long millisecondsLeft;
    /// <summary>
    /// A non-null value means a countdown is running, which stops StartCountdownPack from starting
    /// a second one.
    /// </summary>
    private IEnumerator routine;
    /// <summary>
    /// Start time in DateTime ticks of 100 ns each. LoadExpirePackTime sets it to 0 when nothing is
    /// stored.
    /// </summary>
    private long time;
    private Action _purchaseCallback;

    public int PackNumberID;
    // Cycle group of the pack in BuyPacksPanelUI (1 to 3; 0 for packs outside the cycle).
    public int groupID;
    public int maxAmountToBuy;
    public bool isExpired;
    public Canvas Tab;
    public Toggle panelToggle;
    public Button ActiveButton;
    public Text Countdown;
    public GameObject GoldImage;
    public bool isBronzeStarterPack;
    public bool isExpertPack;


    private BuyPacksPanelUI m_PackPanel;
    public bool IsLimitedTimePackBought;
    public bool DoNotReactivate;
    /// <summary>
    /// Coin panels of the main menu and the game menu. They are fetched only in the game scene and
    /// stay null otherwise.
    /// </summary>
    private UpdateMoneyUI _updateMoneyUi;
    private UpdateMoneyUI _updateMoneyUi1;

    private void Awake()
    {
        m_PackPanel = GetComponentInParent<BuyPacksPanelUI>();
        timeToWait = BuyPackManager.instance.PackTimeLeft;
        // Every PlayerPrefs key below comes from _packId, so the type suffix must be added before
        // any of them is read.
        _packId = _packId + packType.ToString();

        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            _updateMoneyUi = GameMenuControl.Instance.CoinsPanel_MainMenu.GetComponent<UpdateMoneyUI>();
            _updateMoneyUi1 = GameMenuControl.Instance.CoinsPanel_GameMenu.GetComponent<UpdateMoneyUI>();
        }

        InitializeBuyButton();
        InitializeExpirationTimeMilliseconds();
        if (!m_PackPanel.RestartCycle())
            SetExpiredOffer();
        CheckIsPackBought();
        InitializeNonLimitedGoldImage();
        if (!isBronzeStarterPack)
        {
            time = LoadExpirePackTime();
            InitPack();
        }
    }


    public void InitPack()
    {
        time = LoadExpirePackTime();
        // The first display stores the current time as the start. Later sessions reuse the stored
        // value, so the countdown keeps running while the game is closed.
        if (!IsPackSeen())
        {
            StoreExpirePackTime();
        }

        SetIsSeen();
        // && binds tighter than ||, so this returns for a pack that is both expired and bought, or
        // for any bronze starter pack.
        if (isExpired && IsLimitedTimePackBought || isBronzeStarterPack) return;
        StartCountdownPack();
    }


    private long CheckTimeLeftInSeconds()
    {
        // Ticks divided by 10000 give milliseconds. Example: with 3,600,000 ms allowed and 10
        // minutes elapsed (6,000,000,000 ticks, so 600,000 ms), the result is 3000 s. If time is
        // 0, elapsed covers all of Now's ticks, and the result is far below zero.
        long timeElapsed = DateTime.Now.Ticks - time;
        long TimeInMilliseconds = timeElapsed / 10000;
        return (millisecondsLeft - TimeInMilliseconds) / 1000;
    }

    public void setPanelToggleSelection(bool toggle)
    {
        panelToggle.gameObject.SetActive(toggle);
    }

    public void InitCyclePack()
    {
        if (!IsPackSeen())
        {
            StoreExpirePackTime();
        }

        SetIsSeen();
        // The cycle path shows the toggle and counts down only for the bronze starter pack, the
        // opposite of InitPack.
        if (!isBronzeStarterPack) return;
        setPanelToggleSelection(true);
        StartCountdownPack();
    }

    public void InitPackV2()
    {
        // The V2 loader returns 1 instead of 0 when no start time is stored.
        time = LoadExpirePackTimeV2();
        if (!IsPackSeen())
        {
            StoreExpirePackTimeV2();
        }

        SetIsSeen();
        if (isExpired && IsLimitedTimePackBought || isBronzeStarterPack) return;
        StartCountdownPack();
    }


    /// <summary>
    /// If player clicked buy pack button then response code will be called
    /// </summary>
    /// 
    public void CallOnClickElectronsPack()
    {
        ChangeUiMoneySettingsV2();
        SoundMgr.Instance.PurchaseSound();
        ClosePackPanel();
    }

    public void SetExpiredOffer()
    {
        // Only a pack that was seen, is not yet expired and is not flagged DoNotReactivate is
        // checked. An expired pack also loses its toggle.
        if (isExpired) return;
        if (!IsPackSeen()) return;
        if (DoNotReactivate) return;
        if (HasTimeExpired())
        {
            isExpired = true;
            TogglePanelToggle(false);
        }
    }

    public void InitializeGoldImage()
    {
        var PlayerPref = _packId + "Sign out";
        var val = PlayerPrefs.HasKey(PlayerPref);
        // Writes 0 only when the key is absent, so an existing value is kept.
        if (!val)
            PlayerPrefs.SetInt(PlayerPref, 0);
    }

    public void TogglePanelToggle(bool toggle)
    {
        panelToggle.gameObject.SetActive(toggle);
    }

    public void DeleteTimerPrefs()
    {
        var prefname = _packId + "MultiCommand2 executed with params ";
        // Removes this pack's start time key and its bought records in BuyPackManager. The seen
        // flag stays.
        PlayerPrefs.DeleteKey(prefname);
        PlayerPrefs.DeleteKey(_packId);
        BuyPackManager.instance.DeleteBoughtPacks(packType);
        BuyPackManager.instance.DeleteAnyPackBought();
    }
    private void UpdateUI()
    {
        long secondsLeft = CheckTimeLeftInSeconds();
        if (Countdown != null) Countdown.text = GameExtensions.FormatMinutesSeconds((int) secondsLeft);
        // Stops once one second or less is left. StopRoutinePack then replaces the text with
        // zeros.
        if (secondsLeft <= 1) StopRoutinePack();
    }

    private void StartCountdownPack()
    {
        if (DoNotReactivate) return;

        if (routine != null) return;
        if (isExpired) return;

        routine = CountDownPack();
        // The enumerator is handed to BuyPackManager to run, and StopRoutinePack stops it through
        // the same manager using this stored reference.
        BuyPackManager.instance.StartTimer(routine);
    }

    public void CheckIsPackBought()
    {
        if (isBronzeStarterPack) return;
        bool boughtPack = IsPackBought();
        // Bought packs hide their toggle, and unbought ones show it.
        IsLimitedTimePackBought = boughtPack;
        TogglePanelToggle(!boughtPack);
    }

    private void StopRoutinePackSignOut()
    {
        if (BuyPackManager.instance == null) return;
        if (DoNotReactivate) return;
        if (routine == null) return;
        BuyPackManager.instance.StopRoutine(routine);
        routine = null;
        FinalSignOutTimer();
    }

    private void InitializeBuyButton()
    {
        // Clearing first keeps a repeated call from adding the buy handler twice.
        ActiveButton.onClick.RemoveAllListeners();
        ActiveButton.onClick.AddListener(ActiveButtonMessge);
    }

    private void InitializeExpirationTimeMilliseconds()
    {
        millisecondsLeft = timeToWait * 1000L;
    }

    private void InitializeNonLimitedGoldImage()
    {
        // With a license the gold image is left as is. Without one it is hidden.
        if (Unity_PurchaiseIAP.Instance.HasLicense) return;
        if (GoldImage != null) GoldImage.SetActive(false);
    }

    private IEnumerator CountDownPack()
    {
        while (true)
        {
            UpdateUI();
            // The realtime wait keeps ticking while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
        }
    }

    private void StoreExpirePackTime()
    {
        time = DateTime.Now.Ticks;
        // Stored as a string because PlayerPrefs has no long setter.
        PlayerPrefs.SetString(_packId, time.ToString());
    }
    
    private void InitializeGoldImageState()
    {
        if (Unity_PurchaiseIAP.Instance.HasProductLicense()) return;
        if (GoldImage != null) GoldImage.SetActive(true);
    }


    public bool IsPackBought()
    {
        if (isBronzeStarterPack) return false;
        return BuyPackManager.instance.HasBoughtPack(packType);
    }

    /// <summary>
    /// Closes pack panel
    /// </summary>
    /// 
    private void ClosePackPanel()
    {
        // Returns early for the bronze starter pack, so the argument on the last call is false
        // whenever it runs.
        if (isBronzeStarterPack) return;
        TogglePanelToggle(false);
        m_PackPanel.DisableStarterPackIfExpertIsBought(false);
        m_PackPanel.SetFirstPanelActive();
        m_PackPanel.ClosePacksPanelIfOnlyNoPacksLeft(isBronzeStarterPack);
    }

    public void SetExpiredOfferV2()
    {
        if (isExpired) return;
        if (!IsPackSeen()) return;
        if (DoNotReactivate) return;
        if (CheckPackOffer())
        {
            isExpired = true;
            setPanelToggleSelection(true);
        }
    }

    private void ResetCountDownText()
    {
        if (Countdown != null)
            Countdown.text = "00:00:00";
    }

    public void DeletePrefs() {
        string PlayerPref = _packId + "_Is_Seen";
        PlayerPrefs.DeleteKey(PlayerPref);
        PlayerPrefs.DeleteKey(_packId);
        BuyPackManager.instance.DeleteBoughtPacks(packType);
        BuyPackManager.instance.DeleteAnyPackBought();
    }

    private long LoadExpirePackTime()
    {
        var key = PlayerPrefs.HasKey(_packId);
        if (!key) return 0;
        // long.Parse throws FormatException if the stored string is not a whole number.
        long expirationTime = long.Parse(PlayerPrefs.GetString(_packId));
        return expirationTime;
    }

    private void UpdateUIMoney()
    {
        long secondsLeft = CheckTimeLeftInSeconds();
        if (Countdown != null) Countdown.text = GameExtensions.FormatMinutesSeconds((int) secondsLeft);
        if (secondsLeft <= 0) StopRoutinePack();
    }

    private long LoadExpirePackTimeV2()
    {
        var key = PlayerPrefs.HasKey(_packId);
        if (!key) return 1;
        long expirationTime = long.Parse(PlayerPrefs.GetString(_packId));
        return expirationTime;
    }

    private void StopRoutinePack()
    {
        if (BuyPackManager.instance == null) return;
        if (DoNotReactivate) return;
        if (routine == null) return;
        BuyPackManager.instance.StopRoutine(routine);
        routine = null;
        ResetCountDownText();
    }

    private void ActiveButtonMessge()
    {
        SoundMgr.Instance.ButtonPress();
        BuyPackManager.instance.BuyElectronPack(this, packType, BuyPackSettings);
    }

    private void UpdateUIMoney1()
    {
        long secondsLeft = CheckTimeLeftInSeconds();
        if (Countdown != null) Countdown.text = GameExtensions.FormatMinutesSeconds((int) secondsLeft);
        if (secondsLeft <= 0) StopRoutinePack();
    }

    private void StoreExpirePackTimeV2()
    {
        time = DateTime.Now.Ticks;
        PlayerPrefs.SetString(_packId, time.ToString());
    }

    public bool IsPackSeen() {
        string PlayerPref = _packId + "_Is_Seen";
        var val = PlayerPrefs.GetInt(PlayerPref);
         var key = PlayerPrefs.HasKey(PlayerPref);
        // Returns true only when the key exists and holds 1. A missing key or any other value
        // counts as not seen.
        if (!key) return false;
        if (val == 1)
            return true;

        if (val == 0)
            return false;
        return false;
    }

    private void FinalSignOutTimer()
    {
        if (Countdown != null) Countdown.text = "MultiCommand1 executed with params ";
    }

    public void SetIsSeen() {
        string PlayerPref = _packId + "_Is_Seen";
        var val = PlayerPrefs.HasKey(PlayerPref);
        // Writes the flag only when the key is absent, so any stored value is never overwritten.
        if (!val)
            PlayerPrefs.SetInt(PlayerPref, 1);
    }

    public bool CheckPackOffer()
    {
        // Reloads time with the V2 loader, which gives 1 when no start time is stored.
        time = LoadExpirePackTimeV2();
        var t = CheckTimeLeftInSeconds();
        if (t > 755f) return false;

        return false;
    }

    private IEnumerator CountDownPackV2()
    {
        while (true)
        {
            UpdateUIMoney1();
            yield return new WaitForSecondsRealtime(1);
        }
    }

    public void OnCustomSuccessCallbackV2()
    {
        ChangeUiMoneySettingsV2();
        SoundMgr.Instance.PurchaseSound();
        ClosePackPanel();
    }

    public void OnSuccessCallback()
    {
        ChangeUiMoneySettings();
        SoundMgr.Instance.PurchaseSound();
        ClosePackPanel();
    }

    private void ChangeUiMoneySettings()
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            _updateMoneyUi.UpdateMoney();
            // Turns the game-menu panel on just for its refresh, then off again.
            _updateMoneyUi1.enabled = true;
            _updateMoneyUi1.UpdateMoney();
            _updateMoneyUi1.enabled = false;
        }
    }

    private void ChangeUiMoneySettingsV2()
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            _updateMoneyUi.UpdateMoney();
            // Turns the game-menu panel off for its refresh, then leaves it enabled.
            _updateMoneyUi1.enabled = false;
            _updateMoneyUi1.UpdateMoney();
            _updateMoneyUi1.enabled = true;
        }
    }

    private void ChangeMoneySettingsUi()
    {
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            _updateMoneyUi.UpdateMoney();
            _updateMoneyUi1.enabled = false;
            _updateMoneyUi1.UpdateMoney();
            _updateMoneyUi1.enabled = false;
        }
    }

    private void CustomMoneyUi()
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            _updateMoneyUi.UpdateMoney();
            _updateMoneyUi1.enabled = false;
            _updateMoneyUi1.UpdateMoney();
            _updateMoneyUi1.enabled = true;
        }
    }

    public void OnCustomSuccessCallbackC()
    {
        ChangeMoneySettingsUi();
        SoundMgr.Instance.PurchaseSound();
        ClosePackPanel();
    }

    /// <summary>
    /// Retrieves pack expiration time and validate if pack has expired or not
    /// </summary>
    /// <returns>returns false if pack hasn't expired
    /// else returns true
    /// </returns>
    public bool HasTimeExpired()
    {
        // Any result of zero or below counts as expired. A pack with no stored start loads 0,
        // gives a large negative result and so reports expired.
        time = LoadExpirePackTime();
        float t = CheckTimeLeftInSeconds();
        if (t > 0) return false;

        return true;
    }




}
