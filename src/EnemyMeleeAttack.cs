/*
 * Runs one melee enemy's attack on each swing: WarriorAttack first retargets through UpdateTarget,
 * then hits a standing spike wall, the tower door while off the tower, or the catapult crew once
 * on it. Progress is kept in one-way flags: MoveOnDoor sets IsUpgradeSpikeActive, MoveInsideTower
 * sets isInsideTower and ClimbOnTower sets isOnTower, after which the first two do nothing and
 * door hits stop. Start caches the CharacterLogic and UpgradesControl.Instance that the attack and
 * retarget paths read, so those paths rely on Start having run. Enabling and disabling the
 * component adds and removes its player-resurrection handler.
 */
using Logic;
using UnityEngine;

public class EnemyMeleeAttack : MonoBehaviour
{
    public CharacterLogic.Heading heading;
    
    public Transform wall;

    private CharacterLogic characterLogic;
    
    private UpgradesControl localUpgradesControl;

    public bool IsUpgradeSpikeActive = false;
    
    public bool isInsideTower = false;
    public bool isOnTower = false;

    private void OnEnable()
    {
        GlobalLogic.Instance.m_playerRessurected += OnPlayerResurrected;
    }

    private void OnDisable()
    {
        GlobalLogic.Instance.m_playerRessurected -= OnPlayerResurrected;
    }

    private void OnPlayerResurrected()
    {
        // UpdateTarget is handed to GlobalLogic as a callback; when it runs is up to
        // AwakeEnemiesAfterRessurection.
        GlobalLogic.Instance.AwakeEnemiesAfterRessurection(UpdateTarget);
    }

    public void MoveOnDoor(StickmanAnimationController stickmanAnimationController)
    {
        // Both guards make this one-shot per enemy, and it does nothing once the warrior is on the
        // tower.
        if (isOnTower) return;
        if (IsUpgradeSpikeActive) return;
        IsUpgradeSpikeActive = true;
        
        stickmanAnimationController.DestroySpikesToDoor();
    }

    public void MoveInsideTower(StickmanAnimationController stickmanAnimationController)
    {
        if (isOnTower) return;
        if (isInsideTower) return;
        isInsideTower = true;
        
        stickmanAnimationController.MoveWarriorInsideTower(true);
    }

    public void WarriorAttack()
    {
        // At game end the animator is switched off and the swing does nothing; UpdateTarget is
        // what switches it back on.
        if (GlobalLogic.Instance.IsGameFinished)
        {
            characterLogic.animationController.mAnimator.enabled = false;
            return;
        }
        
        UpdateTarget();
        
        
        // Only the freshly chosen target is checked for a spike wall, and without one the hit goes
        // straight to the door or tower branch below, which matches the branch used after the wall
        // falls.
        UpgradeSpikeWall upgradeSpikeWall = wall.GetComponent<UpgradeSpikeWall>();
        
        if (upgradeSpikeWall != null)
        {
            // A hit on a standing spike wall costs it 1 health and ends the swing, so door and
            // tower damage wait until it is destroyed.
            if (upgradeSpikeWall.HasSpikeWall)
            {
                upgradeSpikeWall.ReduceHealth(1f);
                return;
            }

            if (!isOnTower)
            {
                AttackTowerDoor();
                return;
            }
            NextAttackByTower();
        }
        else
        {
            if (!isOnTower)
            {
                AttackTowerDoor();
                return;
            }
            NextAttackByTower();
        }
    }
    
    public void ClimbOnTower()
    {
        if (isOnTower) return;
        isOnTower = true;
    }
    
    
    private void UpdateTarget()
    {
        // Unity's overloaded == makes this true for a destroyed object, which matters because this
        // can run from the resurrection callback.
        if (gameObject == null) return;
        if (!gameObject.activeSelf) return;
        
        
        characterLogic.animationController.mAnimator.enabled = true;
        if (localUpgradesControl.currentSpikeWall != null)
        {
            if (localUpgradesControl.currentSpikeWall.HasSpikeWall)
            {
                // While the spike wall stands it is the target, where the hit drains its health.
                wall = localUpgradesControl.currentSpikeWall.transform;
            }
            else
            {
                // Once the spike wall is gone, the warrior aims at the last spawned enemy; with
                // none spawned the old target stays.
                if(GlobalLogic.Instance.m_refs.shipSpawnerManager.spawnedShip != null)
                    wall = GlobalLogic.Instance.m_refs.shipSpawnerManager.spawnedShip.transform;
            }
        }
        else
        {
            // With no spike wall tracked by the upgrades control, the spawned ship is the target;
            // if there is none, the target is unchanged.
            if(GlobalLogic.Instance.m_refs.shipSpawnerManager.spawnedShip != null)
                wall = GlobalLogic.Instance.m_refs.shipSpawnerManager.spawnedShip.transform;
        }
    }

    private void AttackTowerDoor()
    {
        if (InitController.Instance.IsInGodMode()) return;
        // A door hit needs both the spike wall destroyed, per the animation controller, and
        // MoveOnDoor having run; each qualifying swing then takes 1 from the door until
        // towerDoorDestroyed is set.
        if (characterLogic.animationController.IsSpikeWallDestroyed() && IsUpgradeSpikeActive)
        {
            TowerLogic towerLogic = localUpgradesControl.currentTower;
            if (!towerLogic.towerDoorDestroyed)
                towerLogic.DamageOnTowerDoor(1f);
        }
    }

    void NextAttackByTower()
    {
        if (isOnTower)
        {
            TowerLogic towerLogic = localUpgradesControl.currentTower;
            towerLogic.passCatapult.OnWarriorHitCatapultEnemies();
            // When catapult slot 0 is dead and slot 1 alive, the character in the tower strikes
            // back 0.5 s later; the Length check keeps index 1 in range.
            if (towerLogic.passCatapult.m_charOnCatapult.Length > 1 &&
                towerLogic.passCatapult.m_charOnCatapult[0].isDead &&
                !towerLogic.passCatapult.m_charOnCatapult[1].isDead)
                this.RunDelayed(() =>
                {
                    // Checked again after the delay because the tower character may die within
                    // those 0.5 s.
                    if (!towerLogic.characterInTower.isDead)
                        towerLogic.characterInTower.animationController.WorriorAttackCatapultPlayers();
                }, 0.5f);
        }
    }

// Start is called before the first frame update
    void Start()
    {
        // These cached references are used by WarriorAttack, UpdateTarget and the tower methods.
        characterLogic = GetComponent<CharacterLogic>();
        localUpgradesControl = UpgradesControl.Instance;
        heading = characterLogic.heading;
    }
    
}
