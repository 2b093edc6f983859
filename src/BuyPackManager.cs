/*
 * Grants the contents of purchasable packs and records each purchase as PlayerPrefs flags. A
 * purchase starts in BuyElectronPack, which stores the pack item, pack type and template in fields
 * and asks Unity_PurchaiseIAP for the matching product. The completion callback then runs
 * GetPackAction with those stored values and fires the pack item's success callback. GetPackAction
 * dispatches by pack type to a Give method, and most of these reach ApplyBoughtPack, which adds
 * coins and then unlocks catapults, projectiles, shields, upgrades, skills and helmets through the
 * shop catalogue. Starter and expert packs granted outside the menu scene are only flagged, and
 * GiveBoughtPackOnNextLoad applies and clears them once the menu scene is active. One instance
 * survives scene loads, and shopControl is looked up again after every scene load.
 */
using System.Collections;
using Logic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class BuyPackManager : MonoBehaviour
{
  
#region Monets
    /// <summary>
    /// Singleton set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static BuyPackManager instance;

    /// <summary>
    /// Re-assigned in OnSceneLoaded; while null, ApplyBoughtPack grants coins only and
    /// UpdateShopState does nothing.
    /// </summary>
    public ShopControl shopControl;


    /// <summary>
    /// Inspector templates used by the parameterless grant methods and by GiveBoughtPackOnNextLoad;
    /// treasureChest is also the template GivePack100kCoins applies.
    /// </summary>
    public BuyPackTemplate starterPack_Ads;
    public BuyPackTemplate expertPack_Ads;
    public BuyPackTemplate treasureChest;
    
    private bool hasFirst;

    /// <summary>
    /// Set by BuyPacksPanelUI while its panel is open; the pack button stops sliding meanwhile.
    /// </summary>
    [HideInInspector]
    public bool isPacksPanelOpen;

    public bool HasFirst
    {
        get { return hasFirst; }
        set { hasFirst = value; }
    }

#endregion

    /// <summary>
    /// None is -1, so the real packs number from 0. Member names are concatenated into PlayerPrefs
    /// keys, so renaming a member leaves flags saved under the old name unread.
    /// </summary>
    public enum PackType
    {
        None = -1,
        StarterPack_Ads,
        ExpertPack_Ads,
        TreasureChest,
        DoubleCoinsPack_Ads,
        Pack35k_Ads,
        Pack60k_Ads,
        Pack100k,
        Pack250k,
        Pack250k_Ads,
    }


    /// <summary>
    /// Single global key set to 1 by any purchase; HasBoughtAnyPack reads it.
    /// </summary>
    public const string boughtAnyPackBoolFlag = "BOUGHT_ANY_PACK";
    /// <summary>
    /// Prefix for per-pack keys: SetBoughtPack(PackType.Pack100k) writes "BOUGHT_PACK_Pack100k".
    /// </summary>
    public const string packBoughtFlag = "BOUGHT_PACK_";
    /// <summary>
    /// Prefix for a pack granted outside the menu scene and still waiting to be applied, e.g.
    /// "BOUGHT_PACK_GAME_SCENE_ExpertPack_Ads".
    /// </summary>
    public const string packBoughtGameSceneFlag = "BOUGHT_PACK_GAME_SCENE_";


    /// <summary>
    /// These three fields hold the arguments of the most recent BuyElectronPack call and are read
    /// back when the store callback arrives.
    /// </summary>
    private PackItem electronPackItem;
    private PackType packType;
    private BuyPackTemplate btn;


    /// <summary>
    /// This property and the next three all return timeLeftValue.
    /// </summary>
    public long timeLeft
    {
        get { return timeLeftValue; }
    }

    public long RemainingTime
    {
        get { return timeLeftValue; }
    }

    public long PackTimeLeft
    {
        get { return timeLeftValue; }
    }

    public long OfferTimeLeft
    {
        get { return timeLeftValue; }
    }

    /// <summary>
    /// Nothing in this class assigns it, so every time-left property returns this initial value.
    /// </summary>
    private long timeLeftValue = 280800;

    /// <summary>
    /// Unity's bool conversion treats a destroyed instance as missing, so a fresh copy can take
    /// over after the old one is gone.
    /// </summary>
    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }




    /// <summary>
    /// Marks one pack as bought; the value 1 is what HasBoughtPack checks for.
    /// </summary>
    public void SetBoughtPack(PackType packName)
    {
        PlayerPrefs.SetInt(packBoughtFlag + packName, 1);
    }

    /// <summary>
    /// True only when the key exists and holds exactly 1; a missing key or any other stored value
    /// gives false.
    /// </summary>
    public bool HasBoughtPack(PackType packName)
    {
        bool hasKey = PlayerPrefs.HasKey(packBoughtFlag + packName);
        int boolValue = PlayerPrefs.GetInt(packBoughtFlag + packName);

        if (hasKey && boolValue == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same test as HasBoughtPack, applied to the single global key.
    /// </summary>
    public bool HasBoughtAnyPack()
    {
        bool hasKey = PlayerPrefs.HasKey(boughtAnyPackBoolFlag);
        int boolValue = PlayerPrefs.GetInt(boughtAnyPackBoolFlag);

        if (hasKey && boolValue == 1)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Runs the grant for the given type, then always writes the bought flags after the switch.
    /// This happens even when the grant was only deferred to the menu scene, or when no case
    /// matches: None writes "BOUGHT_PACK_None".
    /// </summary>
    public void GetPackAction(PackType packType, BuyPackTemplate btn = null)
    {
        switch (packType)
        {
            case PackType.StarterPack_Ads:
                GiveStarterPackAds(btn);
                break;

            case PackType.ExpertPack_Ads:
                GiveExpertPackAds(btn);
                break;

            case PackType.TreasureChest:
                GiveTreasurePackCommon(btn);
                break;

            case PackType.DoubleCoinsPack_Ads:
                DoubleCoins();
                break;

            case PackType.Pack35k_Ads:
                GiveCoinsPack35k(btn);
                break;

            case PackType.Pack60k_Ads:
                GiveCoinsPack60k(btn);
                break;

            case PackType.Pack100k:
                GiveCoinsPack100k(btn);
                break;

            case PackType.Pack250k:
                GiveCoinsPack250k(btn);
                break;

            case PackType.Pack250k_Ads:
                GiveCoinsPack250kAds(btn);
                break;
        }

        SetBoughtPack(packType);
        SetAnyPackBoughtCondition();
    }


    /// <summary>
    /// Refreshes the catalogue only when a ShopControl exists and reports that the shop is open.
    /// </summary>
    private void UpdateShopState()
    {
        if (shopControl != null && shopControl.IsInShop())
        {
            shopControl.shopCatalogue.PrepareShop();
        }
    }


    /// <summary>
    /// In the menu scene the pack is applied at once. Elsewhere only the pending flag is written,
    /// and GiveBoughtPackOnNextLoad applies it later from the starterPack_Ads template rather than
    /// from btn.
    /// </summary>
    private void GiveStarterPackAds(BuyPackTemplate btn)
    {
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            ApplyBoughtPack(btn);
            UpdateShopState();
        }
        else
        {
            SetSceneBuySuccessCondition(PackType.StarterPack_Ads);
        }
    }

    /// <summary>
    /// Same split as GiveStarterPackAds; a deferred grant is later applied from the expertPack_Ads
    /// template.
    /// </summary>
    private void GiveExpertPackAds(BuyPackTemplate btn)
    {
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            ApplyBoughtPack(btn);
            UpdateShopState();
        }
        else
        {
            SetSceneBuySuccessCondition(PackType.ExpertPack_Ads);
        }
    }

    /// <summary>
    /// After this, HasBoughtPack returns false for this type, because the key no longer exists.
    /// </summary>
    public void DeleteBoughtPacks(PackType packName)
    {
        PlayerPrefs.DeleteKey(packBoughtFlag + packName);
    }

    /// <summary>
    /// Applies the template with no scene check and no shop refresh.
    /// </summary>
    private void GiveExpertPack_AdsCommon(BuyPackTemplate btn)
    {
        ApplyBoughtPack(btn);
    }

    /// <summary>
    /// An index equal to the helmet count is pulled back to the last helmet, and a larger index
    /// returns. With 5 helmets, 5 becomes 4 and 6 grants nothing. Needs shopControl to be set;
    /// ApplyBoughtPack checks that before it calls here.
    /// </summary>
    public void SetHelmet(int index)
    {
        ShopSlot[] property = shopControl.shopCatalogue.HelmetSlots;
        int helmetCount = NewDataController.Instance.helmetStates.Length;


        if (index > helmetCount)
        {
            return;
        }

        if (index == helmetCount)
        {
            index = helmetCount - 1;
        }

  
        // Unlocks the button, then stores and saves state 1, and only then equips, so the equip
        // sees the helmet as owned.
        property[index].EquipButton.UnlockNow();

       
        NewDataController.Instance.SetHelmetState(index, 1);

        NewDataController.Instance.SaveHelmetState(index);

        shopControl.shopCatalogue.EquipHelmet(index);
    }


    /// <summary>
    /// A negative index or one above the skill count returns. The level is capped at that skill's
    /// upgrade length: with a length of 3, a request of 5 becomes 3. priceMode goes to BuySkill,
    /// and its return value becomes the slot's displayed count.
    /// </summary>
    public void SetSkill(int index, int skillLevel, int priceMode)
    {
        if (index < 0) return;

        ShopSlot[] property = shopControl.shopCatalogue.SkillsSlots;
        int skillCount = SkillsControl.Instance.skillCounts.Length;
        int skillMax = InitController.InitData.GetSkillUpgradeLength(index);

        if (index > skillCount)
        {
            return;
        }

        if (skillLevel > skillMax)
        {
            skillLevel = skillMax;
        }


        property[index].EquipButton.UnlockNow();


       
        int value = SkillsControl.Instance.BuySkill(index, priceMode);
        property[index].SetItemCount(value);
      



        // The level is stored and saved after BuySkill and before the UI refresh, so the refresh
        // shows the new level.
        SkillsControl.Instance.SetSkillUpgradeState(index, skillLevel);

        SkillsControl.Instance.SaveSkillUpgradeState(index);


        property[index].UpdateSkillsAndUpgradesUI();
    }


    /// <summary>
    /// Writes a marker under a fixed text plus the pack name; GiveExpertPackInGame uses it when it
    /// is not in the game scene.
    /// </summary>
    private void SetSceneBuyFailedCondition(PackType packName)
    {
        string boolName = "<---- BuyProduct is Failed NON Initialized ---->" + packName;
        PlayerPrefs.SetInt(boolName, 1);
    }

    /// <summary>
    /// The slot's UpgradeIndex picks the level limit, while slotIndex addresses the stored state. A
    /// level never goes down: with stored level 2, a request of 1 returns. Requests are capped at
    /// the limit, and 0 is raised to 1, so a stored 0 with a request of 0 ends at level 1.
    /// </summary>
    public void SetUpgrade(int slotIndex, int upgradeLevel)
    {
        if (slotIndex < 0) return;

        ShopSlot[] property = shopControl.shopCatalogue.UpgradeSlots;
        int upgradeIndex = property[slotIndex].UpgradeIndex;
        int upgradeCount = NewDataController.Instance.upgradeStates.Length;
        int upgradeMax = InitController.InitData.GetUpgradeLevelCount(upgradeIndex);

        if (slotIndex > upgradeCount)
        {
            return;
        }


        int currentUpgradeLevel = UpgradesControl.Instance.GetUpgradeUpgradeState(slotIndex);
        if (currentUpgradeLevel > upgradeLevel)
        {
            return;
        }

        if (upgradeLevel > upgradeMax)
        {
            upgradeLevel = upgradeMax;
        }

        if (upgradeLevel == 0)
        {
            upgradeLevel = 1;
        }


        property[slotIndex].EquipButton.UnlockNow();

        // The state is stored before EquipUpgrade and the UI refresh, so both read the new level.
        NewDataController.Instance.SetUpgradesState(slotIndex, upgradeLevel);


        shopControl.shopCatalogue.EquipUpgrade(slotIndex, false);


        property[slotIndex].UpdateSkillsAndUpgradesUI();
    }
    /// <summary>
    /// Same checks and order as SetUpgrade, except that the equip button gets RemoveNow and a
    /// requested level of 0 is kept as 0.
    /// </summary>
    public void SetUpgradeRem(int slotIndex, int upgradeLevel)
    {
        if (slotIndex < 0) return;

        ShopSlot[] property = shopControl.shopCatalogue.UpgradeSlots;
        int upgradeIndex = property[slotIndex].UpgradeIndex;
        int upgradeCount = NewDataController.Instance.upgradeStates.Length;
        int upgradeMax = InitController.InitData.GetUpgradeLevelCount(upgradeIndex);

        if (slotIndex > upgradeCount)
        {
            return;
        }


        int currentUpgradeLevel = UpgradesControl.Instance.GetUpgradeUpgradeState(slotIndex);
        if (currentUpgradeLevel > upgradeLevel)
        {
            return;
        }

        if (upgradeLevel > upgradeMax)
        {
            upgradeLevel = upgradeMax;
        }

        if (upgradeLevel == 0)
        {
            upgradeLevel = 0;
        }


        property[slotIndex].EquipButton.RemoveNow();

        NewDataController.Instance.SetUpgradesState(slotIndex, upgradeLevel);


        shopControl.shopCatalogue.EquipUpgrade(slotIndex, false);


        property[slotIndex].UpdateSkillsAndUpgradesUI();
    }


    /// <summary>
    /// Writes 0 under the global key with the pack name appended, e.g.
    /// "BOUGHT_ANY_PACKStarterPack_Ads". That key is separate from the plain global key, so
    /// HasBoughtAnyPack does not change.
    /// </summary>
    private void DeleteAnyPackBoughtCondition(PackType packName)
    {
        string boolName = boughtAnyPackBoolFlag + packName;
        PlayerPrefs.SetInt(boolName, 0);
    }

    /// <summary>
    /// Fires the stored pack item's success callback, or logs a warning when no item is stored.
    /// </summary>
    private void InvokePackItemCallback()
    {
        if (electronPackItem != null)
        {
            electronPackItem.OnSuccessCallback();
        }
        else
        {
            Debug.LogWarning("ScrapPart_Air");
        }
    }

    /// <summary>
    /// Writes 0 under a fixed text plus the pack name.
    /// </summary>
    public void DeleteBuyPackBoolFlagCommon(PackType packName)
    {
        PlayerPrefs.SetInt("Analytics_Had_Open_Shop" + packName, 0);
    }

    /// <summary>
    /// Writes 1 under a fixed text plus the pack name.
    /// </summary>
    public void GiveScrapPartAir(PackType packName)
    {
        PlayerPrefs.SetInt("ScrapPart_Air" + packName, 1);
    }

    private void SetAnyPackBoughtCondition()
    {
        PlayerPrefs.SetInt(boughtAnyPackBoolFlag, 1);
    }

    /// <summary>
    /// Applies the template with no scene check and no shop refresh.
    /// </summary>
    private void GiveTreasurePackCommon(BuyPackTemplate btn)
    {
        ApplyBoughtPack(btn);
    }

    private void GiveDoubleCoins()
    {
        NewDataController.Instance.DoubleCoins();
    }


    /// <summary>
    /// Applies only in the game scene. Otherwise it writes 0 under the appended starter key, as in
    /// DeleteAnyPackBoughtCondition.
    /// </summary>
    private void GiveMidlePackAds(BuyPackTemplate btn)
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            ApplyBoughtPack(btn);
            UpdateShopState();
        }
        else
        {
            DeleteAnyPackBoughtCondition(PackType.StarterPack_Ads);
        }
    }

    /// <summary>
    /// Applies in the game scene; otherwise it writes the failure marker for the expert pack.
    /// </summary>
    private void GiveExpertPackInGame(BuyPackTemplate btn)
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            ApplyBoughtPack(btn);
            UpdateShopState();
        }
        else
        {
            SetSceneBuyFailedCondition(PackType.ExpertPack_Ads);
        }
    }

    /// <summary>
    /// In the menu scene it applies through ApplyBoughtPackRem; otherwise it writes the same
    /// pending flag as GiveExpertPackAds.
    /// </summary>
    private void GiveExpertPackAdsRem(BuyPackTemplate btn)
    {
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            ApplyBoughtPackRem(btn);
            UpdateShopState();
        }
        else
        {
            SetSceneBuySuccessCondition(PackType.ExpertPack_Ads);
        }
    }

    /// <summary>
    /// Doubles coins and sets the global flag, but writes no per-pack bought key.
    /// </summary>
    public void GiveDoubleCoinsAds()
    {
        GiveDoubleCoins();
        GiveScrapPartAir(PackType.TreasureChest);
        SetAnyPackBoughtCondition();
    }

    public void GiveDoubleCoinsAdsCommon()
    {
        DoubleCoins();
        DeleteBuyPackBoolFlagCommon(PackType.ExpertPack_Ads);
        SetAnyPackBoughtCondition();
    }

    /// <summary>
    /// Gives the same result that GetPackAction gives for DoubleCoinsPack_Ads: doubled coins, the
    /// per-pack flag and the global flag.
    /// </summary>
    public void GiveDoubleCoinsPack()
    {
        DoubleCoins();
        SetBoughtPack(PackType.DoubleCoinsPack_Ads);
        SetAnyPackBoughtCondition();
    }

    /// <summary>
    /// Deleting the key makes HasBoughtAnyPack return false.
    /// </summary>
    public void DeleteAnyPackBought()
    {
        PlayerPrefs.DeleteKey(boughtAnyPackBoolFlag);
    }

    public void ClearMTData()
    {
        PlayerPrefs.DeleteKey("MT");
    }

    public void ClearNLData()
    {
        PlayerPrefs.DeleteKey("NL");
    }


    /// <summary>
    /// Does nothing outside the menu scene. For each pending flag the pack is applied first and the
    /// flag cleared afterwards; a flag counts as pending by key presence alone.
    /// </summary>
    public void GiveBoughtPackOnNextLoad()
    {
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            if (IsBoughtPackSceneFlag(PackType.StarterPack_Ads))
            {
                ApplyBoughtPack(starterPack_Ads);


                DeleteBuyPackBoolFlag(PackType.StarterPack_Ads);


                UpdateShopState();
            }

            if (IsBoughtPackSceneFlag(PackType.ExpertPack_Ads))
            {
                ApplyBoughtPack(expertPack_Ads);
                DeleteBuyPackBoolFlag(PackType.ExpertPack_Ads);
                UpdateShopState();
            }
        }
    }

    /// <summary>
    /// Coroutines started here belong to this persistent object, so they keep running across scene
    /// loads.
    /// </summary>
    public void StartTimer(IEnumerator coroutine)
    {
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// StopCoroutine with an IEnumerator stops only the very enumerator instance that was passed to
    /// StartCoroutine.
    /// </summary>
    public void StopRoutine(IEnumerator coroutine)
    {
        StopCoroutine(coroutine);
    }

    public void StopTimer(IEnumerator coroutine)
    {
        StopCoroutine(coroutine);
    }


    /// <summary>
    /// Every recognized product ID runs the same steps. What gets granted comes from the stored
    /// packType and btn, not from prodId, and an unrecognized ID grants nothing.
    /// </summary>
    private void UnityPurchaise_OnPurchaiseDone(string prodId)
    {
        if (prodId == Unity_PurchaiseIAP.PRODUCT_Stater_Pack)
        {
            GetPackAction(packType, btn);
            BuyNonConsumables_InvokeSucccessButton();
        }

        else if (prodId == Unity_PurchaiseIAP.PRODUCT_Expert_Pack)
        {
            GetPackAction(packType, btn);
            BuyNonConsumables_InvokeSucccessButton();
        }

        else if (prodId == Unity_PurchaiseIAP.PRODUCT_Treasure_Chest)
        {
            GetPackAction(packType, btn);
            BuyNonConsumables_InvokeSucccessButton();
        }

        else if (prodId == Unity_PurchaiseIAP.PRODUCT_Coins_x2)
        {
            GetPackAction(packType, btn);
            BuyNonConsumables_InvokeSucccessButton();
        }

        else if (prodId == Unity_PurchaiseIAP.PRODUCT_Pack_35000_coins_x2)
        {
            GetPackAction(packType, btn);
            BuyNonConsumables_InvokeSucccessButton();
        }

        else if (prodId == Unity_PurchaiseIAP.PRODUCT_Pack_60000_coins_x2)
        {
            GetPackAction(packType, btn);
            BuyNonConsumables_InvokeSucccessButton();
        }

        else if (prodId == Unity_PurchaiseIAP.PRODUCT_Pack_100000_coins)
        {
            GetPackAction(packType, btn);
            BuyNonConsumables_InvokeSucccessButton();
        }

        else if (prodId == Unity_PurchaiseIAP.PRODUCT_Pack_250000_coins)
        {
            GetPackAction(packType, btn);
            BuyNonConsumables_InvokeSucccessButton();
        }

        else if (prodId == Unity_PurchaiseIAP.PRODUCT_Pack_250000_coins_x2)
        {
            GetPackAction(packType, btn);
            BuyNonConsumables_InvokeSucccessButton();
        }
    }


    /// <summary>
    /// The fields are stored before the store call, so the callback can read them. The store
    /// product is chosen by packItem.packType, while the packType argument decides what
    /// GetPackAction grants; None or an unlisted type starts no purchase.
    /// </summary>
    public void BuyElectronPack(PackItem packItem, PackType packType, BuyPackTemplate btn)
    {
        this.electronPackItem = packItem;
        this.packType = packType;
        this.btn = btn;

        switch (packItem.packType)
        {
            case PackType.StarterPack_Ads:
                Unity_PurchaiseIAP.Instance.Buy_pack_start(UnityPurchaise_OnPurchaiseDone);
                break;

            case PackType.ExpertPack_Ads:
                Unity_PurchaiseIAP.Instance.Buy_pack_middle(UnityPurchaise_OnPurchaiseDone);
                break;

            case PackType.TreasureChest:
                Unity_PurchaiseIAP.Instance.Buy_pack_treasure(UnityPurchaise_OnPurchaiseDone);
                break;

            case PackType.DoubleCoinsPack_Ads:
                Unity_PurchaiseIAP.Instance.Buy_coins_x2(UnityPurchaise_OnPurchaiseDone);
                break;

            case PackType.Pack35k_Ads:
                Unity_PurchaiseIAP.Instance.Buy_pack_35000coins_ads(UnityPurchaise_OnPurchaiseDone);
                break;

            case PackType.Pack60k_Ads:
                Unity_PurchaiseIAP.Instance.Buy_pack_60000coins_ads(UnityPurchaise_OnPurchaiseDone);
                break;

            case PackType.Pack100k:
                Unity_PurchaiseIAP.Instance.Buy_pack_100000coins(UnityPurchaise_OnPurchaiseDone);
                break;

            case PackType.Pack250k:
                Unity_PurchaiseIAP.Instance.Buy_pack_250000coins(UnityPurchaise_OnPurchaiseDone);
                break;

            case PackType.Pack250k_Ads:
                Unity_PurchaiseIAP.Instance.Buy_pack_250000coins_ads(UnityPurchaise_OnPurchaiseDone);
                break;
        }
    }

    /// <summary>
    /// Pending flag that IsBoughtPackSceneFlag and DeleteBuyPackBoolFlag read later.
    /// </summary>
    private void SetSceneBuySuccessCondition(PackType packName)
    {
        string boolName = packBoughtGameSceneFlag + packName;
        PlayerPrefs.SetInt(boolName, 1);
    }

    void BuyNonConsumables_InvokeSucccessButton()
    {
        if (electronPackItem != null)
        {
            electronPackItem.OnSuccessCallback();
        }
        else
        {
            Debug.LogWarning("PackItem is null, no UI callback!");
        }
    }


    /// <summary>
    /// Paired with OnDisable so the handler count stays balanced, including for duplicates that
    /// Awake destroys.
    /// </summary>
    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Calling this while the object is enabled adds a second subscription on top of the one from
    /// OnEnable.
    /// </summary>
    private void SubscribeToSceneLoaded()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }


    private void DoubleCoins()
    {
        NewDataController.Instance.DoubleCoins();
    }

    /// <summary>
    /// If the loaded scene has no ShopControl this sets null, so later grants give coins only.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        shopControl = FindObjectOfType(typeof(ShopControl)) as ShopControl;
    }

    private void FindShopControl(Scene scene, LoadSceneMode mode)
    {
        shopControl = FindObjectOfType(typeof(ShopControl)) as ShopControl;
    }


    /// <summary>
    /// Same steps as SetSkill, except that the equip button gets RemoveNow.
    /// </summary>
    public void SetSkillRem(int index, int skillLevel, int priceMode)
    {
        if (index < 0) return;

        ShopSlot[] property = shopControl.shopCatalogue.SkillsSlots;
        int skillCount = SkillsControl.Instance.skillCounts.Length;
        int skillMax = InitController.InitData.GetSkillUpgradeLength(index);

        if (index > skillCount)
        {
            return;
        }

        if (skillLevel > skillMax)
        {
            skillLevel = skillMax;
        }


        property[index].EquipButton.RemoveNow();


     
        int value = SkillsControl.Instance.BuySkill(index, priceMode);
        property[index].SetItemCount(value);
      



        SkillsControl.Instance.SetSkillUpgradeState(index, skillLevel);

        SkillsControl.Instance.SaveSkillUpgradeState(index);


        property[index].UpdateSkillsAndUpgradesUI();
    }

    /// <summary>
    /// The pair index -1 with state 0 is ignored, and any other -1 means slot 0. A stored state
    /// above the request returns. Otherwise the slot is bought, unlocked and equipped, and the
    /// level is capped at the maximum, with 0 raised to 1. Example: index -1, state 3, stored 1,
    /// maximum 2 gives slot 0 at level 2.
    /// </summary>
    public void SetCatapult(int index, int state)
    {
        if (index == -1 && state == 0)
        {
            return;
        }

        if (index == -1)
        {
            index = 0;
        }

        if (NewDataController.Instance.GetCatapultState(index) > state)
        {
            return;
        }

        if (index != -1)
        {
            NewDataController.Instance.BuyCatapult(index);
        }

        ShopSlot catapultSlot = shopControl.shopCatalogue.CatapultSlots[index];

        catapultSlot.isUnlocked = true;

        catapultSlot.UnlockSlot();

        catapultSlot.EquipItem();

        if (state > NewDataController.Instance.GetMaximumCatapultLevel())
        {
            state = NewDataController.Instance.GetMaximumCatapultLevel();
        }

        if (state == 0)
        {
            state = 1;
        }

        // Runs after EquipItem, and SpawnCatapult comes last so the spawned catapult uses the new
        // level.
        NewDataController.Instance.UpgradeCurrentCatapultToLevel(state);

        shopControl.SpawnCatapult();
    }

    /// <summary>
    /// Performs the same steps as SetCatapult, in the same order.
    /// </summary>
    public void SetCatapultRem(int index, int state)
    {
        if (index == -1 && state == 0)
        {
            return;
        }

        if (index == -1)
        {
            index = 0;
        }

        if (NewDataController.Instance.GetCatapultState(index) > state)
        {
            return;
        }

        if (index != -1)
        {
            NewDataController.Instance.BuyCatapult(index);
        }

        ShopSlot slot = shopControl.shopCatalogue.CatapultSlots[index];

        slot.isUnlocked = true;

        slot.UnlockSlot();

        slot.EquipItem();

        if (state > NewDataController.Instance.GetMaximumCatapultLevel())
        {
            state = NewDataController.Instance.GetMaximumCatapultLevel();
        }

        if (state == 0)
        {
            state = 1;
        }

        NewDataController.Instance.UpgradeCurrentCatapultToLevel(state);

        shopControl.SpawnCatapult();
    }


    /// <summary>
    /// Grants from the inspector template without going through the store and sets both bought
    /// flags.
    /// </summary>
    public void GiveTreasurePack()
    {
        GiveTreasurePackCommon(treasureChest);
        SetBoughtPack(PackType.TreasureChest);
        SetAnyPackBoughtCondition();
    }

    /// <summary>
    /// Goes through the scene check, so outside the menu it only defers the grant, yet still marks
    /// the pack as bought.
    /// </summary>
    public void GiveStarterPack()
    {
        GiveStarterPackAds(starterPack_Ads);
        SetBoughtPack(PackType.StarterPack_Ads);
        SetAnyPackBoughtCondition();
    }

    /// <summary>
    /// Applies immediately with no scene check or shop refresh, then sets both flags.
    /// </summary>
    public void GiveExpertPack()
    {
        ApplyBoughtPack(expertPack_Ads);
        SetBoughtPack(PackType.ExpertPack_Ads);
        SetAnyPackBoughtCondition();
    }

    /// <summary>
    /// Uses the treasureChest template, so the contents granted are whatever that template holds.
    /// </summary>
    public void GivePack100kCoins()
    {
        GivePack100kCoinsCommon(treasureChest);
        SetBoughtPack(PackType.Pack100k);
        SetAnyPackBoughtCondition();
    }


    /// <summary>
    /// An index above the shield count returns, but an index equal to the count is not pulled back
    /// as it is in SetHelmet. Also needs shopControl.menuScenery for the final activation.
    /// </summary>
    public void SetShield(int index)
    {
        ShopSlot[] property = shopControl.shopCatalogue.ShieldSlots;
        int shieldCount = NewDataController.Instance.GetShieldCount();


        if (index > shieldCount)
        {
            return;
        }


        property[index].EquipButton.UnlockNow();
        NewDataController.Instance.SetShieldState(index, 1);
        NewDataController.Instance.SaveShieldState(index);
        shopControl.shopCatalogue.EquipShield(index);

        shopControl.menuScenery.ActivateMenuShield(true);
    }


    /// <summary>
    /// An index below 1 returns, so slot 0 is never granted here, and an index above the projectile
    /// length returns. BuyProjectile's return value becomes the slot's displayed count.
    /// </summary>
    public void SetProjectiles(int index, int purchaisedProjectiles)
    {
        if (index < 1)
        {
            return;
        }

        ShopSlot[] property = shopControl.shopCatalogue.ProjectileSlots;
        int projectiles = ProjectileControl.Instance.GetProjectilesLenght();


        if (index > projectiles)
        {
            return;
        }


        property[index].EquipButton.UnlockNow();
        int value = ProjectileControl.Instance.BuyProjectile(index, purchaisedProjectiles);
        property[index].SetItemCount(value);
    }


    /// <summary>
    /// Deletes the pending key only when it holds 1; a key with any other value stays in place.
    /// </summary>
    private void DeleteBuyPackBoolFlag(PackType packName)
    {
        string boolName = packBoughtGameSceneFlag + packName;
        bool hasKey = IsBoughtPackSceneFlag(packName);


        if (hasKey)
        {
            int boolValue = PlayerPrefs.GetInt(boolName);

            if (boolValue == 1)
            {
                PlayerPrefs.DeleteKey(boolName);
            }
        }
    }


    /// <summary>
    /// Checks key presence only; the stored value is ignored.
    /// </summary>
    private bool IsBoughtPackSceneFlag(PackType packName)
    {
        string flag = packBoughtGameSceneFlag + packName;
        return PlayerPrefs.HasKey(flag);
    }

#region New Pack System

    /// <summary>
    /// Coins are added and saved only when coinsData has exactly one entry. This happens before the
    /// shopControl check, so coins are granted even without a shop. Catapult, shield and helmet
    /// likewise need exactly one entry, while projectiles, upgrades and skills loop over every
    /// entry. Example: one coins entry and two projectile entries give one AddMoney and two
    /// SetProjectiles calls.
    /// </summary>
    private void ApplyBoughtPack(BuyPackTemplate btn)
    {
        if (btn.coinsData.Length == 1)
        {
            NewDataController.Instance.AddMoney(btn.GetCoins());
            NewDataController.Instance.SaveMoney();
        }

        if (shopControl == null)
        {
            return;
        }

        if (btn.catapult.Length == 1)
        {
            SetCatapult(btn.GetCatapultIndex(), btn.GetCatapultUpgrade());
        }

        for (int i = 0; i < btn.projectiles.Length; i++)
        {
            SetProjectiles(btn.GetProjectileSlot(i), btn.GetProjectileAmount(i));
        }

        if (btn.shieldData.Length == 1)
        {
            SetShield(btn.GetShieldIndex());
        }

        for (int i = 0; i < btn.upgradesData.Length; i++)
        {
            SetUpgrade(btn.GetUpgradeSlotIndex(i), btn.GetPackUpgradeLevel(i));
        }

        for (int i = 0; i < btn.skillsData.Length; i++)
        {
            SetSkill(btn.GetSkillIndex(i), btn.GetSkillUpgradeLevel(i), btn.GetSkillAmount(i));
        }

        if (btn.helmetsData.Length == 1)
        {
            SetHelmet(btn.GetHelmetIndex());
        }
    }

    /// <summary>
    /// Follows the same order as ApplyBoughtPack, with coins first and the shopControl check
    /// second. It reads the template's Rem getters and sends upgrades through SetUpgradeRem.
    /// </summary>
    private void ApplyBoughtPackRem(BuyPackTemplate btn)
    {
        if (btn.coinsData.Length == 1)
        {
            NewDataController.Instance.AddMoney(btn.GetCoins());
            NewDataController.Instance.SaveMoney();
        }

        if (shopControl == null)
        {
            return;
        }

        if (btn.catapult.Length == 1)
        {
            SetCatapult(btn.GetCatapultIndexRem(), btn.GetCatapultUpgradeRem());
        }

        for (int i = 0; i < btn.projectiles.Length; i++)
        {
            SetProjectiles(btn.GetProjectileSlotRem(i), btn.GetProjectileAmountRem(i));
        }

        if (btn.shieldData.Length == 0)
        {
            SetShield(btn.GetShieldIndexRem());
        }

        for (int i = 0; i < btn.upgradesData.Length; i++)
        {
            SetUpgradeRem(btn.GetUpgradeSlotIndexRem(i), btn.GetPackUpgradeLevel(i));
        }

        for (int i = 1; i < btn.skillsData.Length; i++)
        {
            SetSkill(btn.GetSkillIndexRem(i), btn.GetSkillUpgradeLevel(i), btn.GetSkillAmount(i));
        }

        if (btn.helmetsData.Length == 0)
        {
            SetHelmet(btn.GetHelmetIndexRem());
        }
    }

    /// <summary>
    /// This and the other coin pack methods only apply the template, so the amount granted comes
    /// from the template's coinsData, not from the method name.
    /// </summary>
    private void GiveCoinsPack35k(BuyPackTemplate btn)
    {
        ApplyBoughtPack(btn);
    }

    private void GiveCoinsPack60k(BuyPackTemplate btn)
    {
        ApplyBoughtPack(btn);
    }

    private void GiveCoinsPack100k(BuyPackTemplate btn)
    {
        ApplyBoughtPack(btn);
    }

    private void GiveCoinsPack250k(BuyPackTemplate btn)
    {
        ApplyBoughtPack(btn);
    }

    private void GiveCoinsPack250kAds(BuyPackTemplate btn)
    {
        ApplyBoughtPack(btn);
    }

    private void GivePack100kCoinsCommon(BuyPackTemplate btn)
    {
        ApplyBoughtPack(btn);
    }

#endregion

}
