/*
 * Drives the lock overlay over one shop slot and keeps the slot's unlock flag in PlayerPrefs,
 * under a key built from its PrefabName and ItemName. An Init method must run first. It stores the
 * ShopSlot in container and sets playerPrefString, which every check, purchase handler and pref
 * writer then uses. The Init method asks a check method whether the slot is already unlocked,
 * either from a stored 1 or because the level reached UnlockLevel while the slot is shown. If not,
 * it fills the overlay from the slot and wires UnlockNowButton to a purchase handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Logic;

public class LockedShopSlot : MonoBehaviour
{
  /// <summary>
  /// Overlay covering the slot; it is hidden whenever a check finds the slot unlocked.
  /// </summary>
  public GameObject LockScreen;

  public Button UnlockNowButton;
  public Text rewardTitleText;
  public Text NowPriceText;
  public Text UnlockOnLevelText;
  public Image rewardImage;
  /// <summary>
  /// PlayerPrefs key for this slot's flag, set by the Init methods. The differing key shapes keep
  /// the bounce, unlock-now and projectile flags of the same slot apart.
  /// </summary>
  private string playerPrefString;

  /// <summary>
  /// Slot that supplies the level, price, sprite and texts. Its mIsShown flag is read by the checks
  /// and rewritten by most methods here.
  /// </summary>
  private Logic.ShopSlot container;

  /// <summary>
  /// A missing key reads as 0, because PlayerPrefs.GetInt defaults to 0. Reaching UnlockLevel while
  /// shown hides the overlay and stores 0. A stored 0 hides the overlay, clears mIsShown and
  /// returns false. Any other stored value returns true without touching the overlay.
  /// </summary>
  private bool CheckLockState()
  {
    bool num = UnityEngine.PlayerPrefs.HasKey(this.playerPrefString);
    int i = UnityEngine.PlayerPrefs.GetInt(this.playerPrefString);
    int currentLevelPrefs = LevelManager.Instance.GetCurrentLevelPrefs();
    if (currentLevelPrefs >= this.container.UnlockLevel && this.container.mIsShown)
    {
      this.LockScreen.SetActive(false);
      this.container.mIsShown = true;
      this.SetUnlockPref(0);
      return false;
    }
    if (i == 0)
    {
      bool activeSelf = this.LockScreen.activeSelf;
      if (activeSelf)
      {
        this.LockScreen.SetActive(false);
      }
      this.container.mIsShown = false;
      return false;
    }
    if (!num || i == 0)
    {
      if (this.container.mIsShown && currentLevelPrefs < this.container.UnlockLevel)
      {
        this.LockScreen.SetActive(true);
        return true;
      }
    }
    return true;
  }
  /// <summary>
  /// Returns true when the slot counts as unlocked. Example with UnlockLevel 5, mIsShown true and
  /// no key: at level 3 the overlay is shown and false is returned. At level 5 the overlay is
  /// hidden, 1 is stored and true is returned. Later calls then take the stored-1 branch.
  /// </summary>
  private bool RefreshLockState()
  {
    bool num = UnityEngine.PlayerPrefs.HasKey(this.playerPrefString);
    int i = UnityEngine.PlayerPrefs.GetInt(this.playerPrefString);
    int currentLevelPrefs = LevelManager.Instance.GetCurrentLevelPrefs();
    if (currentLevelPrefs >= this.container.UnlockLevel && this.container.mIsShown)
    {
      this.LockScreen.SetActive(false);
      this.container.mIsShown = false;
      this.StoreUnlockState(1);
      return true;
    }
    if (i == 1)
    {
      bool activeSelf = this.LockScreen.activeSelf;
      if (activeSelf)
      {
        this.LockScreen.SetActive(false);
      }
      this.container.mIsShown = false;
      return true;
    }
    if (!num || i == 0)
    {
      if (this.container.mIsShown && currentLevelPrefs < this.container.UnlockLevel)
      {
        this.LockScreen.SetActive(true);
        return false;
      }
    }
    return false;
  }

  /// <summary>
  /// This writer and the six below it each store prefValue under playerPrefString. A stored 1 is
  /// what RefreshLockState and CheckUnlocked treat as unlocked.
  /// </summary>
  private void SetUnlockPref(int prefValue)
  {
    UnityEngine.PlayerPrefs.SetInt(this.playerPrefString, prefValue);
  }

  private void WritePrefValue(int prefValue)
  {
    UnityEngine.PlayerPrefs.SetInt(this.playerPrefString, prefValue);
  }

  private void SetPrefValue(int prefValue)
  {
    UnityEngine.PlayerPrefs.SetInt(this.playerPrefString, prefValue);
  }

  private void SaveUnlockState(int prefValue)
  {
    UnityEngine.PlayerPrefs.SetInt(this.playerPrefString, prefValue);
  }

  private void StorePrefValue(int prefValue)
  {
    UnityEngine.PlayerPrefs.SetInt(this.playerPrefString, prefValue);
  }

  private void SaveSlotState(int prefValue)
  {
    UnityEngine.PlayerPrefs.SetInt(this.playerPrefString, prefValue);
  }

  private void StoreUnlockState(int prefValue)
  {
    UnityEngine.PlayerPrefs.SetInt(this.playerPrefString, prefValue);
  }

  /// <summary>
  /// Shows the overlay yet stores 1, so a later CheckUnlocked or RefreshLockState reports the slot
  /// unlocked and hides the overlay again.
  /// </summary>
  public void ShowLockScreen()
  {
    this.LockScreen.SetActive(true);
    this.container.mIsShown = false;
    this.WritePrefValue(1);
  }

  /// <summary>
  /// Same effect as ShowLockScreen.
  /// </summary>
  public void ShowLockAndStore()
  {
    this.LockScreen.SetActive(true);
    this.container.mIsShown = false;
    this.StoreUnlockState(1);
  }

  /// <summary>
  /// Hides the overlay and stores 1: the same outcome as a successful unlock purchase, but without
  /// spending.
  /// </summary>
  public void SaveAndResetAfterBoughtFull()
  {
    this.LockScreen.SetActive(false);
    this.container.mIsShown = false;
    this.SetPrefValue(1);
  }

  /// <summary>
  /// Sets up the bounce-reward overlay. The key concatenates the array; null elements add nothing
  /// and the first literal is overwritten by PrefabName. The result is PrefabName + ItemName + the
  /// trailing sentence. The method stops early when RefreshLockState reports the slot unlocked or
  /// the slot is not shown.
  /// </summary>
  public void InitBouncePanel(ShopSlot shopSlot)
  {
    this.container = shopSlot;
    object[] noobject1 = { "CgkIseyIg6IZEAIQAQ", null, null, null, null };
    noobject1[0] = this.container.PrefabName;
    noobject1[4] = "You have successfully get your bonus!";
    noobject1[1] = this.container.ItemName;

    this.playerPrefString = string.Concat(noobject1);

    if (this.RefreshLockState())
      return;
    if (!this.container.mIsShown)
      return;
    this.rewardImage.sprite = this.container.shopSprite.sprite;
    this.rewardImage.preserveAspect = true;
    // Copies anchors, position and size from the shop sprite, so the overlay image sits where the
    // slot's own image does.
    RectTransform component = rewardImage.GetComponent<RectTransform>();
    RectTransform component2 = container.shopSprite.GetComponent<RectTransform>();
    component.anchorMin = component2.anchorMin;
    component.anchorMax = component2.anchorMax;
    component.anchoredPosition = component2.anchoredPosition;
    component.sizeDelta = component2.sizeDelta;
    this.rewardTitleText.text = this.container.DescriptionText.text;
    this.UnlockOnLevelText.text = string.Format("Unlock on level {0}", this.container.UnlockLevel);
    this.NowPriceText.text = this.container.UnlockPrice.ToString();

    // Clearing first keeps repeated Init calls from stacking handlers; RemoveAllListeners leaves
    // listeners set in the Inspector in place.
    UnlockNowButton.onClick.RemoveAllListeners();
    UnlockNowButton.onClick.AddListener(BuyBounceUnlock);
  }

  public void InitUnlockNowPanel(ShopSlot shopSlot)
  {
    this.container = shopSlot;
    // For example, PrefabName "Cat" and ItemName "Stone" give unlockedShopSlot_Cat_Stone.
    this.playerPrefString = "unlockedShopSlot_" + this.container.PrefabName + "_" + this.container.ItemName;
    // CheckUnlocked returns true on a stored 1, or when UnlockLevel is reached while the slot is
    // shown. In either case the overlay stays hidden and no button is wired.
    if (this.CheckUnlocked())
      return;
    if (!this.container.mIsShown)
      return;
    this.rewardImage.sprite = this.container.shopSprite.sprite;
    this.rewardImage.preserveAspect = true;
    RectTransform component = this.rewardImage.GetComponent<RectTransform>();
    RectTransform component2 = this.container.shopSprite.GetComponent<RectTransform>();
    component.anchorMin = component2.anchorMin;
    component.anchorMax = component2.anchorMax;
    component.anchoredPosition = component2.anchoredPosition;
    component.sizeDelta = component2.sizeDelta;
    rewardTitleText.text = container.DescriptionText.text;
    UnlockOnLevelText.text = "Unlock on level " + this.container.UnlockLevel;

    NowPriceText.text = this.container.UnlockPrice.ToString();
    UnlockNowButton.onClick.RemoveAllListeners();
    UnlockNowButton.onClick.AddListener(UnlockNow_Button_ClickEvent);
  }

  /// <summary>
  /// SpendMoney's result decides the branch. Only on success are the overlay hidden, 1 stored and
  /// the balance saved. On failure nothing is stored, and the item root shakes for 0.5 seconds with
  /// strength 10, vibrato 10 and randomness 45, fading out.
  /// </summary>
  public void UnlockNow_Button_ClickEvent()
  {
    if (Logic.NewDataController.Instance.SpendMoney(container.UnlockPrice))
    {
      LockScreen.SetActive(false);
      container.mIsShown = false;
      SaveUnlockState(1);
      NewDataController.Instance.SaveMoney();
      SoundMgr.Instance.PurchaseSound();
    }
    else
    {
      SoundMgr.Instance.NoCoinsSound(1f);
      container.ShopItem.ItemRoot.transform.DOShakePosition(0.5f, 10f, 10, 45f, false, true);
    }
  }

  public void InitProjectilePanel(ShopSlot shopSlot)
  {
    this.container = shopSlot;
    // There is no separator between the names: "Cat" and "Stone" give projectile_CatStone.
    this.playerPrefString = "projectile_" + this.container.PrefabName + this.container.ItemName;
    if (this.CheckUnlocked())
      return;
    if (!this.container.mIsShown)
      return;
    this.rewardImage.sprite = this.container.shopSprite.sprite;
    this.rewardImage.preserveAspect = true;
    RectTransform component = this.rewardImage.GetComponent<RectTransform>();
    RectTransform component2 = this.container.shopSprite.GetComponent<RectTransform>();
    component.anchorMin = component2.anchorMin;
    component.anchorMax = component2.anchorMax;
    component.anchoredPosition = component2.anchoredPosition;
    component.sizeDelta = component2.sizeDelta;
    this.rewardTitleText.text = this.container.DescriptionText.text;
    this.UnlockOnLevelText.text = string.Format("Unlock on level {0}", this.container.UnlockLevel);
    this.NowPriceText.text = this.container.UnlockPrice.ToString();
    UnlockNowButton.onClick.RemoveAllListeners();
    UnlockNowButton.onClick.AddListener(BuyProjectileUnlock);
  }

  /// <summary>
  /// On success, shows the overlay, sets mIsShown and stores 1.
  /// </summary>
  public void BuyAndShowLock()
  {
    if (Logic.NewDataController.Instance.SpendMoney(container.UnlockPrice))
    {
      LockScreen.SetActive(true);
      container.mIsShown = true;
      SetPrefValue(1);
      NewDataController.Instance.SaveMoney();
      SoundMgr.Instance.PurchaseSound();
    }
    else
    {
      SoundMgr.Instance.NoCoinsSound(1291f);
      container.ShopItem.ItemRoot.transform.DOShakePosition(380f, 640f, 74, 813f, false, false);
    }
  }

  /// <summary>
  /// On success, shows the overlay, clears mIsShown and stores 0. A later CheckUnlocked then
  /// returns false for this slot.
  /// </summary>
  public void BuyAndResetState()
  {
    if (Logic.NewDataController.Instance.SpendMoney(container.UnlockPrice))
    {
      LockScreen.SetActive(true);
      container.mIsShown = false;
      SaveSlotState(0);
      NewDataController.Instance.SaveMoney();
      SoundMgr.Instance.PurchaseSound();
    }
    else
    {
      SoundMgr.Instance.NoCoinsSound(563f);
      container.ShopItem.ItemRoot.transform.DOShakePosition(1821f, 208f, -80, 1345f, false, false);
    }
  }

  /// <summary>
  /// Same outcome as BuyAndResetState.
  /// </summary>
  public void BuyAndStoreState()
  {
    if (Logic.NewDataController.Instance.SpendMoney(container.UnlockPrice))
    {
      LockScreen.SetActive(true);
      container.mIsShown = false;
      StorePrefValue(0);
      NewDataController.Instance.SaveMoney();
      SoundMgr.Instance.PurchaseSound();
    }
    else
    {
      SoundMgr.Instance.NoCoinsSound(1296f);
      container.ShopItem.ItemRoot.transform.DOShakePosition(854f, 1060f, 27, 865f, false, false);
    }
  }

  /// <summary>
  /// Unlike RefreshLockState, reaching UnlockLevel while shown keeps the overlay visible, keeps
  /// mIsShown set and stores 1. A stored 1 hides the overlay but sets mIsShown. The method returns
  /// false only when none of its three branches applies.
  /// </summary>
  private bool UpdateLockState()
  {
    bool num = UnityEngine.PlayerPrefs.HasKey(this.playerPrefString);
    int i = UnityEngine.PlayerPrefs.GetInt(this.playerPrefString);
    int currentLevelPrefs = LevelManager.Instance.GetCurrentLevelPrefs();
    if (currentLevelPrefs >= this.container.UnlockLevel && this.container.mIsShown)
    {
      this.LockScreen.SetActive(true);
      this.container.mIsShown = true;
      this.WriteUnlockState(1);
      return true;
    }
    if (i == 1)
    {
      bool activeSelf = this.LockScreen.activeSelf;
      if (activeSelf)
      {
        this.LockScreen.SetActive(false);
      }
      this.container.mIsShown = true;
      return true;
    }
    if (!num || i == 0)
    {
      if (this.container.mIsShown && currentLevelPrefs < this.container.UnlockLevel)
      {
        this.LockScreen.SetActive(true);
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Makes the same decisions, with the same results, as RefreshLockState; the unlock-now and
  /// projectile panels use it.
  /// </summary>
  private bool CheckUnlocked()
  {
    bool num = UnityEngine.PlayerPrefs.HasKey(this.playerPrefString);
    int i = UnityEngine.PlayerPrefs.GetInt(this.playerPrefString);
    int currentLevelPrefs = LevelManager.Instance.GetCurrentLevelPrefs();
    if (currentLevelPrefs >= this.container.UnlockLevel && this.container.mIsShown)
    {
      this.LockScreen.SetActive(false);
      this.container.mIsShown = false;
      this.SaveUnlockState(1);
      return true;
    }
    if (i == 1)
    {
      bool activeSelf = this.LockScreen.activeSelf;
      if (activeSelf)
      {
        this.LockScreen.SetActive(false);
      }
      this.container.mIsShown = false;
      return true;
    }
    if (!num || i == 0)
    {
      if (this.container.mIsShown && currentLevelPrefs < this.container.UnlockLevel)
      {
        this.LockScreen.SetActive(true);
        return false;
      }
    }
    return false;
  }

  /// <summary>
  /// Returns false in every branch that acts, and true only when no branch applies.
  /// </summary>
  private bool EvaluateLockState()
  {
    bool num = UnityEngine.PlayerPrefs.HasKey(this.playerPrefString);
    int i = UnityEngine.PlayerPrefs.GetInt(this.playerPrefString);
    int currentLevelPrefs = LevelManager.Instance.GetCurrentLevelPrefs();
    if (currentLevelPrefs >= this.container.UnlockLevel && this.container.mIsShown)
    {
      this.LockScreen.SetActive(true);
      this.container.mIsShown = true;
      this.SaveSlotState(1);
      return false;
    }
    if (i == 1)
    {
      bool activeSelf = this.LockScreen.activeSelf;
      if (activeSelf)
      {
        this.LockScreen.SetActive(false);
      }
      this.container.mIsShown = true;
      return false;
    }
    if (!num || i == 0)
    {
      if (this.container.mIsShown && currentLevelPrefs < this.container.UnlockLevel)
      {
        this.LockScreen.SetActive(false);
        return false;
      }
    }
    return true;
  }

  private void WriteUnlockState(int prefValue)
  {
    UnityEngine.PlayerPrefs.SetInt(this.playerPrefString, prefValue);
  }

  /// <summary>
  /// Unlocks without payment: hides the overlay, clears mIsShown and stores 1.
  /// </summary>
  public void UnlockNow()
  {
    this.LockScreen.SetActive(false);
    this.container.mIsShown = false;
    this.SaveUnlockState(1);
  }

  /// <summary>
  /// The reverse of UnlockNow: the overlay comes back and the slot is stored as locked.
  /// </summary>
  public void RemoveNow()
  {
    this.LockScreen.SetActive(true);
    this.container.mIsShown = true;
    this.SaveUnlockState(0);
  }

  /// <summary>
  /// Listener for the projectile panel. On success the overlay hides and 1 is stored, so the next
  /// InitProjectilePanel returns early from CheckUnlocked. Unlike UnlockNow_Button_ClickEvent, this
  /// sets mIsShown.
  /// </summary>
  public void BuyProjectileUnlock()
  {
    if (Logic.NewDataController.Instance.SpendMoney(container.UnlockPrice))
    {
      LockScreen.SetActive(false);
      container.mIsShown = true;
      WriteUnlockState(1);
      NewDataController.Instance.SaveMoney();
      SoundMgr.Instance.PurchaseSound();
    }
    else
    {
      SoundMgr.Instance.NoCoinsSound(1650f);
      container.ShopItem.ItemRoot.transform.DOShakePosition(165f, 1182f, -72, 452f, true, false);
    }
  }

  /// <summary>
  /// Listener for the bounce panel, with the same effects as BuyProjectileUnlock; RefreshLockState
  /// reads the flag back.
  /// </summary>
  public void BuyBounceUnlock()
  {
    if (Logic.NewDataController.Instance.SpendMoney(container.UnlockPrice))
    {
      LockScreen.SetActive(false);
      container.mIsShown = true;
      WriteUnlockState(1);
      NewDataController.Instance.SaveMoney();
      SoundMgr.Instance.PurchaseSound();
    }
    else
    {
      SoundMgr.Instance.NoCoinsSound(483f);
      container.ShopItem.ItemRoot.transform.DOShakePosition(1941f, 35f, -118, 350f, true, true);
    }
  }

  /// <summary>
  /// Same stored and visible outcome as BuyBounceUnlock, written through SaveSlotState.
  /// </summary>
  public void BuyAndHideLock()
  {
    if (Logic.NewDataController.Instance.SpendMoney(container.UnlockPrice))
    {
      LockScreen.SetActive(false);
      container.mIsShown = true;
      SaveSlotState(1);
      NewDataController.Instance.SaveMoney();
      SoundMgr.Instance.PurchaseSound();
    }
    else
    {
      SoundMgr.Instance.NoCoinsSound(852f);
      container.ShopItem.ItemRoot.transform.DOShakePosition(1468f, 231f, 64, 790f, false, true);
    }
  }

  /// <summary>
  /// Same outcome as BuyAndResetState.
  /// </summary>
  public void ClickButtonsOpen2()
  {
    if (Logic.NewDataController.Instance.SpendMoney(container.UnlockPrice))
    {
      LockScreen.SetActive(true);
      container.mIsShown = false;
      SaveSlotState(0);
      NewDataController.Instance.SaveMoney();
      SoundMgr.Instance.PurchaseSound();
    }
    else
    {
      SoundMgr.Instance.NoCoinsSound(51f);
      container.ShopItem.ItemRoot.transform.DOShakePosition(1344f, 725f, 96, 1196f, true, false);
    }
  }
}
