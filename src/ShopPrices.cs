/*
 * Loads the shop price tables from JSON text assets with Newtonsoft.Json and serves lookups by
 * array index or by SlotId. Awake sets the static instance and calls Initialize. For each table,
 * Initialize fills the public array from its file and then copies the entries into a private
 * dictionary keyed by SlotId. Index getters return null past the end of an array, and string
 * lookups return null for any missing or empty key. The Shield and Upgrade item types share one
 * table, loaded from UpgradesFile.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Logic;
using UnityEngine;

public class ShopPrices : MonoBehaviour
{
    /// <summary>
    /// One priced shop item: SlotId is the dictionary key, BuyValue the purchase price,
    /// UpgradeValue one price per upgrade step, and the level fields describe an unlock condition.
    /// </summary>
    [Serializable]
    public class ShopData
    {
        public string SlotId;

        public int BuyValue;
        /// <summary>
        /// This attribute applies to UpgradeValue despite the blank line. An item whose JSON has no
        /// UpgradeValue leaves the array null, and every getter below then throws
        /// NullReferenceException.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]

        public int[] UpgradeValue;
        /// <summary>
        /// These attributes apply to IsLockedByLevel; Space(5) only adds spacing in the inspector.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [Space(5)]
        public bool IsLockedByLevel;
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public int LevelNeed;
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public int UnlockNowPrice;
        /// <summary>
        /// This and the other parameterless getters return UpgradeValue.Length, the number of
        /// steps; for example, [100, 200, 400] gives 3.
        /// </summary>
        public int GetUpgradePath()
        {
            return UpgradeValue.Length;

        }

        public int GetMaxUpgrade()
        {
            return UpgradeValue.Length;

        }

        /// <summary>
        /// Returns the value at slot, or -1 when slot is at or past the end. With [100, 200, 400],
        /// slot 1 gives 200 and slot 3 gives -1. A negative slot is not caught and throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int GetUpgradeValueBySlot(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetUpgradeValueByWeaponType(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        /// <summary>
        /// Despite its name, this returns the stored value at slot, not a level, with the same -1
        /// rule as GetUpgradeValueBySlot.
        /// </summary>
        public int GetMaximumUpgradeLevel(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];
        }

        public int GetUpgradeCount()
        {
            return UpgradeValue.Length;

        }

        public int GetUpgradeValueByType(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetMaximumUpgradeCount()
        {
            return UpgradeValue.Length;

        }

        /// <summary>
        /// The armor getters read the same UpgradeValue array as the general ones, so they return
        /// identical results.
        /// </summary>
        public int GetArmorUpgradeCount()
        {
            return UpgradeValue.Length;

        }

        public int GetArmorUpgradeValueByType(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetArmorUpgradeValue(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        /// <summary>
        /// The skill getters also read UpgradeValue. This parameterless one returns the length.
        /// </summary>
        public int GetSkillUpgradeCount()
        {
            return UpgradeValue.Length;

        }

        public int GetMaximumSkillUpgradeLevel(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetSkillUpgradeValueBySlot(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetSkillUpgradePath()
        {
            return UpgradeValue.Length;

        }

        public int GetMaximumSkillUpgrade(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetSkillUpgradeLength()
        {
            return UpgradeValue.Length;

        }

        /// <summary>
        /// This overload of GetSkillUpgradeCount returns the value at slot, or -1, not a count.
        /// </summary>
        public int GetSkillUpgradeCount(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetMaximumSkillUpgradeCount(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetSkillUpgradeValue(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetMaximumUpgradeLevelBySlot(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetSkillUpgradeMaximum(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetUpgradeValueAt(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetSkillUpgradeMaximumCount()
        {
            return UpgradeValue.Length;
        }

        public int GetUpgradeLength()
        {
            return UpgradeValue.Length;
        }

        public int GetUpgradeValueByIndex(int slot)
        {
            if (slot >= UpgradeValue.Length)
            {
                return -1;
            }
            return UpgradeValue[slot];

        }

        public int GetUpgradeValueCount()
        {
            return UpgradeValue.Length;
        }
    }

    /// <summary>
    /// One currency pack keyed by SlotId. Price becomes 0 when the JSON omits it.
    /// </summary>
    [Serializable]
    public class MoneyPrices
    {
        public string SlotId;
        public int GoldAmount;
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]

        public float Price;
    }

    /// <summary>
    /// Set by the first ShopPrices to run Awake.
    /// </summary>
    public static ShopPrices Instance;

    public TextAsset MoneyPricesFile;
    public TextAsset CatapultPricesFile;
    public TextAsset WeaponPricesFile;
    public TextAsset UpgradesFile;
    public TextAsset SkillFile;
    public TextAsset HelmetFile;

    /// <summary>
    /// Initialize overwrites these arrays from their files, so values entered in the inspector are
    /// replaced. An unassigned or empty file leaves the array null, and any index getter on that
    /// array then throws.
    /// </summary>
    public MoneyPrices[] MoneyPricesData;
    [Space(15)]
    public ShopData[] CatapultData;
    public ShopData[] WeaponData;
    public ShopData[] ShieldData;
    public ShopData[] SkillData;
    public ShopData[] HelmetData;

    /// <summary>
    /// Filled only by Initialize, from the arrays above; the string lookups below read only these.
    /// </summary>
    Dictionary<string, MoneyPrices> MoneyData = new Dictionary<string, MoneyPrices>();
    Dictionary<string, ShopData> CatapultPricesData = new Dictionary<string, ShopData>();
    Dictionary<string, ShopData> WeaponPricesData = new Dictionary<string, ShopData>();
    Dictionary<string, ShopData> ShieldPricesData = new Dictionary<string, ShopData>();
    Dictionary<string, ShopData> SkillPricesData = new Dictionary<string, ShopData>();
    Dictionary<string, ShopData> HelmetPricesData = new Dictionary<string, ShopData>();

    /// <summary>
    /// Copies each entry's SlotId in array order. GetDataId, GetSlotIds and GetDataSlotIds do
    /// exactly the same, and a null array throws.
    /// </summary>
    public string[] GetDataByDataId(ShopData[] datadatas)
    {
        var datas = new string[datadatas.Length];
        for (var i = 0; i < datadatas.Length; i ++)
        {
            datas[i] = datadatas[i].SlotId;
        }
        return datas;
    }

    /// <summary>
    /// Picks the dictionary from slot.type and looks up slot.inventorySlot. Shield and Upgrade both
    /// use ShieldPricesData, and any other type returns null.
    /// </summary>
    public ShopData GetDataBySlot(ShopSlot slot)
    {
        switch (slot.type)
        {
            case InventoryItemType.Catapult:
                return CheckDataExisting(CatapultPricesData, slot.inventorySlot);
                case InventoryItemType.Weapon:
                return CheckDataExisting(WeaponPricesData, slot.inventorySlot);
                case InventoryItemType.Shield:
                    case InventoryItemType.Upgrade:
                        return CheckDataExisting(ShieldPricesData, slot.inventorySlot);
                        case InventoryItemType.Skill:
                            return CheckDataExisting(SkillPricesData, slot.inventorySlot);
                            case InventoryItemType.Helmet:
                                return CheckDataExisting(HelmetPricesData, slot.inventorySlot);
        }
        return null;
    }

    /// <summary>
    /// ShieldData comes from UpgradesFile, so this reads the upgrade table by index.
    /// </summary>
    public ShopData GetUpgradesDataBySlot(int slot)
    {
        if (slot >= ShieldData.Length)
        {
            return null;
        }
        return ShieldData[slot];
    }

    /// <summary>
    /// Returns null for a null or empty key, a key not present, or a null stored value; otherwise
    /// it returns the entry.
    /// </summary>
    ShopData CheckDataExisting(Dictionary<string, ShopData> data, string slot)
    {
        if (string.IsNullOrEmpty(slot))
        {
            return null;
        }

        if (!data.ContainsKey(slot))
        {
            return null;
        }

        if (data[slot] == null)
        {
            return null;
        }

        return data[slot];
    }

    /// <summary>
    /// Returns null when no asset is assigned or its text is empty. Malformed JSON makes Json.NET
    /// throw, which stops Initialize before the later tables load.
    /// </summary>
    ShopData[] LoadDataFromFile(TextAsset dataFile)
    {
        if(dataFile != null)
        {
            if (string.IsNullOrEmpty(dataFile.text))
            {
                return null;
            }

            var priceData = JsonConvert.DeserializeObject<ShopData[]>(dataFile.text);
            return priceData;
        }

        return null;
    }

    public string[] GetDataId(ShopData[] datadatas)
    {
        var datas = new string[datadatas.Length];
        for (var i = 0; i < datadatas.Length; i++)
        {
            datas[i] = datadatas[i].SlotId;
        }
        return datas;
    }

    /// <summary>
    /// Same null rules as CheckDataExisting, applied to the money dictionary.
    /// </summary>
    MoneyPrices CheckMoneyRepitions(Dictionary<string, MoneyPrices> data, string slot)
    {
        if (string.IsNullOrEmpty(slot))
        {
            return null;
        }

        if (!data.ContainsKey(slot))
        {
            return null;
        }

        if (data[slot] == null)
        {
            return null;
        }

        return data[slot];
    }

    /// <summary>
    /// GetMoneyData, GetMoneyDataByPrice, GetMoneyDataByAmount and GetMoneyDataUsingAmount all look
    /// up by SlotId only; none of them searches by price or amount.
    /// </summary>
    public MoneyPrices GetMoneyData(string slot)
    {
        return CheckDataExisting(MoneyData, slot);
    }

    public MoneyPrices GetMoneyDataByPrice(string slot)
    {
        return CheckRepitions(MoneyData, slot);
    }

    public MoneyPrices GetMoneyDataByAmount(string slot)
    {
        return CheckDataExisting(MoneyData, slot);
    }

    /// <summary>
    /// Maps types to dictionaries just as GetDataBySlot does; CheckDataExisting1 makes the same
    /// checks, so both methods return the same entry.
    /// </summary>
    public ShopData GetSlotBySlot(ShopSlot slot)
    {
        switch (slot.type)
        {
            case InventoryItemType.Catapult:
                return CheckDataExisting(CatapultPricesData, slot.inventorySlot);
            case InventoryItemType.Weapon:
                return CheckDataExisting1(WeaponPricesData, slot.inventorySlot);
            case InventoryItemType.Shield:
            case InventoryItemType.Upgrade:
                return CheckDataExisting1(ShieldPricesData, slot.inventorySlot);
            case InventoryItemType.Skill:
                return CheckDataExisting1(SkillPricesData, slot.inventorySlot);
            case InventoryItemType.Helmet:
                return CheckDataExisting(HelmetPricesData, slot.inventorySlot);
        }
        return null;
    }

    /// <summary>
    /// A null array adds nothing, and a SlotId equal to the empty string is skipped. A null SlotId,
    /// a null element, or a SlotId already added makes this throw, leaving the dictionary partly
    /// filled.
    /// </summary>
    void InitializeMoneyPrices(MoneyPrices[] Money, Dictionary<string,MoneyPrices> moneyData)
    {
        if (Money == null)
        {
            return;
        }

        for (var i = 0; i < Money.Length; i++)
        {
            if(Money[i].SlotId == string.Empty)
            {
                continue;
            }
            moneyData.Add(Money[i].SlotId, Money[i]);
        }
    }

    /// <summary>
    /// This overload is chosen at compile time by the dictionary's value type and is used for
    /// MoneyData.
    /// </summary>
    MoneyPrices CheckDataExisting(Dictionary<string, MoneyPrices> data, string slot)
    {
        if (string.IsNullOrEmpty(slot))
        {
            return null;
        }

        if (!data.ContainsKey(slot))
        {
            return null;
        }

        if (data[slot] == null)
        {
            return null;
        }

        return data[slot];
    }

    /// <summary>
    /// Uses the same rules as InitializeMoneyPrices. Entries skipped here stay in the array, so
    /// index getters can still reach them.
    /// </summary>
    void InitializeDataPrices(ShopData[] Data, Dictionary<string, ShopData> dataPrices)
    {
        if (Data == null)
        {
            return;
        }

        for (var i = 0; i < Data.Length; i++)
        {
            if (Data[i].SlotId == string.Empty)
            {
                continue;
            }
            dataPrices.Add(Data[i].SlotId, Data[i]);
        }
    }

    /// <summary>
    /// Same as GetSkillsPrices and GetSkillData: SkillData by index, or null past the end.
    /// </summary>
    public ShopData GetSkillsDataBySlotData(int slot)
    {
        if (slot >= SkillData.Length)
        {
            return null;
        }
        return SkillData[slot];
    }

    public string[] GetSlotIds(ShopData[] datadatas)
    {
        var datas = new string[datadatas.Length];
        for (var i = 0; i < datadatas.Length; i++)
        {
            datas[i] = datadatas[i].SlotId;
        }
        return datas;
    }

    /// <summary>
    /// Returns catapult SlotIds in file order, for example ["a", "b"] for two entries.
    /// </summary>
    public string[] GetCatapultSlotIds()
    {
        return GetDataByDataId(CatapultData);
    }

    MoneyPrices CheckRepitions(Dictionary<string, MoneyPrices> data, string slot)
    {
        if (string.IsNullOrEmpty(slot))
        {
            return null;
        }

        if (!data.ContainsKey(slot))
        {
            return null;
        }

        if (data[slot] == null)
        {
            return null;
        }

        return data[slot];
    }

    public string[] GetDataSlotIds(ShopData[] datadatas)
    {
        var datas = new string[datadatas.Length];
        for (var i = 0; i < datadatas.Length; i++)
        {
            datas[i] = datadatas[i].SlotId;
        }
        return datas;
    }

    /// <summary>
    /// Indexes CatapultData, which is loaded from CatapultPricesFile, and returns null at or past
    /// Length.
    /// </summary>
    public ShopData GetCatapultPrices(int slot)
    {
        if (slot >= CatapultData.Length)
        {
            return null;
        }
        return CatapultData[slot];
    }

    public ShopData GetSkillsPrices(int slot)
    {
        if (slot >= SkillData.Length)
        {
            return null;
        }
        return SkillData[slot];
    }

    public string[] GetHelmetSlotIds()
    {
        return GetDataSlotIds(HelmetData);
    }

    public string[] GetHelmetsDataIds()
    {
        return GetDataId(HelmetData);
    }

    /// <summary>
    /// Only the first instance is kept across scenes. Destroy takes effect after the current frame,
    /// so Initialize still runs on a duplicate but fills only that duplicate's own fields.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        Initialize();
    }

    public string[] GetCatapultDataIds()
    {
        return GetDataId(CatapultData);
    }

    /// <summary>
    /// Each table loads its array before its dictionary is filled from it. The steps run in
    /// sequence, so an exception in one stops the rest; for example, a repeated catapult SlotId
    /// leaves the weapon, shield, skill and helmet data unloaded.
    /// </summary>
    void Initialize()
    {
        MoneyPricesData = LoadMoneyPricesDataFromFile(MoneyPricesFile);
        InitializeMoneyPrices(MoneyPricesData, MoneyData);

        CatapultData = LoadDataFromFile(CatapultPricesFile);
        InitializeDataPrices(CatapultData, CatapultPricesData);

        WeaponData = LoadDataFromFile(WeaponPricesFile);
        InitializeDataPrices(WeaponData, WeaponPricesData);

        ShieldData = LoadDataFromFile(UpgradesFile);
        InitializeDataPrices(ShieldData, ShieldPricesData);

        SkillData = LoadDataFromFile(SkillFile);
        InitializeDataPrices(SkillData, SkillPricesData);

        HelmetData = LoadDataFromFile(HelmetFile);
        InitializeDataPrices(HelmetData, HelmetPricesData);
    }

    public MoneyPrices GetMoneyDataUsingAmount(string slot)
    {
        return CheckMoneyRepitions(MoneyData, slot);
    }

    /// <summary>
    /// Same rules as LoadDataFromFile, deserializing MoneyPrices instead.
    /// </summary>
    MoneyPrices[] LoadMoneyPricesDataFromFile(TextAsset dataFile)
    {
        if(dataFile != null)
        {
            if (string.IsNullOrEmpty(dataFile.text))
            {
                return null;
            }

            var moneyPrices = JsonConvert.DeserializeObject<MoneyPrices[]>(dataFile.text);
            return moneyPrices;
        }

        return null;
    }

    public ShopData GetSkillData(int slot)
    {
        if (slot >= SkillData.Length)
        {
            return null;
        }
        return SkillData[slot];
    }

    /// <summary>
    /// Makes the same checks as CheckDataExisting, for ShopData dictionaries.
    /// </summary>
    ShopData CheckDataExisting1(Dictionary<string, ShopData> data, string slot)
    {
        if (string.IsNullOrEmpty(slot))
        {
            return null;
        }

        if (!data.ContainsKey(slot))
        {
            return null;
        }

        if (data[slot] == null)
        {
            return null;
        }

        return data[slot];
    }

    /// <summary>
    /// Reads the same ShieldData table as GetUpgradesDataBySlot.
    /// </summary>
    public ShopData GetUpgradesPrices(int slot)
    {
        if (slot >= ShieldData.Length)
        {
            return null;
        }
        return ShieldData[slot];
    }

    /// <summary>
    /// Same as GetCatapultPrices, and throws the same way when CatapultData is null.
    /// </summary>
    public ShopData GetCatapultData(int slot)
    {
        if (slot >= CatapultData.Length)
        {
            return null;
        }
        return CatapultData[slot];
    }
}
