/*
 * Runs one destructible tower in a 2D physics scene. Awake loads the tower's health numbers from
 * JSON, and Start then collects the child parts, sets the door health and the explosion threshold,
 * and initialises each part. Damage comes in three ways: door and lever hits drain a shared door
 * health pool, explosions and stone hits drain the threshold until the whole tower collapses, and
 * shooting queries pick a target part by a random linecast. Broken parts are tracked in a list so
 * that RecoverTower can restore a random subset. In the menu scene the parts are frozen, and
 * FallDownTower releases them again.
 */
using Logic;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class TowerLogic : MonoBehaviour
{
    /// <summary>
    /// Parts reported as broken, kept free of duplicates by AddBrokenPart and RemoveBrokenPart, and
    /// used by RecoverTower as the pool to repair.
    /// </summary>
    public List<TowerComponent> brokenParts = new List<TowerComponent>();
    public string fileName;
    public TextAsset JsonFile;
    public CatapultLogic passCatapult;
    public Transform ObjectPosition;
    public Transform resinStreamOne;
    public Transform resinStreamTwo;
    public Transform goldenResinPos;
    public Transform towerTopPoint;
    public BoxCollider2D towerDoorCollider;
    public GameObject resinCurrentObject;
    public Transform towerTargetRaycast;
    public GameObject resinFx;
    public CharacterLogic characterInTower;
    public Transform[] RandomTowerPosition;
    /// <summary>
    /// randomized position
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// Holds the door's maximum health once FetchLevelStartData has run, and serves as both the
    /// clamp ceiling and the reset value for currentDoorHealth.
    /// </summary>
    public float currentWorkTimer;
    /// <summary>
    /// Shared by DamageOnTowerDoor and DamageOnTowerLever, so hits on either one drain the same
    /// pool.
    /// </summary>
    public float currentDoorHealth;
    public bool towerDestroyed;
    public bool fallSideLeft;
    public bool towerDoorDestroyed;
    /// <summary>
    /// Remaining explosion resistance, loaded from the JSON in Start and reduced by each explosion
    /// or stone hit; the tower collapses once it reaches zero or below.
    /// </summary>
    public float kamikadzeForceHold;
    [Space(10)]
    public TowerPartsHp towerPartsHp;
    [HideInInspector]
    public TowerComponent[] allParts;
    public TowerComponent[] allTowerDoors;
    [HideInInspector]
    public ReferencesHolder references;

    public TowerComponent[] TowerPartsMenu;
    /// <summary>
    /// Cached in Awake, and used as the loop bound in ToggleMenuTower and FallDownTower.
    /// </summary>
    private int TowerPartsMenuLenght;
    private bool TowerMenuIsOn;

    /// <summary>
    /// Returns a new array snapshot, so callers cannot change the tracked list through it.
    /// </summary>
    public TowerComponent[] BrokenParts => brokenParts.ToArray();
    public bool HasCatapult => passCatapult != null;
    private void GetAllPieces()
    {
        // Unity's default overload skips inactive children, so parts that are disabled at this
        // point are not collected.
        allParts = GetComponentsInChildren<TowerComponent>();
    }

    private void CalculateTowerCriticalFactor()
    {
        kamikadzeForceHold = towerPartsHp.KamikadzeExplosionHoldFactor;
    }

    public void DestroyCurrentResinObject()
    {
        if (resinCurrentObject != null)
        {
            Destroy(resinCurrentObject);
        }
    }

    public void AddBrokenPart(TowerComponent brokenPart)
    {
        if (!brokenParts.Contains(brokenPart))
        {
            brokenParts.Add(brokenPart);
        }
    }
    public float GetCriticalFactor()
    {
        return towerPartsHp.CriticalPartFactor;
    }

    public void OnHitParticle(GameMaterials gameMaterial, Vector3 spawnPos)
    {
        // Wood is the fallback for any material the switch does not list.
        ParticleType type = ParticleType.Wood;

        switch (gameMaterial)
        {
            case GameMaterials.Wood:
                type = ParticleType.Wood;
                break;
            case GameMaterials.Stone:
                type = ParticleType.Stone;
                break;
            case GameMaterials.Metal:
                type = ParticleType.Metal;
                break;
        }

        ParticleManager.Instance.ShowParticle(type, spawnPos, Quaternion.identity, null);
    }

    public float GetPartHealth(GameMaterials part)
    {
        switch (part)
        {
            case GameMaterials.Wood:
                return towerPartsHp.WoodPartHp;
            case GameMaterials.Stone:
                return towerPartsHp.StonePartHp;
            case GameMaterials.Metal:
                return towerPartsHp.MetalPartHp;
            default:
                // Any material other than wood, stone or metal counts as having no health.
                return 0;
        }
    }
    private void DestroyAllComponents()
    {
        // Gives every collected part an upward push; scheduled by DestoyTowerChildPieces.
        for (int i = 0; i < allParts.Length; i++)
        {
            allParts[i].ForceUpUpperPartsFromExplosion();
        }
    }
    public void DestroyTowerByStoneSuperDamage(float dmg)
    {
        // Worked example: a hold factor of 50 and two hits of 30 leave 20 and then -10, so only
        // the second hit brings the tower down.
        SetCriticalFactor(dmg);
        if (kamikadzeForceHold <= 0)
        {
            // A stone collapse falls to the right and turns on the catapult's golden rain; an
            // explosion falls left and changes the catapult mass. Both paths need passCatapult to
            // be set (see HasCatapult).
            fallSideLeft = false;
            DestoyTowerChildPieces();
            passCatapult.EnableGoldenRainFromVideoAd();
            this.RunDelayed(DestroyAllParts, 0.1f);
        }
    }

    private void Awake()
    {
        references = Singleton<ReferencesHolder>.instance;
        TowerPartsMenuLenght = TowerPartsMenu.Length;
        // The health data must be loaded here, before Start, because FetchLevelStartData and
        // CalculateTowerCriticalFactor read it.
        LoadTowerPartsHp();
        ToggleMenuTower();
    }

    private IEnumerator Start()
    {
        // Setup waits until the end of the first frame, so the child parts and other objects have
        // already run their own Start before InitPart is called on them.
        yield return new WaitForEndOfFrame();
        GetAllPieces();
        FetchLevelStartData();
        CalculateTowerCriticalFactor();
        CalculateCriticalParts();
    }

    public void DamageOnTowerDoor(float dmg)
    {
        if (!towerDoorDestroyed)
        {
            currentDoorHealth -= dmg;
            // Keeps health between 0 and the door maximum. Example: 100 health and a hit of 150
            // gives 0, which destroys the door; towerDoorDestroyed then makes every later hit a
            // no-op.
            currentDoorHealth = Mathf.Clamp(currentDoorHealth, 0, currentWorkTimer); // where 0 min value, maxValue
            OnHitParticle(allTowerDoors[0].protectionMaterial, allTowerDoors[0].transform.parent.transform.position);

            SoundMgr.Instance.TreeChopSound();

            if (currentDoorHealth <= 0)
            {
                DestroyTowerPieceByPiece();
            }
        }
    }

    public void SetCatapult(CatapultLogic catapult)
    {
        passCatapult = catapult;
    }
    private void CalculateCriticalParts()
    {
        for (int i = 0; i < allParts.Length; i++)
        {
            if (allParts[i] != null)
            {
                allParts[i].InitPart();
            }
        }
    }

    #region DEBUG
    private void OnDrawGizmos()
    {
        // Needs at least two entries in RandomTowerPosition; draws the vertical span that the
        // shooting queries sample from.
        if (RandomTowerPosition[0] != null && RandomTowerPosition[1] != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(RandomTowerPosition[0].position, RandomTowerPosition[1].position);
        }
    }
    #endregion
    public void DamageOnTowerLever(float dmg)
    {
        if (!towerDoorDestroyed)
        {
            currentDoorHealth -= dmg;
            currentDoorHealth = Mathf.Clamp(currentDoorHealth, 0, currentWorkTimer);
            // The particle uses the material of the second door entry but is placed at the first
            // door's parent position.
            OnHitParticle(allTowerDoors[1].protectionMaterial, allTowerDoors[0].transform.parent.transform.position);
            SoundMgr.Instance.TreeToHit();

            if (currentDoorHealth <= 0)
            {
                DestroyTowerPieceByPiece();
            }
        }
    }
    public void DestroyTowerByExplosion(float dmg)
    {
        SetCriticalFactor(dmg);
        if (kamikadzeForceHold <= 0)
        {
            fallSideLeft = true;
            DestoyTowerChildPieces();
            passCatapult.SetMassOnExlpode();
            this.RunDelayed(DestroyAllParts, 0.1f);
        }
    }
    private void FetchLevelStartData()
    {
        // The door's maximum and current health both start from the JSON DoorHealth value.
        currentWorkTimer = GetTowerDoorsMaxHealth();
        currentDoorHealth = currentWorkTimer;
    }
    private void ClearDoorData()
    {
        // Brings the door back to full health and re-enables damage on it.
        towerDoorDestroyed = false;
        currentDoorHealth = currentWorkTimer;
    }

    /// <summary>
    /// When byForce is false, blocked parts are left out; when it is true, every broken part is
    /// eligible. The Shuffle extension reorders the candidates and Take keeps the first
    /// resultCount. Example: count 10 with 5 broken parts, 2 of them blocked, gives resultCount 5,
    /// but Take returns only the 3 unblocked parts.
    /// </summary>
    private List<TowerComponent> GetAvaliableTowerPartsForceRandom(int count, bool byForce = false)
    {
        var output = new List<TowerComponent>();
        for (int i = 0; i < brokenParts.Count; i++)
        {
            if (!byForce)
            {
                if (!brokenParts[i].isBlocked)
                {
                    output.Add(brokenParts[i]);
                }
            }
            else
            {
                output.Add(brokenParts[i]);
            }
        }

        output.Shuffle();

        int resultCount = 0;

        if (count > brokenParts.Count)
        {
            resultCount = brokenParts.Count;
        }
        else
        {
            resultCount = count;
        }

        return output.Take(resultCount).ToList();
    }
    /// <summary>
    /// A warrior placed on the tower hits all sides and is set to no collision with itself, while a
    /// player stickman hits only Player1 and keeps collisions. Both are registered with
    /// GlobalLogic.
    /// </summary>
    public void SetWorriorStickmanOnTower(CharacterLogic stickMan)
    {
        characterInTower = stickMan;
        characterInTower.ChangeLayerToPlayerLayer();
        characterInTower.hitCollidersLayerMask = Side.HitAll;
        characterInTower.SetNoCollisionWithMe();
        GlobalLogic.Instance.AddWarriorStickmanInTower(stickMan);
    }
    public void SetPlayerStickmanOnTower(CharacterLogic stickMan)
    {
        characterInTower = stickMan;
        characterInTower.ChangeLayerToPlayerLayer();
        characterInTower.hitCollidersLayerMask = Side.Player1;
        characterInTower.SetCollisionWithMe();
        GlobalLogic.Instance.AddWarriorStickmanInTower(stickMan);
    }
    public void MultipleWarriorStickmanDeathOnTower()
    {
        // Skips an empty slot or a character that is already dead, so the death and the removal
        // happen only once per character.
        if (characterInTower != null && !characterInTower.isDead)
        {
            characterInTower.StickmanDeath();
            GlobalLogic.Instance.RemoveWarriorStickmanFromTower(characterInTower);
        }
    }
    public void EnableResin(GameObject resinTowerObject)
    {
        // Adds no resin after the tower has fallen. The new instance replaces resinCurrentObject,
        // gets both stream positions and is handed the door collider.
        if (!towerDestroyed)
        {
            GameObject go = Instantiate(resinTowerObject, ObjectPosition.position, ObjectPosition.rotation);
            resinCurrentObject = go;
            TowerResin towerResin = go.GetComponent<TowerResin>();
            towerResin.SetStreamPositions(resinStreamOne.position, resinStreamTwo.position);
            towerResin.GetCollider(towerDoorCollider);
        }
    }
    public TowerComponent DealShootDmgSideRight(GameObject particlePref)
    {
        TowerComponent output = null;

        // Picks a random height between the two anchors at the second anchor's x, then casts a
        // line to it from GlobalLogic's left catapult slot. Only hits tagged TowerPart count.
        float Ygen = Random.Range(RandomTowerPosition[1].position.y, RandomTowerPosition[0].position.y);
        pos = new Vector3(RandomTowerPosition[1].position.x, Ygen);

        RaycastHit2D[] hit = Physics2D.LinecastAll(GlobalLogic.Instance.catapultSlotDirectionLeft.transform.position, pos);
        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].collider.gameObject.CompareTag("TowerPart"))
            {
                TowerComponent part = hit[i].collider.gameObject.GetComponent<TowerComponent>();

                // When the first tagged part belongs to a destroyed tower, the given particle
                // object is destroyed and null is returned, so no damage is dealt.
                if (part.towerLogic.towerDestroyed)
                {
                    Destroy(particlePref);
                    return null;
                }
                else
                {
                    output = part;
                }
                return output;
            }
        }
        return null;
    }
    public TowerComponent GetFirstLineTowerTarget(GameObject particlePref)
    {
        TowerComponent output = null;

        // Same query as DealShootDmg: a random height on the first anchor's x.
        float Ygen = Random.Range(RandomTowerPosition[0].position.y, RandomTowerPosition[1].position.y);
        pos = new Vector3(RandomTowerPosition[0].position.x, Ygen);

        RaycastHit2D[] hit = Physics2D.LinecastAll(GlobalLogic.Instance.catapultSlotDirectionLeft.transform.position, pos);
        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].collider.gameObject.CompareTag("TowerPart"))
            {
                TowerComponent part = hit[i].collider.gameObject.GetComponent<TowerComponent>();

                if (part.towerLogic.towerDestroyed)
                {
                    Destroy(particlePref);
                    return null;
                }
                else
                {
                    output = part;
                }
                return output;
            }
        }
        return null;
    }
    public void ClimbOnTower(float duration, EnemyMeleeAttack attack)
    {
        // Every check runs when the delay ends, not when it is called, so the state may have
        // changed since. Because a single dead catapult character returns early, the flip below
        // runs only when there is more than one character on the catapult and the first one is
        // dead.
        this.RunDelayed(() =>
        {
            if (passCatapult.isIceMassiveRewarded)
            {
                return;
            }
            if (passCatapult.m_charOnCatapult.Length == 1 && passCatapult.m_charOnCatapult[0].isDead)
            {
                return;
            }
            if (towerDestroyed)
            {
                return;
            }
            if (characterInTower != null)
            {
                attack.ClimbOnTower();
                characterInTower.gameObject.SetActive(true);
                if (passCatapult.m_charOnCatapult[0].isDead)
                {
                    characterInTower.animationController.FlipStickman();
                }
            }
        }, duration);
    }
    public void DestroyResin()
    {
        if (resinCurrentObject != null)
        {
            Destroy(resinCurrentObject);
        }
    }
    private void DestroyAllParts()
    {
        // Removes the resin first, then destroys every collected part.
        DestroyCurrentResinObject();
        for (int i = 0; i < allParts.Length; i++)
        {
            allParts[i].DestroyPart(false, false);
        }
    }
    public void TowerDestroyed()
    {
        // The guard makes the tower-destroy event and the statistics save run only once per tower.
        if (towerDestroyed)
        {
            return;
        }
        EventManager.OnTowerDestroy();
        towerDestroyed = true;
        DestroyCurrentResinObject();
        StatisticsManager.instance.SaveTowerDestroyedCount();
    }
    /// <summary>
    /// Schedules the upward push through RunDelayed with a 0.1 delay. The collapse paths schedule
    /// DestroyAllParts with the same delay.
    /// </summary>
    private void DestoyTowerChildPieces()
    {
        this.RunDelayed(DestroyAllComponents, 0.1f);
    }

    /// <summary>
    /// Samples a point at RandomTowerPosition[0]'s x and returns the first TowerPart in the
    /// linecast results, or null if none is found or that part's tower has already fallen.
    /// </summary>
    public TowerComponent DealShootDmg(GameObject particlePref)
    {
        TowerComponent output = null;

        float Ygen = Random.Range(RandomTowerPosition[0].position.y, RandomTowerPosition[1].position.y);
        pos = new Vector3(RandomTowerPosition[0].position.x, Ygen);

        RaycastHit2D[] hit = Physics2D.LinecastAll(GlobalLogic.Instance.catapultSlotDirectionLeft.transform.position, pos);
        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].collider.gameObject.CompareTag("TowerPart"))
            {
                TowerComponent part = hit[i].collider.gameObject.GetComponent<TowerComponent>();

                if (part.towerLogic.towerDestroyed)
                {
                    Destroy(particlePref);
                    return null;
                }
                else
                {
                    output = part;
                }
                return output;
            }
        }

        return null;
    }
    public float GetCriticalPartFactor()
    {
        return towerPartsHp.CriticalPartFactor;
    }
    public void KillStickmanWarriorOnTower()
    {
        if (characterInTower != null && !characterInTower.isDead)
        {
            characterInTower.StickmanDeath();
            GlobalLogic.Instance.RemoveWarriorStickmanFromTower(characterInTower);
        }
    }
    public void EnableGoldenResin(GameObject resinTowerObject)
    {
        if (!towerDestroyed)
        {
            GameObject go = Instantiate(resinTowerObject, ObjectPosition.position, ObjectPosition.rotation);
            resinCurrentObject = go;
            TowerResin goldenResin = go.GetComponent<TowerResin>();
            goldenResin.SetStreamPositions(resinStreamOne.position, resinStreamTwo.position);
            goldenResin.GetCollider(towerDoorCollider);
        }
    }
    private void LoadTowerPartsHp()
    {
        if (JsonFile != null)
        {
            if (string.IsNullOrEmpty(JsonFile.text))
            {
                return;
            }
            towerPartsHp = JsonConvert.DeserializeObject<TowerPartsHp>(JsonFile.text);
        }
    }
    public void RecoverTower(int count, int muCount)
    {
        // With no broken parts there is nothing to repair, and the door is not reset either.
        if (brokenParts.Count <= 0)
        {
            return;
        }

        List<TowerComponent> availableComponents;

        // Below 5, only unblocked parts are repaired and the door is refilled only if it still
        // stands. At 5 or more, blocked parts are included, the door is always reset and every
        // menu part is healed. Example: count 3 with 5 unblocked broken parts repairs 3 random
        // ones.
        if (muCount < 5)
        {
            availableComponents = GetAvaliableTowerPartsForceRandom(count);

            if (!towerDoorDestroyed)
            {
                ClearDoorData();
            }
        }
        else
        {
            availableComponents = GetAvaliableTowerPartsForceRandom(count, true);
            ClearDoorData();
            RecoverAllTowerPieces();
        }

        for (int i = 0; i < availableComponents.Count; i++)
        {
            availableComponents[i].RecoverPart();
        }
    }

    private void DestroyTowerPieceByPiece()
    {
        // The flag is set before the loop, so door hits that arrive while the doors are being
        // destroyed are ignored.
        towerDoorDestroyed = true;
        for (int i = 0; i < allTowerDoors.Length; i++)
        {
            if (allTowerDoors[i] != null)
            {
                // maxHealth is zeroed before DestroyPart is called on each door.
                allTowerDoors[i].maxHealth = 0;
                allTowerDoors[i].DestroyPart(true, true);
            }
        }
    }

    private void RecoverAllTowerPieces()
    {
        // Heals only the parts listed in TowerPartsMenu, not everything in allParts.
        for (int i = 0; i < TowerPartsMenu.Length; i++)
        {
            if (TowerPartsMenu[i] != null)
            {
                TowerPartsMenu[i].HealPart();
            }
        }
    }
    /// <summary>
    /// функция превращает обьекты в недвижимые
    /// </summary>
    public void ToggleMenuTower()
    {
        // Does nothing outside the menu scene. Inside it, each listed part gets a static body with
        // its polygon collider off, so the menu tower stands still.
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            TowerMenuIsOn = true;
            for (int i = 0; i < TowerPartsMenuLenght; i++)
            {
                if (TowerPartsMenu[i] != null)
                {
                    TowerPartsMenu[i].gameObject.isStatic = true;
                    if (TowerPartsMenu[i].body != null)
                    {
                        TowerPartsMenu[i].body.bodyType = RigidbodyType2D.Static;
                    }
                    if (TowerPartsMenu[i].polygonCollider != null)
                    {
                        TowerPartsMenu[i].polygonCollider.enabled = false;
                    }
                    resinFx.SetActive(true);
                }
            }
        }
    }
    public void FallDownTower()
    {
        // Reverses ToggleMenuTower's physics in the menu scene: bodies become dynamic and
        // colliders are switched back on, so the parts can fall.
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            TowerMenuIsOn = false;
            for (int i = 0; i < TowerPartsMenuLenght; i++)
            {
                if (TowerPartsMenu[i] != null)
                {
                    TowerPartsMenu[i].gameObject.isStatic = true;
                    if (TowerPartsMenu[i].body != null)
                    {
                        TowerPartsMenu[i].body.bodyType = RigidbodyType2D.Dynamic;
                    }
                    if (TowerPartsMenu[i].polygonCollider != null)
                    {
                        TowerPartsMenu[i].polygonCollider.enabled = true;
                    }
                    resinFx.SetActive(false);
                }
            }
        }
    }
    private void SetCriticalFactor(float dmg)
    {
        // Each hit lowers the remaining threshold by the full damage amount; the collapse check
        // happens in the caller.
        kamikadzeForceHold -= dmg;
    }
    private float GetTowerDoorsMaxHealth()
    {
        return towerPartsHp.DoorHealth;
    }

    #region Editor Cheat
    public void DestroyCriticalPartCheat()
    {
        // Collects critical parts that are not set to destroy themselves, then deals a large hit
        // to one of them chosen at random.
        List<TowerComponent> availableComponents = new List<TowerComponent>();
        for (int i = 0; i < allParts.Length; i++)
        {
            if (allParts[i] != null)
            {
                TowerComponent part = allParts[i];
                if (part.isCritical && !part.autoDestroy)
                {
                    availableComponents.Add(part);
                }
            }
        }

        int id = UnityEngine.Random.Range(0, availableComponents.Count - 1);
        availableComponents[id].DealDamage(10000f, Vector3.zero, true);

    }
    #endregion

    public void WarriorStickmanDeathOnTower()
    {
        if (characterInTower != null && !characterInTower.isDead)
        {
            characterInTower.StickmanDeath();
            GlobalLogic.Instance.RemoveWarriorStickmanFromTower(characterInTower);
        }
    }

    public void RemoveBrokenPart(TowerComponent brokenPart)
    {
        if (brokenParts.Contains(brokenPart))
        {
            brokenParts.Remove(brokenPart);
        }
    }

    public void DestoryResin()
    {
        if (resinCurrentObject != null)
        {
            Destroy(resinCurrentObject);
        }
    }

    /// <summary>
    /// Health data read from the JSON asset: health per material, the critical part factor, the
    /// door's maximum health and the starting explosion threshold.
    /// </summary>
    [Serializable]
    public class TowerPartsHp
    {
        public float WoodPartHp;
        public float StonePartHp;
        public float MetalPartHp;
        public float CriticalPartFactor;
        public float DoorHealth;
        public float KamikadzeExplosionHoldFactor;
    }
}
