/*
 * Base for skill effects spawned by SkillsControl. After Instantiate, Init stores the skill type,
 * the upgrade level in uhu, the shared SkillArea and the multi-kill gold bonus. Rain skills also
 * get a projectile count in uhv and a pool of indices 0 to uhv-1, which derived classes draw from
 * with GetRandomFreeIndex and remove with RemoveFreeIndex. KillShip counts the distinct ships one
 * cast kills and pays a bonus for kills after the first. Helpers compute a ballistic launch
 * velocity and destroy the object after ten seconds, except for a whirlpool.
 */
using System.Collections.Generic;
using UnityEngine;
using View;

public abstract class SkillsMain : MonoBehaviour
{

    public GameObject skillProjectilePrefab;
    [HideInInspector]
    public PlayerSkillsType playerSkillType;
    protected SkillArea effectArea;
    /// <summary>
    /// Projectile indices not yet used; filled by FillFreeIndices during Init.
    /// </summary>
    List<int> freeIndices = new List<int>();
    /// <summary>
    /// Ships killed by this skill
    /// </summary>
    internal List<int> killedShipIds;
    /// <summary>
    /// Gold paid for each extra kill, read from GameBalance in Init.
    /// </summary>
    int multiKillBonusGold;
    int maxMultiKillCount = 3; //Maximum payouts count for multi kill

    /// <summary>
    /// Holds the upgrade level passed to Init; GetProjectileCount reads it.
    /// </summary>
    protected int uhu
    {
        get;

        set;
    }

    /// <summary>
    /// Set to the projectile count for rain skills only, and stays 0 otherwise.
    /// </summary>
    protected int uhv
    {
        get;

        set;
    }

    /// <summary>
    /// Init must run before KillShip, because killedShipIds is only created here. Only the rain skills get a
    /// pool of projectile indices.
    /// </summary>
    public void Init(int upgradeLevel, PlayerSkillsType skillType, SkillArea area)
    {

        playerSkillType = skillType;
        uhu = upgradeLevel;
        effectArea = area;
        killedShipIds = new List<int>();
        multiKillBonusGold = GameBalance.data.MULTI_KILL_BONUS_GOLD;
        if (IsRainSkill())
        {
            uhv = GetProjectileCount(skillType);
            FillFreeIndices();
        }
    }

    /// <summary>
    /// Maps the upgrade level in uhu, 0 to 5, to a projectile count for each rain skill; for
    /// example, RainOfStones at level 2 gives 7. Any other level or skill type falls through to 0,
    /// which leaves the index pool empty.
    /// </summary>
    int GetProjectileCount(PlayerSkillsType sType)
    {
        switch (sType)
        {
            case PlayerSkillsType.RainOfArrows:
                if (uhu == 0)
                {
                    return 5;
                }
                else if (uhu == 1)
                {
                    return 6;
                }
                else if (uhu == 2)
                {
                    return 7;
                }
                else if (uhu == 3)
                {
                    return 8;
                }
                else if (uhu == 4)
                {
                    return 9;
                }
                else if (uhu == 5)
                {
                    return 10;
                }
                break;

            case PlayerSkillsType.RainOfFireArrows:
                if (uhu == 0)
                {
                    return 3;
                }
                else if (uhu == 1)
                {
                    return 4;
                }
                else if (uhu == 2)
                {
                    return 5;
                }
                else if (uhu == 3)
                {
                    return 7;
                }
                else if (uhu == 4)
                {
                    return 8;
                }
                else if (uhu == 5)
                {
                    return 10;
                }
                break;

            case PlayerSkillsType.RainOfStones:
                if (uhu == 0)
                {
                    return 3;
                }
                else if (uhu == 1)
                {
                    return 5;
                }
                else if (uhu == 2)
                {
                    return 7;
                }
                else if (uhu == 3)
                {
                    return 8;
                }
                else if (uhu == 4)
                {
                    return 9;
                }
                else if (uhu == 5)
                {
                    return 10;
                }
                break;

            case PlayerSkillsType.RainOfBombs:
                if (uhu == 0)
                {
                    return 3;
                }
                else if (uhu == 1)
                {
                    return 4;
                }
                else if (uhu == 2)
                {
                    return 4;
                }
                else if (uhu == 3)
                {
                    return 5;
                }
                else if (uhu == 4)
                {
                    return 5;
                }
                else if (uhu == 5)
                {
                    return 6;
                }
                break;
        }

        return 0;
    }

    /// <summary>
    /// The four rain types are the only ones that Init gives a projectile pool.
    /// </summary>
    protected bool IsRainSkill()
    {
        if (playerSkillType == PlayerSkillsType.RainOfArrows || playerSkillType == PlayerSkillsType.RainOfFireArrows || playerSkillType == PlayerSkillsType.RainOfStones ||
            playerSkillType == PlayerSkillsType.RainOfBombs)
        {
            return true;
        }

        return false;
    }

    protected void FillFreeIndices()
    {
        for (int i = 0; i < uhv; i++)
        {
            freeIndices.Add(i);
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so a is a valid position whenever
    /// Count is above zero; an empty pool gives -1.
    /// </summary>
    protected int GetRandomFreeIndex()
    {
        int a = Random.Range(0, freeIndices.Count);
        if (freeIndices.Count > 0)
        {
            return freeIndices[a];
        }

        return -1;
    }

    protected void RemoveFreeIndex(int projectileIndex)
    {
        // Removes that value from the pool, so it cannot be drawn again.
        freeIndices.Remove(projectileIndex);
    }

    public void KillShip(ShipMain killedShip)
    {

        // Counts kills only in Single game mode, and tells ships apart by their GameObject
        // instance ID, so a ship hit twice counts once.
        if (Logic.NewDataController.Instance.GetGameMode() == GameMode.Single)
        {
            int c = killedShip.gameObject.GetInstanceID();
            if (!killedShipIds.Contains(c))
            {
                // With maxMultiKillCount 3, the second and third distinct ships each pay
                // multiKillBonusGold, and the popup gets 1, then 2. The first ship, and any ship
                // from the fourth on, pays nothing.
                if (killedShipIds.Count > 0 && killedShipIds.Count < maxMultiKillCount)
                {

                    Logic.GlobalLogic.Instance.AddCoins(multiKillBonusGold);
                    Logic.GameMenuControl.Instance.PopupBonusKill(killedShipIds.Count);
                }
                killedShipIds.Add(c);
            }
        }
    }

    /// <summary>
    /// Returns a launch velocity that reaches offset targetOffset at the given launch angle under 2D gravity,
    /// from v² = d·g / sin(2θ). For example, with d = 10, g = 9.81 and θ = 45°, v is about 9.9.
    /// </summary>
    protected Vector3 CalculateLaunchVelocity(Vector3 targetOffset, float angle)
    {

        float heightOffset = targetOffset.y;      // store y offset
        targetOffset.y = 0;
        float distance = targetOffset.magnitude;      // get distance between the origin and the target

        float radians = angle * Mathf.Deg2Rad;    // degrees to radians

        // The vector now rises at the launch angle; its length is rescaled below, so only its
        // direction matters.
        targetOffset.y = distance * Mathf.Tan(radians);    // initialize the firing speed (vy)

        // Adds the horizontal equivalent of a target above or below the launch point; with
        // heightOffset 0, distance stays the same.
        distance += heightOffset / Mathf.Tan(radians);    // initialize the firing speed (vx)


        float speed = Mathf.Sqrt(distance * Physics2D.gravity.magnitude / Mathf.Sin(2 * radians)); // initialize final speed
        return speed * targetOffset.normalized; // return final speed
    }

    protected void ScheduleSelfDestroy()
    {
        // A whirlpool is left alive here; SkillsControl holds it in currentWhirlpool.
        if (playerSkillType != PlayerSkillsType.WaterWhirlpool)
        Destroy(this.gameObject, 10);
    }
}
