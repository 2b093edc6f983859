/*
 * Creates, positions and tears down popups and toasts from one persistent object. Each Open method
 * returns early while a popup exists. Otherwise it picks a prefab and parent through InitPopup,
 * InitPopupHalf or InitMenu, stores the callbacks in the popup*Action fields and hands them to a
 * PopupMenu Init variant. CloseCurrentPopup destroys the popup, and the next Open can proceed once
 * Unity reports the reference as null. Toasts come from EventManager events or direct calls and
 * pass through CreateToast, which delays a new toast while one is alive.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Logic;

/// <summary>
/// Opens at most one popup and one toast at a time and keeps the callbacks for the open popup. A
/// single instance is kept across scene loads through the static Instance.
/// </summary>
public class PopupMenuManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake. Later instances destroy only this component and leave
	/// their GameObject in place.
	/// </summary>
	public static PopupMenuManager Instance;

    /// <summary>
    /// Chosen by GetNeutralPrefab, GetNeutralHalfPrefab and GetYesNoPrefab. Only InitMenu uses
    /// menuPrefabDialogOkBig, and only ShowToast uses toastPrefab.
    /// </summary>
    public GameObject menuPrefabMenuNeutralBig;
    public GameObject menuPrefabMenuNeutralSmall;
    public GameObject menuPrefabDialogYesNoBig;
    public GameObject menuPrefabDialogYesNoSmall;
    public GameObject menuPrefabDialogOk;
    public GameObject menuPrefabDialogOkBig;
    public GameObject toastPrefab;

    /// <summary>
    /// Written only by InitMenu, and read by OpenRateUsPopup as the tween target.
    /// </summary>
    private Transform mainCanvasTransform;

    /// <summary>
    /// Every Open method checks this. Unity's overloaded null comparison makes it null only once
    /// Destroy takes effect, not at the Destroy call.
    /// </summary>
    public PopupMenu currentPopup;
    /// <summary>
    /// Holds the newest toast; CreateToast checks it to decide whether to delay.
    /// </summary>
    public Toast currentToast;

    /// <summary>
    /// Set true when a popup is created and false by CloseCurrentPopup. The property and the three
    /// setter methods all write this same field.
    /// </summary>
    bool isMenuOpen;
    public bool IsMenuOpen
    {
        get { return isMenuOpen; }
        set { isMenuOpen = value; }
    }

    /// <summary>
    /// OnClosePopup and OnPopupCancelled invoke popupCancelAction. Single-callback opens write only
    /// popupSingleAction, so popupCancelAction keeps the value from the last two-callback popup.
    /// </summary>
    UnityAction popupOkAction;
    UnityAction popupCancelAction;
    UnityAction popupSingleAction;

    /// <summary>
    /// In the game scene this always returns the big neutral prefab; elsewhere isBig picks the
    /// small neutral or the Ok dialog. InitPopup passes its isLeft argument in as isBig, so
    /// OpenErrorPopupWithOk outside the game scene gets menuPrefabDialogOk.
    /// </summary>
    GameObject GetNeutralPrefab(bool isBig = false)
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
            return menuPrefabMenuNeutralBig;


        return !isBig ? menuPrefabMenuNeutralSmall : menuPrefabDialogOk;
    }

    GameObject GetNeutralHalfPrefab(bool isBig = false)
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
            return menuPrefabMenuNeutralBig;

        return !isBig ? menuPrefabMenuNeutralSmall : menuPrefabDialogOk;
    }

    /// <summary>
    /// Performs no scene check; the flag alone picks big or small.
    /// </summary>
    GameObject GetYesNoPrefab(bool isBig = false)
    {
        return !isBig ? menuPrefabDialogYesNoSmall : menuPrefabDialogYesNoBig;
    }

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
			Destroy(this);

        // Paired with the removals in OnDestroy.
        EventManager.OnWheelFreeSpin += FreeSpinAvailableToast;
        EventManager.OnFreeGift += FreeGiftAvailableToast;
    }

    public bool GetIsMenuOpen()
    {
        return isMenuOpen;
    }

    public void SetIsMenuOpen(bool value)
    {
        isMenuOpen = value;
    }

    public void SetMenuOpenState(bool value)
    {
        isMenuOpen = value;
    }

    public void SetMenuOpenFlag(bool value)
    {
        isMenuOpen = value;
    }

    /// <summary>
    /// Acts only when a popup exists. Another Open in the same frame still sees currentPopup as
    /// non-null, because Destroy completes at the end of the frame.
    /// </summary>
    public void CloseCurrentPopup()
    {
        if (currentPopup != null)
        {
            SoundMgr.Instance.ButtonPress();
            IsMenuOpen = false;
            Destroy(currentPopup.gameObject);
        }
    }

    /// <summary>
    /// Passes isBig true, giving a yes/no prefab with the single OkButton layout. While another
    /// popup is open the callback is dropped, not queued.
    /// </summary>
    public void OpenRewardPopup(string title, string message, UnityAction okAction, float scale = 1f, Transform parent = null, bool isLeft = false)
    {
        if (currentPopup != null)
            return;

        InitPopup(parent, scale, isLeft, true);

        popupSingleAction = okAction;

        currentPopup.Init(title, message, popupSingleAction);
    }

    public void OpenPopupHelp(string title, string message, UnityAction okAction, float scale = 1f, Transform parent = null, bool isLeft = false)
    {
        if (currentPopup != null)
            return;

        InitPopupHalf(parent, scale, isLeft, true);

        popupSingleAction = okAction;

        currentPopup.InitNoButtons(title, message, popupSingleAction);
    }

    public void OpenPopup(string title, string message, UnityAction okAction, float scale = 1f, Transform parent = null, bool isLeft = false)
    {
        if (currentPopup != null)
            return;

        InitPopup(parent, scale, isLeft);

        popupSingleAction = okAction;

        currentPopup.Init(title, message, popupSingleAction);
    }

    /// <summary>
    /// Unlike the three-argument overload, the parent here is always resolved by InitPopup from the
    /// scene.
    /// </summary>
    public void OpenPopup(string title, string message, UnityAction okAction,UnityAction cancelAction, float scale = 1f, bool isLeft = false)
    {
        if (currentPopup != null)
            return;

        InitPopup(null, scale, isLeft);

        popupOkAction = okAction;
        popupCancelAction = cancelAction;

        currentPopup.Init(title, message, popupOkAction, popupCancelAction);
    }

    public void OpenConfirmPopup(string title, string message, UnityAction okAction, UnityAction cancelAction, float scale = 1f, bool isLeft = false)
    {
        if (currentPopup != null)
            return;

        InitPopup(null, scale, isLeft);

        popupOkAction = okAction;
        popupCancelAction = cancelAction;

        currentPopup.InitConfirm(title, message, popupOkAction, popupCancelAction);
    }

    public void OpenConfirmPopupHalf(string title, string message, UnityAction okAction, UnityAction cancelAction, float scale = 1f, bool isLeft = false)
    {
        if (currentPopup != null)
            return;

        InitPopupHalf(null, scale, isLeft, false);

        popupOkAction = okAction;
        popupCancelAction = cancelAction;

        currentPopup.InitTwoButtonsHalf(title, message, popupOkAction, popupCancelAction);
    }

    /// <summary>
    /// In the menu scene inside the shop, the popup goes on the shop canvas at scale 1; outside the
    /// shop, on the main canvas at 0.7. With no ShopControl found, parent stays null, so InitPopup
    /// picks the main canvas at scale 1 with no scaling or mirroring. Any other scene uses the main
    /// canvas at 0.8.
    /// </summary>
    public void OpenErrorPopup(string title, string message)
    {
        if (currentPopup != null)
            return;

        Transform parent = null;
        float scale = 1f;

        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            ShopControl shopControl = FindObjectOfType<ShopControl>();

            if (shopControl != null)
            {
                if (shopControl.IsInShop())
                {
                    parent = shopControl.shopScreenCanvas.transform;
                }
                else
                {
                    parent = ReferencesHolder.instance.mainCanvas.transform;
                    scale = 0.7f;
                }
            }
        }
        else
        {
            parent = ReferencesHolder.instance.mainCanvas.transform;
            scale = 0.8f;
        }

        // Passing isLeft false gives GetNeutralPrefab a false size flag, which means the small
        // neutral prefab outside the game scene.
        InitPopup(parent, scale, false);

        popupSingleAction = CloseCurrentPopup;

        currentPopup.Init(title, message, popupSingleAction);
    }

    public void OpenErrorPopupWithOk(string title, string message)
    {
        if (currentPopup != null)
            return;

        Transform parent = null;
        float scale = 1f;

        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            ShopControl shopControl = FindObjectOfType<ShopControl>();

            if (shopControl != null)
            {
                if (shopControl.IsInShop())
                {
                    parent = shopControl.shopScreenCanvas.transform;
                }
                else
                {
                    parent = ReferencesHolder.instance.mainCanvas.transform;
                    scale = 0.7f;
                }
            }
        }
        else
        {
            parent = ReferencesHolder.instance.mainCanvas.transform;
            scale = 0.8f;
        }

        // Passing true selects the Ok dialog outside the game scene and the big neutral prefab
        // inside it.
        InitPopup(parent, scale, true);

        popupSingleAction = CloseCurrentPopup;

        currentPopup.InitWithPositive(title, message, popupSingleAction);
    }

    public void OpenErrorPopupWithCancel(string title, string message)
    {
        if (currentPopup != null)
            return;

        Transform parent = null;
        float scale = 1f;

        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            ShopControl shopControl = FindObjectOfType<ShopControl>();

            if (shopControl != null)
            {
                if (shopControl.IsInShop())
                {
                    parent = shopControl.shopScreenCanvas.transform;
                }
                else
                {
                    parent = ReferencesHolder.instance.mainCanvas.transform;
                    scale = 0.7f;
                }
            }
        }
        else
        {
            parent = ReferencesHolder.instance.mainCanvas.transform;
            scale = 0.8f;
        }

        InitPopup(parent, scale, true);

        popupSingleAction = CloseCurrentPopup;

        // Same parent rules as OpenErrorPopup. The close callback sits on OkButton while
        // NegativeButton is shown.
        currentPopup.InitWithNegative(title, message, popupSingleAction);
    }

    public void OpenRateUsPopup(float scale = 1f, bool isLeft = false)
    {
        if (currentPopup != null)
            return;

        // InitMenu skips scaling, mirroring and ShowMenu. The popup slides from 1000 units above
        // to the main canvas's world position, and both buttons mark the app rated.
        InitMenu();

        popupOkAction = RateUs;
        popupCancelAction = QuitPopup;

        currentPopup.InitRateUs(popupOkAction,popupCancelAction,mainCanvasTransform.transform.position);
    }

    /// <summary>
    /// Both handlers only invoke popupCancelAction, so the popup closes only if that callback
    /// closes it.
    /// </summary>
    public void OnClosePopup()
    {
        if (popupCancelAction != null)
        {
            popupCancelAction();
        }
    }

    public void OnPopupCancelled()
    {
        if (popupCancelAction != null)
        {
            popupCancelAction();
        }
    }

    /// <summary>
    /// Marks the app rated even on decline, then closes.
    /// </summary>
    void QuitPopup()
    {
        InitController.Instance.AppRated();
        CloseCurrentPopup();
    }

    public void FreeSpinAvailableToast()
    {
        CreateToast("Free spin is available!");
    }

    public void FreeGiftAvailableToast()
    {
        CreateToast("Free gift is available!");
    }

    public void EnemyToast()
    {
        CreateToast("Enemy");
    }

    public void ExclamationToast()
    {
        CreateToast("'!");
    }

    public void IntentToast()
    {
        CreateToast("android.content.Intent");
    }

    public void BgToast()
    {
        CreateToast("BG");
    }

    /// <summary>
    /// Closes before opening the market link. CloseCurrentPopup already plays the press sound, so
    /// the last line plays it a second time.
    /// </summary>
    void RateUs()
    {
        CloseCurrentPopup();

        Links.OpenRateUs_MarketLink();
        InitController.Instance.AppRated();
        
        SoundMgr.Instance.ButtonPress();
    }

    /// <summary>
    /// Instantiate runs PopupMenu.Awake, which zeroes the anchored position. The localPosition set
    /// afterwards therefore wins and places the popup 1000 units above the canvas origin for the
    /// slide-in.
    /// </summary>
    void InitMenu()
    {
        GameObject prefab = menuPrefabDialogOkBig;
        Transform parent = ReferencesHolder.instance.mainCanvas.transform;

        currentPopup = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation, parent).GetComponent<PopupMenu> ();
        mainCanvasTransform = parent;
		currentPopup.transform.localPosition = new Vector3 (0, 1000, 0);
        IsMenuOpen = true;
    }

    /// <summary>
    /// isBig picks the yes/no family, and isLeft is passed as the size flag. Example: scale 0.8,
    /// prefab localScale (1,1,1), game scene with right-hand control gives (-0.8, 0.8, 0.8),
    /// mirrored on x. With scale exactly 1 the block is skipped, so no mirroring happens.
    /// </summary>
    void InitPopup(Transform parent = null,float scale = 1f, bool isLeft = false, bool isBig = false)
    {

        GameObject prefab = !isBig ? GetNeutralPrefab(isLeft) : GetYesNoPrefab(isLeft);

        if (parent == null)
        {
            if (SELNONO_ScenesLoader.instance.IsGameScene())
            {
                parent = GameMenuControl.Instance.tfBody;
            }
            else
            {
                parent = ReferencesHolder.instance.mainCanvas.transform;
            }
        }

        currentPopup = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation, parent).GetComponent<PopupMenu> ();

        if (scale != 1f)
            currentPopup.transform.localScale = new Vector3(currentPopup.transform.localScale.x * scale * GetMirrorMode(), currentPopup.transform.localScale.y * scale,  currentPopup.transform.localScale.z * scale );

        // ShowMenu is scheduled through RunDelayed with 0.05 and overwrites the popup's rotation,
        // while the open flag is set immediately.
        this.RunDelayed(ShowMenu, 0.05f);
        isMenuOpen = true;
    }

    /// <summary>
    /// Follows the same steps as InitPopup, but uses GetNeutralHalfPrefab and sets the flag through
    /// SetIsMenuOpen.
    /// </summary>
    void InitPopupHalf(Transform parent = null,float scale = 1f, bool isLeft = false, bool isBig = false)
    {

        GameObject prefab = !isBig ? GetNeutralHalfPrefab(isLeft) : GetYesNoPrefab(isLeft);

        if (parent == null)
        {
            if (SELNONO_ScenesLoader.instance.IsGameScene())
            {
                parent = GameMenuControl.Instance.tfBody;
            }
            else
            {
                parent = ReferencesHolder.instance.mainCanvas.transform;
            }
        }

        currentPopup = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation, parent).GetComponent<PopupMenu> ();

        if (scale != 1f)
            currentPopup.transform.localScale = new Vector3(currentPopup.transform.localScale.x * scale * GetMirrorMode(), currentPopup.transform.localScale.y * scale,  currentPopup.transform.localScale.z * scale );

        this.RunDelayed(ShowMenu, 0.05f);
        SetIsMenuOpen(true);
    }

    /// <summary>
    /// Returns -1 only in the game scene with right-hand control, which flips the x scale in the
    /// Init methods; otherwise returns 1.
    /// </summary>
    int GetMirrorMode()
    {
        int mode = 1;


        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            ControlHandednessMode scalingHand = NewDataController.Instance.GetControlHand();

            if (scalingHand == ControlHandednessMode.RightHand)
            {
                mode = -1;
                return mode;
            }
        }

        return mode;
    }

    /// <summary>
    /// Sets the popup's edges relative to its anchors; does nothing when no popup exists.
    /// </summary>
    public void SetCurrentPopupPosition(Vector2 min, Vector2 max)
    {
        if (currentPopup == null)
            return;

        RectTransform recttransform = currentPopup.GetComponent<RectTransform>();

        recttransform.offsetMin = min;
        recttransform.offsetMax = max;
    }

    private void ShowMenu()
    {
        currentPopup.transform.rotation = new Quaternion (0, 0, 0, 0);
    }

    public void OpenPopupHalf(string title, string message, UnityAction okAction, float scale = 1f, Transform parent = null, bool isLeft = false)
    {
        if (currentPopup != null)
            return;

        InitPopupHalf(parent, scale, isLeft, false);

        popupSingleAction = okAction;
        
        currentPopup.Init(title, message, popupSingleAction);
    }

    /// <summary>
    /// Shows toasts only in the game scene; elsewhere the message is dropped. It overwrites
    /// currentToast without checking it.
    /// </summary>
    void ShowToast(string message)
    {
        if(SELNONO_ScenesLoader.instance.IsGameScene()) {
            Transform parent = GameMenuControl.Instance.ToastsHolder.transform;

            currentToast = Instantiate (toastPrefab, toastPrefab.transform.position, toastPrefab.transform.rotation, parent).GetComponent<Toast> ();
            currentToast.SetMessage (message);
        }
    }

    /// <summary>
    /// A busy slot delays the new toast by 4.25 seconds with no recheck at that point. Example: two
    /// requests made while a toast is alive both appear 4.25 seconds later, and the second
    /// overwrites currentToast.
    /// </summary>
    public void CreateToast(string message)
    {
        if (currentToast == null)
            ShowToast(message);
        else
            this.RunDelayed(() => ShowToast(message), 4.25f);
    }

    /// <summary>
    /// Removes the handlers added in Awake so the static events stop calling into a destroyed
    /// manager.
    /// </summary>
    void OnDestroy() {
        EventManager.OnWheelFreeSpin -= FreeSpinAvailableToast;
        EventManager.OnFreeGift -= FreeGiftAvailableToast;
    }
}
