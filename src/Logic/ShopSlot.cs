using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
	/// <summary>
	/// One item of the shop's catalogue. Its price row comes from ShopPrices (type + inventorySlot),
	/// its level lock from the LockedShopSlot overlay (EquipButton), and every purchase is paid
	/// through NewDataController.SpendMoney.
	/// </summary>
	public class ShopSlot : MonoBehaviour
	{
		[Serializable]
		public class SlotItem
		{
			public GameObject ItemRoot;
		}

		public InventoryItemType type;
		/// <summary>
		/// SlotId of the item's row in the ShopPrices tables.
		/// </summary>
		public string inventorySlot;
		/// <summary>
		/// Index of the item among the items of its kind (catapult, skill, upgrade state...).
		/// </summary>
		public int itemIndex;
		/// <summary>
		/// Row of an upgrade in the upgrades price table.
		/// </summary>
		public int UpgradeIndex;
		/// <summary>
		/// The unlock key is "unlockedShopSlot_" + PrefabName + "_" + ItemName, as the saved data writes it.
		/// </summary>
		public string PrefabName;
		public string ItemName;
		public PlayerShop shop;
		public SlotItem ShopItem = new SlotItem();
		public Image shopSprite;
		public Text DescriptionText;
		public Text countText;
		public Text levelText;
		public Text priceText;
		public Button buyButton;
		public LockedShopSlot EquipButton;
		public CatapultLockShopSlot catapultLock;
		public ShopUpgradeIndicator upgradeIndicator;
		public GameObject priceLabels; // price labels of the buy button

		public int UnlockLevel;
		public int UnlockPrice;
		public float buyPrice; // price of one purchase
		public int purchaseProgression; // upgrade level of a skill or upgrade
		/// <summary>
		/// True while the lock overlay is shown.
		/// </summary>
		public bool mIsShown;
		public bool isUnlocked;
		public bool isEquipped; // the skill sits in a battle slot
		int itemCount;

		void Start()
		{
			Init();
		}

		/// <summary>
		/// Reads the price row and the lock state, then refreshes the labels. Safe to call again each
		/// time the shop opens.
		/// </summary>
		public void Init()
		{
			if (ShopItem.ItemRoot == null)
				ShopItem.ItemRoot = gameObject;

			ShopPrices.ShopData data = ShopPrices.Instance.GetDataBySlot(this);
			if (data != null)
			{
				buyPrice = data.BuyValue;
				UnlockLevel = data.LevelNeed;
				UnlockPrice = data.UnlockNowPrice;
				mIsShown = data.IsLockedByLevel && EquipButton != null;
			}
			if (priceText != null)
				priceText.text = buyPrice.ToString();

			if (EquipButton != null)
				EquipButton.InitUnlockNowPanel(this);

			if (type == InventoryItemType.Catapult)
			{
				isUnlocked = NewDataController.Instance.GetCatapultState(itemIndex) > 0;
				if (isUnlocked)
					UnlockSlot();
				else if (catapultLock != null)
					catapultLock.Lock(buyButton, DescriptionText);
			}
			if (type == InventoryItemType.Weapon)
				SetItemCount(ProjectileControl.Instance.GetProjectileCount(itemIndex));
			UpdateSkillsAndUpgradesUI();
		}

		public void SetItemCount(int newCount)
		{
			itemCount = newCount;
			if (countText != null)
				countText.text = newCount.ToString();
		}

		public int GetItemCount()
		{
			return itemCount;
		}

		/// <summary>
		/// Unlocked look of a catapult slot; the caller sets isUnlocked.
		/// </summary>
		public void UnlockSlot()
		{
			if (catapultLock != null)
				catapultLock.UIStateUnlockedButtonIsPushedBuy(buyButton, DescriptionText);
		}

		/// <summary>
		/// Buy button. Catapults, helmets and shields are bought once and then equipped; projectiles
		/// and skills add one to their count, and a skill goes to a free battle slot; upgrades go up
		/// one level. A slot under its lock overlay sells nothing.
		/// </summary>
		public void BuyItem()
		{
			if (mIsShown)
				return;

			NewDataController data = NewDataController.Instance;
			switch (type)
			{
				case InventoryItemType.Catapult:
					if (data.GetCatapultState(itemIndex) == 0)
					{
						if (!Pay(buyPrice))
							return;
						data.BuyCatapult(itemIndex);
						isUnlocked = true;
						UnlockSlot();
					}
					EquipItem();
					shop.SpawnCatapult();
					break;
				case InventoryItemType.Helmet:
					if (data.GetHelmetState(itemIndex) == 0)
					{
						if (!Pay(buyPrice))
							return;
						data.SetHelmetState(itemIndex, 1);
						data.SaveHelmetState(itemIndex);
					}
					EquipItem();
					break;
				case InventoryItemType.Shield:
					if (data.GetShieldState(itemIndex) == 0)
					{
						if (!Pay(buyPrice))
							return;
						data.SetShieldState(itemIndex, 1);
						data.SaveShieldState(itemIndex);
					}
					EquipItem();
					break;
				case InventoryItemType.Weapon:
					if (!Pay(buyPrice))
						return;
					SetItemCount(ProjectileControl.Instance.BuyProjectile(itemIndex, 1));
					break;
				case InventoryItemType.Skill:
					if (!Pay(buyPrice))
						return;
					SetItemCount(SkillsControl.Instance.BuySkill(itemIndex));
					EquipItem();
					break;
				case InventoryItemType.Upgrade:
					UpgradeItem();
					break;
			}
		}

		/// <summary>
		/// Upgrade button of a skill or an upgrade: the next level costs the price table's entry for
		/// the current level, and nothing is sold past the maximum level.
		/// </summary>
		public void UpgradeItem()
		{
			if (mIsShown)
				return;

			int level;
			float cost;
			switch (type)
			{
				case InventoryItemType.Upgrade:
					NewDataController data = NewDataController.Instance;
					level = data.GetUpgradesState(itemIndex);
					if (level >= InitController.InitData.GetUpgradeLevelCount(UpgradeIndex))
						return;
					cost = InitController.InitData.AskUpgradeCost(UpgradeIndex, level);
					if (cost < 0 || !Pay(cost))
						return;
					data.SetUpgradesState(itemIndex, level + 1);
					data.SaveUpgradesState(itemIndex);
					shop.EquipUpgrade(itemIndex, true);
					break;
				case InventoryItemType.Skill:
					level = SkillsControl.Instance.GetSkillUpgradeState(itemIndex);
					if (level >= InitController.InitData.GetSkillUpgradeLength(itemIndex))
						return;
					cost = InitController.InitData.AskSkillCost(itemIndex, level);
					if (cost < 0 || !Pay(cost))
						return;
					SkillsControl.Instance.SetSkillUpgradeState(itemIndex, level + 1);
					SkillsControl.Instance.SaveSkillUpgradeState(itemIndex);
					break;
				case InventoryItemType.Catapult:
					shop.UpgradeCatapult();
					return;
			}
			UpdateSkillsAndUpgradesUI();
		}

		/// <summary>
		/// Equips an item the player owns (a skill once its lock is off): catapults become the current
		/// catapult, the others go to their slot through the shop.
		/// </summary>
		public void EquipItem()
		{
			NewDataController data = NewDataController.Instance;
			switch (type)
			{
				case InventoryItemType.Catapult:
					if (data.GetCatapultState(itemIndex) == 0)
						return;
					data.SetCurrentCatapultType(itemIndex);
					data.SaveCurrentCatapultType();
					break;
				case InventoryItemType.Helmet:
					if (data.GetHelmetState(itemIndex) != 0)
						shop.EquipHelmet(itemIndex);
					break;
				case InventoryItemType.Shield:
					if (data.GetShieldState(itemIndex) != 0)
						shop.EquipShield(itemIndex);
					break;
				case InventoryItemType.Upgrade:
					if (data.GetUpgradesState(itemIndex) > 0)
						shop.EquipUpgrade(itemIndex, false);
					break;
				case InventoryItemType.Weapon:
					if (ProjectileControl.Instance.HasProjectile(itemIndex))
						shop.EquipProjectile(itemIndex);
					break;
				case InventoryItemType.Skill:
					if (!mIsShown)
						shop.EquipSkill(itemIndex);
					break;
			}
		}

		/// <summary>
		/// Level and count labels of skill and upgrade slots; purchaseProgression keeps the level for the saved data.
		/// </summary>
		public void UpdateSkillsAndUpgradesUI()
		{
			int maxLevel;
			switch (type)
			{
				case InventoryItemType.Skill:
					purchaseProgression = SkillsControl.Instance.GetSkillUpgradeState(itemIndex);
					SetItemCount(SkillsControl.Instance.skillCounts[itemIndex]);
					maxLevel = InitController.InitData.GetSkillUpgradeLength(itemIndex);
					break;
				case InventoryItemType.Upgrade:
					purchaseProgression = NewDataController.Instance.GetUpgradesState(itemIndex);
					maxLevel = InitController.InitData.GetUpgradeLevelCount(UpgradeIndex);
					break;
				default:
					return;
			}
			if (levelText != null)
				levelText.text = purchaseProgression + "/" + maxLevel;
			if (upgradeIndicator != null)
			{
				upgradeIndicator.Init(maxLevel);
				upgradeIndicator.ActivateIndicator(purchaseProgression);
			}
		}

		/// <summary>
		/// Spends the price and saves the balance; with too few coins nothing is bought and the item
		/// shakes, as the lock overlay does.
		/// </summary>
		bool Pay(float price)
		{
			if (NewDataController.Instance.SpendMoney(price))
			{
				NewDataController.Instance.SaveMoney();
				SoundMgr.Instance.PurchaseSound();
				shop.RefreshMoney();
				return true;
			}
			SoundMgr.Instance.NoCoinsSound(1f);
			ShopItem.ItemRoot.transform.DOShakePosition(0.5f, 10f, 10, 45f, false, true);
			return false;
		}
	}
}
