using System.Collections.Generic;
using Logic;
using Model;
using UnityEngine;
using View;

/// <summary>
/// The battle's shop bar: the skill buttons (panels from firstSkillPanel on hold battle skill slots
/// 0, 1, 2...), the shield button, the resin slot, the pool of projectile fragments, and projectiles
/// lent to other shooters from ProjectileControl's catalogue.
/// </summary>
public class IngameShop : MonoBehaviour
{
    class PooledObject
    {
        public GameObject prefab;
        public GameObject instance;
    }

    public static IngameShop Instance;

    public IngameShopControls[] panels;
    public int firstSkillPanel = 3;
    /// <summary>
    /// Skill prefab of each battle skill slot, filled from SkillsControl; null for an empty slot.
    /// </summary>
    public GameObject[] slotSkillPrefabs;
    public IngameSkillControl shieldControl;
    public IngameResinControl resinControl;
    /// <summary>
    /// Fragment prefab of each ProjectileType, in the enum's order.
    /// </summary>
    public GameObject[] fragmentPrefabs;

    PvEShield shield;
    List<PooledObject> pool = new List<PooledObject>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        InitSkills();
        ReInitShield();
        if (resinControl != null)
            resinControl.InitSlot(InitController.InitData.GetResinIcon(0), InitController.InitData.GetResinActive(0), InitController.InitData.GetResinRecharge(0));
    }

    void InitSkills()
    {
        SkillsControl skills = SkillsControl.Instance;
        slotSkillPrefabs = new GameObject[skills.slotSkills.Length];
        for (int i = 0; i < slotSkillPrefabs.Length; i++)
        {
            int panel = firstSkillPanel + i;
            if (panel >= panels.Length || panels[panel] == null)
                continue;
            panels[panel].battleSlot = i;
            float recharge;
            skills.SetIngameSkill(i, panels[panel], out slotSkillPrefabs[i], out recharge);
        }
    }

    /// <summary>
    /// The skill of slot skillSlot was cast: one is used up and its button recharges.
    /// </summary>
    public void StartSkillRecharge(int skillSlot)
    {
        SkillsControl.Instance.UseSkill(skillSlot);
        int panel = firstSkillPanel + skillSlot;
        if (panel < panels.Length && panels[panel] != null)
            panels[panel].StartRecharge(SkillsControl.Instance.GetSkillCount(skillSlot));
    }

    /// <summary>
    /// Puts the equipped shield on the current catapult and sets up its button; after a revive the
    /// old shield is replaced.
    /// </summary>
    public void ReInitShield()
    {
        if (shield != null)
        {
            shield.DestroyShield();
            shield = null;
        }

        int index = NewDataController.Instance.GetCurrentShield();
        CatapultLogic catapult = GlobalLogic.Instance != null ? GlobalLogic.Instance.m_catapult : null;
        if (shieldControl != null)
            shieldControl.gameObject.SetActive(index > -1);
        if (index < 0 || catapult == null)
            return;

        UpgradeShopData upgradeShopData = InitController.InitData;
        GameObject prefab = upgradeShopData.GetShieldPrebab(index);
        shield = Instantiate(prefab, catapult.transform.position, Quaternion.identity).GetComponent<PvEShield>();
        shield.Init(catapult);
        if (shieldControl != null)
            shieldControl.InitSlot(upgradeShopData.GetShieldIcon(index), upgradeShopData.GetShieldActive(index), upgradeShopData.GetShieldRecharge(index));
    }

    /// <summary>
    /// Shield button: raises the shield for its active time, after which the button recharges and
    /// calls DisableShield.
    /// </summary>
    public void UseShield()
    {
        if (shield != null && shieldControl != null && shieldControl.SkillSlotClick())
            shield.Activate();
    }

    /// <summary>
    /// Weapon slot button: the catapult loads the projectile equipped in battle slot weaponSlot (the plain
    /// stone while the slot is empty or its projectiles are used up).
    /// </summary>
    public void ChooseProjectile(int weaponSlot)
    {
        GlobalLogic.Instance.ChangeProjectile(ProjectileControl.Instance.equippedProjectiles[weaponSlot]);
    }

    /// <summary>
    /// Resin button: while the slot is charged the tower pours resin on the warriors at its door.
    /// </summary>
    public void UseResin()
    {
        if (resinControl != null && resinControl.ResinSlotClick())
            UpgradesControl.Instance.currentTower.EnableResin(InitController.InitData.GetResinPrefab(0));
    }

    public void DisableShield()
    {
        if (shield != null)
            shield.Deactivate();
    }

    public GameObject GetFragmentFromPool(ProjectileType type)
    {
        return TakeFromPool(fragmentPrefabs[(int)type]);
    }

    /// <summary>
    /// A shot of catalogue entry catalogueIndex from ProjectileControl's pool; it stays under the pool when keepInPool is
    /// set.
    /// </summary>
    public GameObject BorrowProjectile(int catalogueIndex, bool keepInPool)
    {
        GameObject go = ProjectileControl.Instance.GetProjectile(catalogueIndex).gameObject;
        if (!keepInPool)
            go.transform.parent = null;
        return go;
    }

    /// <summary>
    /// Pooled fragments are idle while inactive; a fragment deactivates itself when done.
    /// </summary>
    GameObject TakeFromPool(GameObject prefab)
    {
        for (int i = pool.Count - 1; i >= 0; i--)
        {
            if (pool[i].instance == null)
            {
                pool.RemoveAt(i);
                continue;
            }
            if (pool[i].prefab == prefab && !pool[i].instance.activeSelf)
            {
                pool[i].instance.transform.parent = transform;
                pool[i].instance.SetActive(true);
                return pool[i].instance;
            }
        }
        GameObject go = Instantiate(prefab, transform);
        pool.Add(new PooledObject { prefab = prefab, instance = go });
        return go;
    }
}
