/*
 * Keeps the player's skill inventory in arrays: owned count per skill, upgrade level per skill,
 * and the skill index held by each battle slot. Changes are saved to PlayerPrefs under keys made
 * of a prefix and the skill or slot index. Start loads all three, and writes defaults (count 0,
 * slot -1, upgrade 0) for keys not yet stored. Slot-based methods first map a slot to its skill
 * index through slotSkills, so an empty slot's -1 must not reach them. In battle, a tap or
 * start-drag sets the press flags and spawns a drag icon, OnDragging moves the target area and
 * records castPosition, and the end-drag handlers call TryCastSkill, which spawns the slot's
 * prefab at that x.
 */
using UnityEngine;
using View;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Logic
{
	public class SkillsControl : MonoBehaviour
	{
 
		/// <summary>
		/// Set in Awake, so the object that woke last is the one other code reaches through
		/// Instance.
		/// </summary>
		public static SkillsControl Instance;
		/// <summary>
		/// Key prefixes: the skill or slot index is appended, so skill 3's count is stored under
		/// skillCountKey + 3.
		/// </summary>
		string skillCountKey = "skill_";
		string  skillSlotKey = "skillSlot_";
		string  skillUpgradeKey = "skillUpgrade_";

		public Sprite[] skillIcons;
		public GameObject[] skillPrefabs;
		/// <summary>
		/// Indexed by skill index, not by slot. Slot-based methods go through slotSkills first.
		/// </summary>
		public int[] skillCounts; //count of skills
		public float[] skillRechargeTimes;
		public PlayerSkillsType[] skillTypes;
		/// <summary>
		/// Holds one skill index per battle slot, or -1 for an empty slot; EquipSkill searches for
		/// that -1, and ClearSlot writes it.
		/// </summary>
		public int[] slotSkills; //индекс активноо скилла в слоте
		/// <summary>
		/// Indexed by skill index; slot-based readers such as GetUpgradeLevel go through slotSkills
		/// first.
		/// </summary>
		public int[] skillUpgradeStates; //улучшение скиллов
		/// <summary>
		/// -1 means no active slot; ClearSlot and FreeSkillSlot reset it when they free the slot it
		/// names.
		/// </summary>
		internal int activeSlot;
		public WaterWhirlpool currentWhirlpool;
		/// <summary>
		/// Open while a gesture runs: the tap and start-drag handlers set it, and the end-drag
		/// handlers clear it only after the drag passed dragThreshold.
		/// </summary>
		bool isSkillPressed;
		bool isDragging;
		/// <summary>
		/// Latch for ShowSkillArea: while it is true, ShowSkillArea does nothing, so the area is
		/// toggled once until a handler sets it back to false.
		/// </summary>
		bool isAreaShown;
		[HideInInspector]
		public Vector3 castPosition;
		Canvas canvas;
		/// <summary>
		/// Compared with dragDistance, which is a squared distance, so the pointer must be more
		/// than about 6.3 world units (the square root of 40) from the button.
		/// </summary>
		float dragThreshold = 40;
		float dragDistance;
		/// <summary>
		/// The icon copy that follows the pointer during a gesture; DisableFullScreenSpellIcon or
		/// DestroyDragIcon destroy it.
		/// </summary>
		UnityEngine.UI.Image dragIcon;
		/// <summary>
		/// Adds amount copies of skill skillIndex, 1 by default, and saves the new total. The total is returned
		/// so the caller can refresh its display.
		/// </summary>
		public int BuySkill(int skillIndex, int amount = 1)
		{

			skillCounts[skillIndex] +=amount;
			PlayerPrefs.SetInt(skillCountKey + skillIndex, skillCounts[skillIndex]);
			return skillCounts[skillIndex];
		}
		/// <summary>
		/// Spends one copy of the skill in slot slotIndex: the slot is mapped through slotSkills,
		/// then the count is lowered by one and saved. The slot must hold a skill index, because -1
		/// is not a valid index into skillCounts.
		/// </summary>
		public void UseSkill(int slotIndex)
		{

			skillCounts[slotSkills[slotIndex]]--;
			PlayerPrefs.SetInt(skillCountKey + slotSkills[slotIndex], skillCounts[slotSkills[slotIndex]]);
		}

		/// <summary>
		/// Opens a press without dragging: the drag handlers do nothing until OnStartDrag sets
		/// isDragging. Unlike OnStartDrag, it resets the area through SetSkillPosition rather than
		/// SetPosition.
		/// </summary>
		public void OnSkillTap(IngameShopControls skillButton)
		{

			isSkillPressed = true;
			isAreaShown = false;
			isDragging = false;
			GameMenuControl.Instance.skillActionArea.SetSkillPosition(Vector3.zero);
			CreateDragIcon(skillButton);
			SoundMgr.Instance.ButtonPress();
		}

		/// <summary>
		/// Slot-based counterpart of BuySkill: adds one to the skill held in the slot, saves it and
		/// returns the new count.
		/// </summary>
		public int BuySkillIngame(int slotIndex)
		{

			skillCounts[slotSkills[slotIndex]]++;
			PlayerPrefs.SetInt(skillCountKey + slotSkills[slotIndex], skillCounts[slotSkills[slotIndex]]);

			return skillCounts[slotSkills[slotIndex]];
		}

		/// <summary>
		/// Missing keys are written as 0 so later loads find them. Stored values pass through
		/// SetSkillUpgradeState, so a value outside 0 to the skill's upgrade length leaves the
		/// array entry unchanged.
		/// </summary>
		void LoadSkillUpgradeStates()
		{
			for (int i = 0; i < skillUpgradeStates.Length; i++)
			{
				if (!PlayerPrefs.HasKey(skillUpgradeKey + i))
				{
					PlayerPrefs.SetInt(skillUpgradeKey + i, 0);
					SetSkillUpgradeState(i, 0);
				}
				else
				{
					int skillUpgradeState = PlayerPrefs.GetInt(skillUpgradeKey + i);
					SetSkillUpgradeState(i, skillUpgradeState);
				}
			}
		}

		/// <summary>
		/// True only for RainOfBombs, RainOfStones and WaterWhirlpool; OnDraggingPreview shows the
		/// target area only for these.
		/// </summary>
		bool IsPreviewAreaSkill(PlayerSkillsType skillTypeToCheck)
		{

			if (skillTypeToCheck == PlayerSkillsType.RainOfBombs || skillTypeToCheck == PlayerSkillsType.RainOfStones ||
				 skillTypeToCheck == PlayerSkillsType.WaterWhirlpool)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public void GiveSkill(PlayerSkillsType skillTypeToGive, int amountToGive)
		{

			// This relies on the order of PlayerSkillsType matching the order of skillCounts.
			int count = (int)skillTypeToGive;
			// A zero or negative amount becomes 0, so the count is never lowered here but is still
			// saved.
			if (amountToGive <= 0)
			{ amountToGive = 0; }
			skillCounts[count] += amountToGive;
			PlayerPrefs.SetInt(skillCountKey + count, skillCounts[count]);
		}

		void Awake()
		{

			Instance = this;
			// -1 means no slot is active yet.
			activeSlot = -1;
		}

		public void DisableFullScreenSpellIcon()
		{
			if (dragIcon != null)
			{
				Destroy(dragIcon.gameObject);
			}
		}

		/// <summary>
		/// False for FullMapStorm, MegaShield and TowerHeal, so OnDragging shows no target area for
		/// them; every other type, None included, gives true.
		/// </summary>
		bool HasTargetArea(PlayerSkillsType skillTypeToCheck)
		{
			if (skillTypeToCheck == PlayerSkillsType.FullMapStorm || skillTypeToCheck == PlayerSkillsType.MegaShield || skillTypeToCheck == PlayerSkillsType.TowerHeal)
			{
				return false;
			}

			return true;
		}

		public void CheckSkillsPurchases()
		{
			// Loops over the sprite array's length, so skillIcons and skillCounts must be the same length.
			for (int i = 0; i < skillIcons.Length; i++)
			{
				// First run: the key is created with 0, so the stored count and the count in
				// memory agree.
				if (!PlayerPrefs.HasKey(skillCountKey + i))
				{
					PlayerPrefs.SetInt(skillCountKey + i, 0);
					skillCounts[i] = 0;

				}
				else
				{
					int count = PlayerPrefs.GetInt(skillCountKey + i);
					skillCounts[i] = count;
				}
			}
			for (int i = 0; i < slotSkills.Length; i++)
			{
				// A slot that was never saved is stored as -1, an empty slot.
				if (!PlayerPrefs.HasKey(skillSlotKey + i))
				{
					PlayerPrefs.SetInt(skillSlotKey + i, -1);
					slotSkills[i] = -1;
				}
				else
				{

					int index = PlayerPrefs.GetInt(skillSlotKey + i);
					slotSkills[i] = index;

				}
			}
			LoadSkillUpgradeStates();
		}
		/// <summary>
		/// A negative index, such as an empty slot's -1, gives null and does not touch the array.
		/// </summary>
		public Sprite GetSpriteByIndex(int skillIndex)
		{

			Sprite sp = null;
			if (skillIndex >= 0)
			{ sp = skillIcons[skillIndex]; }
			return sp;
		}

		/// <summary>
		/// Returns None only when slotIndex is greater than skillTypes.Length; otherwise the slot
		/// must hold a valid skill index, which then selects the type.
		/// </summary>
		public PlayerSkillsType GetSkillType(int slotIndex)
		{

			if (slotIndex > skillTypes.Length)
			{
				return PlayerSkillsType.None;
			}
			return skillTypes[slotSkills[slotIndex]];
		}

		/// <summary>
		/// Preview variant of OnDragging: it shows the area only for IsPreviewAreaSkill types,
		/// moves it with MoveToStrikePoint, and leaves castPosition unchanged.
		/// </summary>
		public void OnDraggingPreview(IngameShopControls skillButton)
		{

			if (isSkillPressed && isDragging)
			{
				//вычисляем точку удара в экран
				Vector3 c = new Vector3(GetPointerWorldPosition().x, 0, 0);
				// Squared distance from the button; it is compared with dragThreshold without
				// taking a root.
				dragDistance = (GetPointerWorldPosition() - skillButton.transform.position).sqrMagnitude;
				PlayerSkillsType cache = GetSlotSkillType(skillButton.battleSlot);
				//подняли/или перетащили в область боя
				if (dragDistance > dragThreshold)
				{
					if (IsPreviewAreaSkill(cache))
					{
						ShowSkillArea(true, skillButton.battleSlot, cache);
					}

					//Falling area needed
					GameMenuControl.Instance.skillActionArea.MoveToStrikePoint(c);
				}

				UpdateDragIconPosition();
			}
		}

		/// <summary>
		/// Returns -1 only when slotIndex is greater than skillUpgradeStates.Length; otherwise it
		/// reads the upgrade of the skill held in that slot.
		/// </summary>
		public  int GetSlotUpgradeLevel(int slotIndex)
		{

			if (slotIndex > skillUpgradeStates.Length)
			{
				return -1;
			}
			return skillUpgradeStates[slotSkills[slotIndex]];
		}

		/// <summary>
		/// Sets up the in-game button for slot slotIndex and returns its prefab and recharge time. An empty
		/// slot (-1) gives a null prefab, zero recharge and a None skill.
		/// </summary>
		public void SetIngameSkill(int slotIndex, IngameShopControls skillButton, out GameObject skillPrefab, out float rechargeTime)
		{

			// Every lookup below uses skill index slotContent, so all skill arrays and
			// ShopPrices.Instance.SkillData must share one index order.
			int slotContent = slotSkills[slotIndex];
			if (slotContent > -1)
			{
				skillPrefab = skillPrefabs[slotContent];
				skillButton.InitializeSkill(skillTypes[slotContent], skillIcons[slotContent], skillRechargeTimes[slotContent], skillCounts[slotContent],
					ShopPrices.Instance.SkillData[slotContent].BuyValue);
				rechargeTime = skillRechargeTimes[slotContent];
			}
			else
			{
				skillPrefab = null;
				skillButton.InitializeSkill(PlayerSkillsType.None, null, 0, 0, 0);
				rechargeTime = 0f;
			}
		}

		/// <summary>
		/// Same as CreateDragIcon but with a larger, non-uniform scale; OnSkillTapLarge uses it.
		/// </summary>
		void CreateLargeDragIcon(IngameShopControls skillButton)
		{
			canvas = GameMenuControl.Instance.dragIconCanvas;
			dragIcon = Instantiate(skillButton.skillIcon, GetPointerWorldPosition(), skillButton.skillIcon.transform.rotation, canvas.transform);
			dragIcon.transform.localScale = new Vector3(1458, 305, 1867);
		}

		/// <summary>
		/// Ignores states below 0 or above the length from GetSkillUpgradeLength. With a length of
		/// 5, states 0 to 5 are stored and 6 keeps the old value. It only changes memory;
		/// SaveSkillUpgradeState writes the value.
		/// </summary>
		public void SetSkillUpgradeState(int spellIndex, int state)
		{
			if (state >= 0 && state <= InitController.InitData.GetSkillUpgradeLength(spellIndex))
				skillUpgradeStates[spellIndex] = state;
		}

		/// <summary>
		/// Like SpawnSkill, but it reads the type through GetSlotSkillType and places the copy at a
		/// fixed z instead of 0.
		/// </summary>
		void SpawnSkillInBackground(int slotIndex, Vector3 spawnPoint)
		{

			GameObject prefab = IngameShop.Instance.slotSkillPrefabs[slotIndex];
			int upg = GetUpgradeLevel(slotIndex);
			PlayerSkillsType t = GetSlotSkillType(slotIndex);
			Vector3 pos = new Vector3(spawnPoint.x, prefab.transform.position.y, 1892);
			GameObject obj = Instantiate(prefab, pos, Quaternion.identity);
			obj.GetComponent<SkillsMain>().Init(upg, t, GameMenuControl.Instance.skillActionArea);
			if (obj.GetComponent<SkillsMain>().playerSkillType == PlayerSkillsType.WaterWhirlpool)
			{
				currentWhirlpool = obj.GetComponent<WaterWhirlpool>();
			}
		}

		/// <summary>
		/// Drops only the reference; the whirlpool object itself is not touched.
		/// </summary>
		public void ClearCurrentWhirlpool()
		{
			currentWhirlpool = null;
		}

		/// <summary>
		/// Puts skill index into the first empty slot, saves it and returns that slot. It returns
		/// -1 both when the skill already sits in some slot and when no slot is empty, and pers is
		/// not read. Example: with slotSkills {2, -1, -1}, index 2 gives -1, while index 4 fills
		/// slot 1 and returns 1.
		/// </summary>
		public int EquipSkill(int index, float pers)
		{

			int slot = -1;
			for (int i = 0; i < slotSkills.Length; i++)
			{
				if (slotSkills[i] == index)
				{
					return slot;
				}
			}
			for (int i = 0; i < slotSkills.Length; i++)
			{
				if (slotSkills[i] == -1)
				{
					slotSkills[i] = index;
					PlayerPrefs.SetInt(skillSlotKey + i, index);
					slot = i;
					break;
				}
			}
			return slot;
		}

		/// <summary>
		/// Same lookup as GetSlotUpgradeLevel; SpawnSkill passes its result into SkillsMain.Init.
		/// </summary>
		public int GetUpgradeLevel(int slot)
		{
			if (slot > skillUpgradeStates.Length)
			{
				return -1;
			}
			return skillUpgradeStates[slotSkills[slot]];
		}

		/// <summary>
		/// Casts only if the drag went past dragThreshold. A shorter drag destroys the icon but
		/// leaves isSkillPressed and isDragging set.
		/// </summary>
		public void OnEndDrag(IngameShopControls skillButton)
		{
			if (isSkillPressed)
			{
				if (isDragging)
				{
					PlayerSkillsType cache = GetSkillType(skillButton.battleSlot);
					if (dragDistance > dragThreshold)
					{
						//выставляем точку взрыва в экран
						TryCastSkill(skillButton);
						isAreaShown = false;
						// The area size is reset at the end of the frame rather than directly.
						// ShowSkillArea runs afterwards and only acts when isAreaShown is false.
						this.RunAtEndOfFrame(GameMenuControl.Instance.skillActionArea.ResetAreaSize);

						// Skills with a target area had it shown during OnDragging, so isAreaShown
						// was cleared above to let this call hide it.
						if (HasTargetArea(cache))
						{
							ShowSkillArea(false, skillButton.battleSlot, cache);
						}

						isDragging = false;
						isSkillPressed = false;
					}

					DisableFullScreenSpellIcon();
				}

			}
		}

		public int GetSkillUpgradeState(int skillIndex)
		{
			return skillUpgradeStates[skillIndex];
		}

		void TryCastSkill(IngameShopControls skillButton)
		{
			// Casts at most once per button: skillCast latches true. It also only casts while the
			// catapult is the player's (side Player1).
			if (skillButton.skillCast == false && GlobalLogic.Instance.m_catapult != null && GlobalLogic.Instance.m_catapult.gfx == Side.Player1)
			{
				skillButton.skillCast = true;

				IngameShop.Instance.StartSkillRecharge(skillButton.battleSlot);

				// castPosition is the cast position, the strike point set while the skill is dragged.
				SpawnSkill(skillButton.battleSlot, castPosition);
				TutorialManager.Instance.EndTutorial();
			}
		}

		/// <summary>
		/// Converts the mouse position through GlobalLogic's camera and sets z to 0, so icon
		/// positions and drag distances are measured in the 2D plane.
		/// </summary>
		Vector3 GetPointerWorldPosition()
		{

			Vector3 v = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(Input.mousePosition);
			v.z = 0;
			return v;
		}

		/// <summary>
		/// Count of the skill held in slot i; the slot must not be -1.
		/// </summary>
		public int GetSkillCount(int i)
		{
			return skillCounts[slotSkills[i]];
		}

		/// <summary>
		/// Writes the current count of slot i's skill back to PlayerPrefs and returns it; the count
		/// itself stays the same.
		/// </summary>
		public int SaveSlotSkillCount(int i)
		{
			skillCounts[slotSkills[i]] += 0;
			PlayerPrefs.SetInt(skillCountKey + slotSkills[i], skillCounts[slotSkills[i]]);

			return skillCounts[slotSkills[i]];
		}

		/// <summary>
		/// Opens a dragging gesture: the flags are reset so ShowSkillArea can act once and the drag
		/// handlers start moving the area.
		/// </summary>
		public void OnStartDrag(IngameShopControls skillButton)
		{
			isSkillPressed = true;
			isAreaShown = false;
			isDragging = true;
			GameMenuControl.Instance.skillActionArea.SetPosition(Vector3.zero);
			CreateDragIcon(skillButton);
			SoundMgr.Instance.ButtonPress();
		}

		/// <summary>
		/// The first call in a gesture toggles the area and sets isAreaShown; later calls do
		/// nothing until a handler clears the flag. When showing, the width comes from the upgrade
		/// of the skill in slot, so slot must hold a skill.
		/// </summary>
		void ShowSkillArea(bool show, int slot, PlayerSkillsType skillType)
		{
			if (isAreaShown == false)
			{
				GameMenuControl.Instance.skillActionArea.ToggleArea(show);
				isAreaShown = true;
				if (show)
				{
					int cache = skillUpgradeStates[slotSkills[slot]];
					GameMenuControl.Instance.skillActionArea.SetAreaWidth(cache, skillType);
				}
			}
		}

		/// <summary>
		/// Gives the same result as GetSkillType.
		/// </summary>
		public PlayerSkillsType GetSlotSkillType(int slotIndex)
		{

			if (slotIndex > skillTypes.Length)
			{
				return PlayerSkillsType.None;
			}
			return skillTypes[slotSkills[slotIndex]];
		}

		/// <summary>
		/// Copies the button's icon under the drag canvas at the pointer and keeps the copy in
		/// dragIcon.
		/// </summary>
		void CreateDragIcon(IngameShopControls skillButton)
		{
			canvas = GameMenuControl.Instance.dragIconCanvas;
			dragIcon = Instantiate(skillButton.skillIcon, GetPointerWorldPosition(), skillButton.skillIcon.transform.rotation, canvas.transform);
			dragIcon.transform.localScale = new Vector3(2, 2, 2);
		}

		public GameObject GetSkillPrefab(int skillIndex)
		{

			return skillPrefabs[skillIndex];
		}

		/// <summary>
		/// Preview counterpart of OnEndDrag: past dragThreshold it casts, schedules the area reset
		/// for the end of the frame, then clears both press flags.
		/// </summary>
		public void OnEndDragPreview(IngameShopControls skillButton)
		{
			if (isSkillPressed)
			{
				if (isDragging)
				{
					PlayerSkillsType cache = GetSkillType(skillButton.battleSlot);

					if (dragDistance > dragThreshold)
					{
						//выставляем точку взрыва в экран
						TryCastSkill(skillButton);

						isAreaShown = true;
						this.RunAtEndOfFrame(GameMenuControl.Instance.skillActionArea.ResetAreaSize);

						if (IsPreviewAreaSkill(cache))
						{
							ShowSkillArea(false, skillButton.battleSlot, cache);
						}

						isDragging = false;
						isSkillPressed = false;
					}
					DisableFullScreenSpellIcon();
				}
			}
		}
		/// <summary>
		/// Pushes every skill count to the shop buttons, then fills the three slot views. A slot
		/// holding a skill shows its icon and marks that skill's button as equipped; an empty slot
		/// is cleared. Buttons are indexed by skill index, so infoButtons needs an entry for each
		/// index found in slotSkills.
		/// </summary>
		public void ShowLoadedSkills(ShopSlot[] infoButtons, View.SkillSlotControl firstSlot, View.SkillSlotControl secondSlot, View.SkillSlotControl thirdSlot)
        {
			for (int i = 0; i < infoButtons.Length; i++)            
            {
				infoButtons[i].SetItemCount(skillCounts[i]);			
			}
			bool empty = true;
			if (slotSkills[0] > -1)
			{
				firstSlot.SetSprite(GetSpriteByIndex(slotSkills[0]));

				infoButtons[slotSkills[0]].isEquipped = true;
				empty = false;
			}
			if (empty)
			{
				firstSlot.ClearSlot();
			}
			empty = true;

			if (slotSkills[1] > -1)
			{
				secondSlot.SetSprite(GetSpriteByIndex(slotSkills[1]));
                infoButtons[slotSkills[1]].isEquipped = true;
				empty = false;

			}

			if (empty)
			{

				secondSlot.ClearSlot();
			}
			empty = true;

			if (slotSkills[2] > -1)
			{
				thirdSlot.SetSprite(GetSpriteByIndex(slotSkills[2]));
                infoButtons[slotSkills[2]].isEquipped = true;
                empty = false;

			}

			if (empty)
			{
				thirdSlot.ClearSlot();
			}
		}

		/// <summary>
		/// Copies entry i of pData into the count and upgrade arrays and saves both, as
		/// OverwriteSkillsData does, but writes the unlock flag under a ProjectileParticle key.
		/// isLocked true is stored as 0 and false as 1. The upgrade is taken as given, without the
		/// range check in SetSkillUpgradeState.
		/// </summary>
		public void OverwriteSkillsParticleData(int i,SkillsSavedData pData)
		{

			skillCounts[i] = pData.skillsData[i].skillCount;
			skillUpgradeStates[i] = pData.skillsData[i].skillUpgrade;
			PlayerPrefs.SetInt(skillCountKey + i, skillCounts[i]);
			SaveSkillUpgradeState(i);

			string pKey = "ProjectileParticle" + pData.skillsData[i].skillId;
			int pState = pData.skillsData[i].isLocked ? 0 : 1;
			PlayerPrefs.SetInt(pKey, pState);
		}

		/// <summary>
		/// True when at least one copy of skill index type is owned.
		/// </summary>
		public  bool HasBoughtProjectilsOfType(int type)
		{
			if (skillCounts[type] > 0)
			{
				return true;
			}
			return false;
		}

		void SpawnSkill(int slotIndex, Vector3 spawnPoint)
		{

			// The prefab comes from IngameShop's per-slot list rather than skillPrefabs, so that
			// list must have an entry for the slot.
			GameObject c = IngameShop.Instance.slotSkillPrefabs[slotIndex];
			int upg = GetUpgradeLevel(slotIndex);
			PlayerSkillsType d = GetSkillType(slotIndex);
			// The effect spawns at the pointer's x but keeps the prefab's own height. A whirlpool
			// is remembered in currentWhirlpool so it can be cleared later.
			Vector3 newPos = new Vector3(spawnPoint.x, c.transform.position.y, 0);
			GameObject obj = Instantiate(c, newPos, Quaternion.identity);
			obj.GetComponent<SkillsMain>().Init(upg, d, GameMenuControl.Instance.skillActionArea);
			if (obj.GetComponent<SkillsMain>().playerSkillType == PlayerSkillsType.WaterWhirlpool)
			{
				currentWhirlpool = obj.GetComponent<WaterWhirlpool>();
			}
		}

		/// <summary>
		/// Frees the slot in memory and in PlayerPrefs. It also drops activeSlot if that slot was the one
		/// stored there.
		/// </summary>
		public void ClearSlot(int slotIndex)
		{
			slotSkills[slotIndex] = -1;
			if (activeSlot == slotIndex)
			{
				activeSlot = -1;
			}
			PlayerPrefs.SetInt(skillSlotKey + slotIndex, -1);
		}

		/// <summary>
		/// While a drag is open and past dragThreshold, the area moves to the pointer's x and
		/// castPosition takes that point for TryCastSkill. The area is shown once for skills that
		/// have a target area.
		/// </summary>
		public void OnDragging(IngameShopControls skillButton)
		{
			if (isSkillPressed)
			{
				if (isDragging)
				{
					//вычисляем точку удара в экран
					Vector3 c = new Vector3(GetPointerWorldPosition().x, 0, 0);
					dragDistance = (GetPointerWorldPosition() - skillButton.transform.position).sqrMagnitude;
					PlayerSkillsType cache = GetSkillType(skillButton.battleSlot);
					//подняли/или перетащили в область боя
					if (dragDistance > dragThreshold)
					{
						if (HasTargetArea(cache) == true)
							ShowSkillArea(true, skillButton.battleSlot, cache);
						//Falling area needed
						GameMenuControl.Instance.skillActionArea.SetPosition(c);
						castPosition = c;
					}
					UpdateDragIconPosition();
				}
			}
		}

		/// <summary>
		/// Does the same as ClearSlot.
		/// </summary>
		public void FreeSkillSlot(int i)
		{
			slotSkills[i] = -1;
			if (activeSlot == i)
			{
				activeSlot = -1;
			}
			PlayerPrefs.SetInt(skillSlotKey + i, -1);
		}

		/// <summary>
		/// Saves count, upgrade level and isLocked paramm
		/// </summary>
		public  void OverwriteSkillsData(int i, SkillsSavedData pData)
		{

			skillCounts[i] = pData.skillsData[i].skillCount;
			skillUpgradeStates[i] = pData.skillsData[i].skillUpgrade;
			PlayerPrefs.SetInt(skillCountKey + i, skillCounts[i]);
			SaveSkillUpgradeState(i);

			string pKey = "unlockedShopSlot_Skill_" + pData.skillsData[i].skillId;
			int pState = pData.skillsData[i].isLocked ? 0 : 1;
			PlayerPrefs.SetInt(pKey, pState);
		}

		void UpdateDragIconPosition()
		{
			if (dragIcon != null)
			{
				dragIcon.transform.position = GetPointerWorldPosition();
			}
		}

		/// <summary>
		/// Copies slot choices from saved data into memory only; unlike EquipSkill, it writes
		/// nothing to PlayerPrefs. data.selectedSkills needs at least as many entries as
		/// slotSkills.
		/// </summary>
		public void SetCurrentSlots(SkillsSavedData data)
        {
			for (int i = 0; i < slotSkills.Length; i++)
			{
				slotSkills[i] = data.selectedSkills[i];
			}
		}

		public  float GetSkillRecharge(int skillIndex)
		{
			return skillRechargeTimes[skillIndex];
		}

		bool IsExcludedSkill(PlayerSkillsType skillTypeToCheck)
		{

			if (skillTypeToCheck == PlayerSkillsType.RainOfBombs || skillTypeToCheck == PlayerSkillsType.RainOfArrows ||
				skillTypeToCheck == PlayerSkillsType.TowerHeal)
			{
				return false;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Does the same as DisableFullScreenSpellIcon.
		/// </summary>
		public void DestroyDragIcon()
		{
			if (dragIcon != null)
			{
				Destroy(dragIcon.gameObject);
			}
		}

		/// <summary>
		/// Same result as ShowLoadedSkills: here the flag is true when the slot holds a skill, and
		/// the slot view is cleared when it is false.
		/// </summary>
		public  void SetLoadedSkills(ShopSlot[] infoButtons, View.SkillSlotControl firstSlot, View.SkillSlotControl secondSlot, View.SkillSlotControl thirdSlot)
		{
			for (int i = 0; i < infoButtons.Length; i++)
			{
				infoButtons[i].SetItemCount(skillCounts[i]);
			}
			bool empty = false;
			if (slotSkills[0] > -1)
			{
				firstSlot.SetSprite(GetSpriteByIndex(slotSkills[0]));

                infoButtons[slotSkills[0]].isEquipped = true;
				empty = true;
			}
			if (!empty)
			{
				firstSlot.ClearSlot();
			}
			empty = false;

			if (slotSkills[1] > -1)
			{
				secondSlot.SetSprite(GetSpriteByIndex(slotSkills[1]));

                infoButtons[slotSkills[1]].isEquipped = true;
				empty = true;
			}

			if (!empty)
			{

				secondSlot.ClearSlot();
			}
			empty = false;

			if (slotSkills[2] > -1)
			{
				thirdSlot.SetSprite(GetSpriteByIndex(slotSkills[2]));

                infoButtons[slotSkills[2]].isEquipped = true;
				empty = true;
			}

			if (!empty)
			{
				thirdSlot.ClearSlot();
			}
		}
		/// <summary>
		/// Loads the saved counts, slots and upgrades after Awake has set Instance.
		/// </summary>
		public void Start()
		{

			CheckSkillsPurchases();
		}

		/// <summary>
		/// Tap variant that uses the large drag icon and resets the area with SetPosition.
		/// </summary>
		public void OnSkillTapLarge(IngameShopControls skillButton)
		{
			isSkillPressed = true;
			isAreaShown = false;
			isDragging = false;
			GameMenuControl.Instance.skillActionArea.SetPosition(Vector3.zero);
			CreateLargeDragIcon(skillButton);
			SoundMgr.Instance.ButtonPress();
		}

		/// <summary>
		/// Does what Awake does.
		/// </summary>
		private void RegisterInstance()
		{
			Instance = this;
			activeSlot = -1;
		}

		/// <summary>
		/// Writes only the upgrade of skill i; SetSkillUpgradeState changes memory alone.
		/// </summary>
		public void SaveSkillUpgradeState(int i)
		{
			PlayerPrefs.SetInt(skillUpgradeKey + i, skillUpgradeStates[i]);
		}
	}
}
