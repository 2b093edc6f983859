/*
 * Drives a stickman enemy's Animator through its exit from a ship: a decision to jump, the jump
 * itself, then landing in water (swimming, or drowning if the ship is scrapped), and for warriors
 * the walk past the spike wall and door and into the tower. GetDecision raises
 * OnAnimationDecision, which Start subscribes to PickDecisionAnimation; that handler picks a
 * per-type method through GetAnimationAction, and those methods call PlayJumpingAnimation to set a
 * jump parameter to a randomly chosen clip index. mAnimationTriggered and mJumpStarted record that
 * a jump was launched, and mOnWaterWasUsed keeps the water reaction in OnWaterCollision and
 * OnGameOverAnimationPlay to a single run. Start fills every cached component reference, so no
 * decision or water event can be handled before it has run.
 */
using Logic;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Controls the stickman animation states and triggers based on the game events.
/// </summary>
public class StickmanAnimationController : MonoBehaviour
{
    /// <summary>
    /// GetAnimationAction maps each of these to a handler except Submariner and Static, which get
    /// no handler; Static is also rejected early by GetDecision, PickDecisionAnimation and
    /// OnWaterCollision.
    /// </summary>
    public enum Animations { Archer, Rower, Cannoneer, Submariner, KamikadzeRower, Warrior, Static } // Static: Stickman that doesn't play any attack animation.
    public enum StickmanJumpAnimation { JumpHigh, JumpLow }

    // Events
    public delegate void StickmanAnimationDecision(bool playimmediately);
    /// <summary>
    /// Start subscribes PickDecisionAnimation and OnDisable or UnsubscribeDecision removes it;
    /// GetDecision only raises the event while it has a subscriber.
    /// </summary>
    public event StickmanAnimationDecision OnAnimationDecision;

    private StickmanAnimatorBehaviour mStickmaAnimatorBehavior;
    public Animations mCurrentAnimation;
    public StickmanJumpAnimation mTargetJumpType;
    public Transform mSetParentOnWaterAnimation;
    public ScareTrigger mScareTriggerControl;
    public StickmanAnimationController mLinkedStickman;
    public RuntimeAnimatorController mTowerAnimatorController;
    [HideInInspector]
    public CharacterLogic mStMainLogic;
    private EnemyAimingD mAimController;
    private StickmanSwimController mStickmanSwimController;
    /// <summary>
    /// Used by WarriorAnimation as the delay, in seconds, before AttachCastleSortGroup runs after a
    /// warrior's jump.
    /// </summary>
    public float mAnimationSpeedModifier = 0.5f;
    public CannonMain mCannonRef;
    public Action mStickmanAnimationAction;
    public ShipMain mShipRef;

    private SortingGroup mLayerSortingGroup;
    public Animator mAnimator;
    /// <summary>
    /// Rolled once in Start between the balance minimum and maximum; TryTriggerBaselOrder compares
    /// an integer roll of 0 to 99 against it, so 30 gives a 30 in 100 chance to jump.
    /// </summary>
    private float mScarePercentage;
    [HideInInspector]
    public bool mIsAfterShooting;
    public bool mAnimationTriggered;
    /// <summary>
    /// Set at the end of a water reaction so the guard at the top of OnWaterCollision and
    /// OnGameOverAnimationPlay stops any later call.
    /// </summary>
    private bool mOnWaterWasUsed;
    /// <summary>
    /// Holds the last jump decision; only ArcherAnimation reads it, right after setting it.
    /// </summary>
    private bool mIsJumpingNow;
    public bool mJumpStarted;
    public bool mSetParentAfterJump;
    private bool mIsCloseToWater;
    private Rigidbody2D mRigitBodyReference;
    private bool mIsPipPoolAnimation;
    [HideInInspector]
    public EnemyMeleeAttack mEnemyMeleeAttack;
    private Vector3 mCannoeerStartPos;
    /// <summary>
    /// Copied from GetDecision before the event fires; ArcherAnimation reads it to skip the random
    /// scare roll and jump at once.
    /// </summary>
    private bool mPlayImmediately;
    /// <summary>
    /// Exclusive upper bounds for the integer Random.Range calls in GetRandomJumpAnimation, so 4
    /// yields clip indices 1 to 3.
    /// </summary>
    private int mHighJumpCounter = 4;
    private int mGroundJumpCounter = 4;

    [HideInInspector]
    public bool isHiding;

    /// <summary>
    /// Water reaction reached from OnDeactivateObject for types other than rowers and cannoneers.
    /// It runs the same steps as OnWaterCollision: sound, sorting, then drown or swim, then marks
    /// the water as used.
    /// </summary>
    private void OnGameOverAnimationPlay()
    {
        if (mOnWaterWasUsed)
            return;

        if (mStMainLogic.mRigidRef[1].velocity.magnitude > 995f)
            SoundMgr.Instance.FallInWater(519f);

        if (mCurrentAnimation == Animations.Cannoneer)
        {
            mOnWaterWasUsed = true;
            return;
        }
        if (mShipRef == null)
            return;
        // Set before the death check, so a dead stickman is still flagged as coming out of the
        // water.
        mStMainLogic.IsMakingComingOutWaterNow = true;
        if (IsStickmanDead())
            return;

        // Moves the stickman to the Front sorting layer before either the drown or the swim branch
        // runs.
        AttachCastleSortGroup();

        // Check if the ship was destroyed, then stickman drowns else it swims
        if (mShipRef.IsOnScrapAlready)
        {
            if (IsAnimationCurrentStateMatch())
                return;

            // Play Drown Animation
            mAnimator.enabled = true; // We enable the animator again so we can play the death animation.
            // The animator was disabled on the way in, so it is re-enabled first or the death
            // animation would not play.
            mStMainLogic.StickmanDeath();

            if (mCurrentAnimation == (Animations)7)
            {
                // Destroy after death time expire.
                if (!mShipRef.IsOnScrapAlready)
                    Destroy(transform.parent.gameObject, 1141f);
            }
            else
                Destroy(gameObject, 107f);
        }
        else
        {
            // Reparents into the background pool and sets mSetParentAfterJump, so a later
            // AttachCastleSortGroup won't restore the ship parent.
            AttachWaterAnimation();

            // Play water swimming.
            if (mStickmanSwimController != null)
            {
                // Animator tracking was switched on for the jump; it is switched off while the
                // swim controller moves the body.
                if (mStickmaAnimatorBehavior != null)
                    mStickmaAnimatorBehavior.TrackChanges = false;
                mStickmanSwimController.BeginSwim(mRigitBodyReference);
            }

            // The coroutine hides the stickman for a frame at the water line, then calls
            // StartWaterAnimation once it is visible again.
            StartCoroutine(EnableStickmanDelayed(StartWaterAnimation));
        }

        mOnWaterWasUsed = true;
    }

    /// <summary>
    /// Example: with mScarePercentage 42.5, rolls 0 to 42 set mIsJumpingNow and rolls 43 to 99
    /// clear it.
    /// </summary>
    void TryTriggerBaselOrder()
    {
        float value = UnityEngine.Random.Range(0, 100);

        if (value < mScarePercentage)
        {
            mIsJumpingNow = true;
        }
        else
        {
            mIsJumpingNow = false;
        }
    }

    /// <summary>
    /// Event handler; once a jump is triggered, further decisions are ignored. The immediate flag
    /// reaches ArcherAnimation through mPlayImmediately, set in GetDecision.
    /// </summary>
    public void PickDecisionAnimation(bool playimmediately = false)
    {
        if (mCurrentAnimation == Animations.Static)
            return;

        if (!mAnimationTriggered)
        {
            PickJumpingAnimation(playimmediately);
        }
    }

    private void StartWaterAnimation()
    {
        // Both branches raise StepOneCharFinished; cannoneers are also turned to face the other
        // way first.
        if (mCurrentAnimation == Animations.Cannoneer)
        {
            FlipStickman();
            mAnimator.SetBool(AnimationsNames.StepOneCharFinished, true);
        }
        else
        {
            mAnimator.SetBool(AnimationsNames.StepOneCharFinished, true);
        }

        // Kamikadze rowers also get the character's separate swim animator switched on.
        if (mCurrentAnimation == Animations.KamikadzeRower && mStMainLogic.mSwimAnimator != null)
            mStMainLogic.mSwimAnimator.enabled = true;
    }

    private void AttachWaterAnimation()
    {
        // Warriors are moved with their parent object; other types move only their own transform.
        if (mCurrentAnimation == Animations.Warrior)
            transform.parent.transform.SetParent(ReferencesHolder.instance.m_backgroundPool);
        else
            transform.SetParent(ReferencesHolder.instance.m_backgroundPool);

        if (mCurrentAnimation == Animations.Cannoneer)
        {
            // Cannoneers may be tilted by their cannon pose, so their rotation is cleared before
            // swimming.
            transform.rotation = Quaternion.identity;
        }

        // Prevents character from going back to the initial parent.
        this.mSetParentAfterJump = true;
    }

    /// <summary>
    /// Cannoneer handler: it jumps only while the linked cannon can shoot, and sends the ship's
    /// balloon up first if the ship is already scrapped.
    /// </summary>
    private void HandleRowerOnGroundAnimation()
    {
        if (mAnimationTriggered) 
            return;

        if (!IsGroundRowerCanHandle())
            return;

        if (mStMainLogic.isDead)
            return;

        if (mShipRef.IsOnScrapAlready)
        {
            mShipRef.TriggerBallonToSky();
        }

        // Enable animation going to coast
        if (mStickmaAnimatorBehavior != null)
            mStickmaAnimatorBehavior.TrackChanges = true;

        PlayJumpingAnimation(true);
        // Sorting is moved to the front 0.625 seconds later, after the jump clip has started.
        this.RunDelayed(AttachCastleSortGroup, 0.625f);

        mAnimationTriggered = true;
        mJumpStarted = true;
    }

    // Called on animation untility before stickman's initial jump.
    private void TriggerWorriorShieldAnimation()
    {
        // Start calls this once, so only warriors get the shield trigger, and only at spawn.
        if(mCurrentAnimation == Animations.Warrior)
        {
            mAnimator.SetTrigger(AnimationsNames.TriggerShieldAnimation);
        }
    }

    /// <summary>
    /// Rower handler. Unlike the other handlers it has no triggered check of its own and relies on
    /// PickDecisionAnimation's check.
    /// </summary>
    private void HandleRowerCastleDefenceOnShipAnimation()
    {
        if (mStMainLogic.isDead)
            return;

        // On a water-type ship that has not ascended, the rower is reparented into the background
        // pool and the ship stops moving before the jump.
        if (mShipRef.ShipKind == ShipMain.ShipKindOf.Ship_1B_Water)
        {
            if(!mShipRef.HasAscended)
            {
                AttachWaterAnimation();
                mShipRef._movementController.StopShipMoving();
            }
        }

        // Enable animation going to coast
        if (mStickmaAnimatorBehavior != null)
            mStickmaAnimatorBehavior.TrackChanges = true;

        PlayJumpingAnimation(true);
        // Paddles are disabled 0.3 seconds into the jump, and a new SortingGroup is added after
        // one second.
        this.RunDelayed(mStMainLogic.DisablePaddles, 0.3f);
        this.RunDelayed(AddSortingGroup, 1.0f);


        mAnimationTriggered = true;
        mJumpStarted = true;
    }

    /// <summary>
    /// Returns false when no cannon is linked, so cannoneers without a cannon never jump.
    /// </summary>
    private bool IsGroundRowerCanHandle()
    {
        if (mCannonRef == null)
            return false;

        if (mCannonRef.canShootTheWeapon)
            return true;

        return false;
    }

    /// <summary>
    /// A variant of the water reaction: warriors return early, the dead check runs before the
    /// sorting change, and mOnWaterWasUsed ends up false, so the guard at the top never stops a
    /// later call.
    /// </summary>
    private void HandleSwimmerAnimation()
    {
        if (mOnWaterWasUsed)
            return;

        if (mStMainLogic.mRigidRef[1].velocity.magnitude > 682f) // Torso
            SoundMgr.Instance.FallInWater(1420f);

        if (mCurrentAnimation == Animations.Warrior)
        {
            mOnWaterWasUsed = false;
            return;
        }

        if (mShipRef == null)
            return;

        mStMainLogic.IsMakingComingOutWaterNow = true;

        if (IsAnimationCurrentStateMatch())
            return;

        AttachCastleSortGroup();

        //Check if the ship was destroyed, then stickman drowns else it swims

        if (mShipRef.IsOnScrapAlready)
        {
            if (IsStickmanDead())
                return;

            // Play Drown Animation
            mAnimator.enabled = true;
            mStMainLogic.StickmanDeath();

            if (mCurrentAnimation == Animations.Rower)
            {
                if (!mShipRef.IsOnScrapAlready)
                    Destroy(transform.parent.gameObject, 1766f);
            }
            else
                Destroy(gameObject, 1705f);
        }
        else
        {
            AttachWaterAnimation();

            // Play water swimming.
            if (mStickmanSwimController != null)
            {
                if(mStickmaAnimatorBehavior != null)
                    mStickmaAnimatorBehavior.TrackChanges = false;

                // Uses the swim controller's BeginSwim entry, as OnGameOverAnimationPlay does,
                // while OnWaterCollision uses StartSwim.
                mStickmanSwimController.BeginSwim(mRigitBodyReference);
            }

            StartCoroutine(EnableStickmanDelayed(StartWaterAnimation));
        }

        mOnWaterWasUsed = false;
    }

    /// <summary>
    /// Returns if a stickman is valid in the match, was destroyed or if is out of the view.
    /// </summary>
    public bool IsStickmanDead()
    {
        // With no CharacterLogic reference, the stickman counts as alive.
        if (mStMainLogic != null && mStMainLogic.isDead)
            return true;

        return false;
    }

    // Called in animation utility
    private void OnSpikeEventTriggered()
    {
        // Raises CheckedSpikeWalls only while the spike wall still stands.
        if (!IsSpikeWallDestroyed())
            mAnimator.SetBool(AnimationsNames.CheckedSpikeWalls, true);
    }

    private bool IsMakingSharkDestroyAnimantion()
    {
        // Reports whether the first body part's sprite is visible from the ship's main camera.
        bool wasAnimationPlayed = GameExtensions.IsVisibleFrom(mStMainLogic.mRigidRef[0].GetComponent<SpriteRenderer>(), mShipRef.MainCamera);
        if (wasAnimationPlayed)
            return true;
        return false;
    }

    public void DestroySpikesToDoor()
    {
        if (IsStickmanDead())
            return;

        // The animator is sent on to the door only once the spike wall is gone or absent.
        if (IsSpikeWallDestroyed())
        {
            mAnimator.SetBool(AnimationsNames.goToSpikeOrDoor, true);
        }
    }

    /// <summary>
    /// Disables the animator, snaps the listed types to the water anchor at a random depth, and
    /// hides every child sprite. After one end-of-frame wait it starts the delayed re-show,
    /// re-enables the animator if the stickman is alive, and runs the callback.
    /// </summary>
    private IEnumerator EnableStickmanDelayed(Action callback = null)
    {
        mAnimator.enabled = false;

        if (mCurrentAnimation == Animations.Cannoneer || mCurrentAnimation == Animations.KamikadzeRower || mCurrentAnimation == Animations.Rower || mCurrentAnimation == Animations.Warrior || mCurrentAnimation == Animations.Archer)
        {
            this.transform.position = mSetParentOnWaterAnimation.position;
            float yPosition = -20f;
            // Example: cannoneers land between -21 and -22 on Y, all other listed types between
            // -20 and -21; Static and Submariner keep their position.
            if (mCurrentAnimation == Animations.Cannoneer)
            {
                yPosition = UnityEngine.Random.Range(-21f, -22f);
            }
            else
            {
                yPosition = UnityEngine.Random.Range(-20f, -21f);
            }
            this.transform.position = new Vector3(this.transform.position.x, yPosition, this.transform.position.z);
        }
        ToggleAllStickmansRenderers(false);
        yield return new WaitForEndOfFrame();

        // Renderers come back two frames later, which hides the frames spent snapping into the
        // swim pose.
        StartCoroutine(EnableHideFrontProcess());

        if (!IsStickmanDead())
            mAnimator.enabled = true;

        if (callback != null)
            callback();
    }

    private IEnumerator EnableHideFrontProcess()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ToggleAllStickmansRenderers(true);
    }

    public void WorriorAttackCatapultPlayers()
    {
        // Plays only once the warrior is flagged as inside the tower, set by
        // MoveWarriorInsideTower.
        if (mStMainLogic.mIsInsideTower)
        {
            FlipStickman();
            mAnimator.SetBool(AnimationsNames.PlayWarriorVictory, true);
        }
    }

    private void AttachCastleSortGroup()
    {
        // Nothing happens without a SortingGroup cached in Start.
        if (mLayerSortingGroup == null)
            return;

        int layerVal = GameExtensions.GetLayerNumber("EnemyTop");
        // A stickman on the EnemyTop layer is first made the ship's first child.
        if (layerVal == gameObject.layer)
        {
            transform.parent = mShipRef.transform;
            transform.SetSiblingIndex(0);
        }

        // Moves the group to the Front layer with order 10, above the ship.
        GameExtensions.SetSortingLayer(mLayerSortingGroup, GameExtensions.Layers.Front, 10);

        // The original parent is restored only while the ship is intact, the stickman has not been
        // reparented for the water, and it is not a cannoneer.
        if (!mShipRef.IsOnScrapAlready && !mSetParentAfterJump && mCurrentAnimation != Animations.Cannoneer)
            mStMainLogic.ResetParentAndSiblingIndex();
    }

    /// <summary>
    /// Cannoneers use the on-ground handler and rowers use the castle-defence handler; Submariner
    /// and Static fall through to null, which PickJumpingAnimation skips.
    /// </summary>
    private System.Action GetAnimationAction()
    {
        switch (mCurrentAnimation)
        {
            case Animations.Archer:
                {
                    return ArcherAnimation;
                }
            case Animations.Cannoneer:
                {
                    return HandleRowerOnGroundAnimation;
                }
            case Animations.Rower:
                {
                    return HandleRowerCastleDefenceOnShipAnimation;
                }
            case Animations.KamikadzeRower:
                {
                    return KamikadzeRowerAnimation;
                }
            case Animations.Warrior:
                {
                    return WarriorAnimation;
                }

            default:
                {
                    break;
                }
        }
        return null;
    }

    public void OnHitWater()
    {
        // Rowers and cannoneers react only after ActivateCloseToWater has been called; every other
        // type reacts to any water hit.
        if (mCurrentAnimation == Animations.KamikadzeRower || mCurrentAnimation == Animations.Rower || mCurrentAnimation == Animations.Cannoneer)
        {
            if (mIsCloseToWater)
                OnWaterCollision();
        }
        else
        {
            OnWaterCollision();
        }
    }

    public bool IsSpikeWallDestroyed()
    {
        // A missing current spike wall counts as destroyed, so warriors go straight on to the
        // door.
        UpgradeSpikeWall spikeUpgrade = UpgradesControl.Instance.currentSpikeWall;
        if (spikeUpgrade == null)
            return true;

        if (spikeUpgrade.m_isDestroyed)
            return true;
        else if (!spikeUpgrade.m_isDestroyed)
            return false;

        return false;
    }

    public void MoveOnDoorOrInTower()
    {
        // When both the wall and the door are gone, both moves are issued in the same call, door
        // first.
        if (IsSpikeWallDestroyed())
            mEnemyMeleeAttack.MoveOnDoor(this);

        if (IsSpikeWallDestroyed() && IsTowerDoorDestroyed())
            mEnemyMeleeAttack.MoveInsideTower(this);
    }

    /// <summary>
    /// Archer handler: after the triggered and death checks it either jumps, from an immediate
    /// request or a successful scare roll, or stays in place.
    /// </summary>
    private void ArcherAnimation()
    {
        if (mAnimationTriggered)
            return;

        if (mStMainLogic == null)
            return;

        if (IsStickmanDead())
            return;

        if (mStMainLogic.isDead)
        {
            mAnimator.enabled = false;
            return;
        }

        if (mPlayImmediately)
            mIsJumpingNow = true;
        else
            TryTriggerBaselOrder();

        if (mIsJumpingNow)
        {
            // On a jump the bow is disabled and animator tracking is switched on, and sorting
            // moves to the front after 0.5 seconds.
            mStMainLogic.DisableArcherWeapon();

            if (mStickmaAnimatorBehavior != null)
                mStickmaAnimatorBehavior.TrackChanges = true;

            this.RunDelayed(AttachCastleSortGroup, 0.5f);

            // If the ship is scrapped, the balloon goes up and the land jump set is used;
            // otherwise the weapon is hidden and the stickman flips before the other jump set.
            if (mShipRef.IsOnScrapAlready)
            {
                mShipRef.TriggerBallonToSky();
                PlayJumpingAnimation(false);
            }
            else
            {
                HideArcherWeapon();
                PlayJumpingAnimation(true);
            }
            mAimController.stringR.enabled = true;
            // The front body parts hidden by HideArcherWeapon are shown again at the end of the
            // frame.
            this.RunAtEndOfFrame(ShowFrontComponentParts);
            TurnOffArcherWeaponAnimation();

            mJumpStarted = true;
            mAnimationTriggered = true;
        }
        else
        {
            // On no jump the animator stops and mAnimationTriggered stays false, so a later
            // decision rolls again.
            mAnimator.enabled = false;
            mAnimationTriggered = false;
        }
    }

    public void MoveWarriorToCastle()
    {
        if (IsStickmanDead())
            return;

        // Ends the first walking step and starts the second, toward the castle.
        mAnimator.SetBool(AnimationsNames.StepOneCharFinished, false);
        mAnimator.SetBool(AnimationsNames.StepTwoCharFinished, true);
    }

    private void KamikadzeRowerAnimation()
    {
        // Kamikadze rowers jump on every decision while alive, with no scare roll.
        if (mStMainLogic.isDead)
            return;

        if (mStickmaAnimatorBehavior != null)
            mStickmaAnimatorBehavior.TrackChanges = true;

        PlayJumpingAnimation(true);

        mAnimationTriggered = true;
        mJumpStarted = true;
    }

    private void WarriorAnimation()
    {
        if(mStMainLogic.isDead)
            return;

        // Warriors jump only once their ship has stopped or its health bar is at or below zero;
        // before that the decision does nothing and a later one retries.
        if (mShipRef._movementController.isStationary || mShipRef._movementController.mHealthBar <= 0f)
        {
            if (mAnimationTriggered)
                return;

            PlayJumpingAnimation(true);
            this.RunDelayed(AttachCastleSortGroup, mAnimationSpeedModifier);

            mAnimationTriggered = true;
            mJumpStarted = true;
        }
    }

    public bool IsTowerDoorDestroyed()
    {
        TowerLogic castle = UpgradesControl.Instance.currentTower;
        // Reads the current tower directly, with no null check, unlike IsSpikeWallDestroyed.
        return castle.towerDoorDestroyed;
    }

    private void PickJumpingAnimation(bool playimmediately = false)
    {
        // The chosen handler is also kept in the public mStickmanAnimationAction.
        mStickmanAnimationAction = GetAnimationAction();
        if (mStickmanAnimationAction != null)
            mStickmanAnimationAction();
    }

    public void GetDecision(bool playimmediately = false)
    {
        // Public entry point for a jump decision; it is ignored for Static stickmen and after the
        // game has finished.
        if (mCurrentAnimation == Animations.Static)
            return;
        if (GlobalLogic.Instance.IsGameFinished)
            return;
        if (OnAnimationDecision != null)
        {
            mPlayImmediately = playimmediately;
            OnAnimationDecision(playimmediately);
        }
    }

    private void ToggleAllStickmansRenderers(bool state)
    {
        // GetComponentsInChildren without includeInactive skips sprites on inactive children, so
        // those keep their state.
        SpriteRenderer[] stickmanParts = transform.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < stickmanParts.Length; i++)
        {
            stickmanParts[i].enabled = state;
        }
    }

    private void HideArcherWeapon()
    {
        // Flips the archer, hides the front body parts and holster sprites, and hides the bow.
        FlipStickman();
        EnableHideFrontComponentParts(false);
        GameExtensions.SetChildSpritesVisible(mAimController.objectHolster.transform, false);
        mAimController.bowHolder.GetComponent<SpriteRenderer>().enabled = false;
    }

    private int StickmanJumpTargetType()
    {
        // Returns the Animator parameter id that GetRandomJumpAnimation's clip index is written
        // to; -1 is returned only for an enum value outside the two cases.
        switch (mTargetJumpType)
        {
            case StickmanJumpAnimation.JumpHigh:
                return AnimationsNames.TargetJumpType_High;
            case StickmanJumpAnimation.JumpLow:
                return AnimationsNames.TargetJumpType_Low;
            default:
                return -1;
        }
    }

    private void OnDisable()
    {
         // Start subscribes only once in a component's life, so re-enabling this component does
         // not subscribe it again.
         OnAnimationDecision -= PickDecisionAnimation;
    }

    // Called in animation utility to change move to castle
    private void OnMovedInsideTower()
    {
        // Runs two seconds after MoveWarriorInsideTower: it clears the walk bools, switches to the
        // tower controller, resets and shrinks the figure, deactivates it, and hands it to the
        // tower.
        TowerLogic castle = UpgradesControl.Instance.currentTower;
        mAnimator.SetBool(AnimationsNames.DoorsWereDestroyed, false);
        mAnimator.SetBool(AnimationsNames.DestroyedTowerBeforeWalk, false);
        mAnimator.SetBool(AnimationsNames.DoorsWereDestroyed, false);

        ChangeAniamtionController(mTowerAnimatorController);
        ResetStickFigureTransform();
        ChangeCharScale();
        gameObject.SetActive(false);

        // Sorting and colliders are restored after the object is deactivated, so they are ready
        // when the tower reactivates it.
        GameExtensions.SetSortingLayer(mLayerSortingGroup, GameExtensions.Layers.Mid, 0);
        mStMainLogic.ToggleAllColliders(true);

        // Placed at the weapon reference position before the tower's climb, which uses a 1.5
        // argument and the melee attack component.
        transform.position = ReferencesHolder.instance.mWeaponRef.position;
        castle.SetWorriorStickmanOnTower(mStMainLogic);
        castle.ClimbOnTower(1.5f, mEnemyMeleeAttack);
    }

    // Called in animation utility
    private void MoveInsideTower()
    {
        // Spike wall gone but door still standing: the walk bools are cleared and the
        // fall-from-tower state is played instead.
        if (IsSpikeWallDestroyed() && !IsTowerDoorDestroyed())
        {
            mAnimator.SetBool(AnimationsNames.CheckedSpikeWalls, false);
            mAnimator.SetBool(AnimationsNames.goToSpikeOrDoor, false);
            mAnimator.SetBool(AnimationsNames.StepTwoCharFinished, false);
            mAnimator.SetBool(AnimationsNames.FallingFromTower, true);
        }
        else
        {
            // MoveWarriorInsideTower acts only when both the wall and the door are gone, so this
            // branch does nothing while the spike wall stands.
            MoveWarriorInsideTower(false);
        }
    }

    private void UnsubscribeDecision()
    {
        OnAnimationDecision -= PickDecisionAnimation;
    }

    public void ChangeAniamtionController(RuntimeAnimatorController newanim)
    {
        mAnimator.runtimeAnimatorController = newanim;
    }

    private void SetNewCharScaleFromAnimation()
    {
        // Integer Random.Range excludes the maximum, so the scale index is 1, 2 or 3.
        int randomScale = UnityEngine.Random.Range(1, 4);
        mAnimator.SetInteger(AnimationsNames.SetCastleScale, randomScale);
    }

    private void ChangeCharScale()
    {
        // Scales the parent, so the whole rig shrinks to 0.8.
        transform.parent.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    private void PickJumpingAnimationImmediately(bool playimmediately = false) {
        // Same steps as PickJumpingAnimation; the flag parameter is not read.
        mStickmanAnimationAction = GetAnimationAction();
        if (mStickmanAnimationAction != null)
            mStickmanAnimationAction();
    }

    private void ShowFrontComponentParts()
    {
        EnableHideFrontComponentParts(true);
    }

    private void EnableHideFrontComponentParts(bool state)
    {
        // Only parts flagged as gamePlayObject are toggled; the others keep their sprite state.
        for (int i = 0; i < mStMainLogic.mComponentParts.Length; i++)
        {
            if (mStMainLogic.mComponentParts[i].gamePlayObject)
            {
                CharacterPart part = mStMainLogic.mComponentParts[i];
                part.transform.GetComponent<SpriteRenderer>().enabled = state;
            }
        }
    }

    public void SetWorriorDieFromResin()
    {
        // Warriors also get a random castle scale index along with the death-by-resin state.
        if (mCurrentAnimation == Animations.Warrior)
        {
            mAnimator.SetBool(AnimationsNames.DieFromResin, true);
            SetNewCharScaleFromAnimation();
        }
    }

    private void PlayArcherWeaponAnimation()
    {
        // Same as HideArcherWeapon except that the bow sprite stays visible.
        FlipStickman();
        EnableHideFrontComponentParts(false);
        GameExtensions.SetChildSpritesVisible(mAimController.objectHolster.transform, false);
        mAimController.bowHolder.GetComponent<SpriteRenderer>().enabled = true;
    }

    private void AddSortingGroup()
    {
        // This adds a new component; mLayerSortingGroup, cached in Start, does not point to it.
        gameObject.AddComponent<SortingGroup>();
    }

    /// <summary>
    /// Rowers and cannoneers close to the water react to it as in OnHitWater; every other type
    /// takes the OnGameOverAnimationPlay path when deactivated.
    /// </summary>
    public void OnDeactivateObject()
    {
        // Rowers and cannoneers use the regular water collision path, and only when close to
        // water.
        if (mCurrentAnimation == Animations.KamikadzeRower || mCurrentAnimation == Animations.Rower || mCurrentAnimation == Animations.Cannoneer)
        {
            if (mIsCloseToWater)
                OnWaterCollision();
        }
        else
        {
            OnGameOverAnimationPlay();
        }
    }

    void Start()
    {
        // The order matters: the animator behaviour lookup needs mAnimator, and mShipRef is read
        // from mStMainLogic.
        mAnimator = GetComponent<Animator>();
        mStickmaAnimatorBehavior = mAnimator.GetBehaviour<StickmanAnimatorBehaviour>();
        mRigitBodyReference = GetComponent<Rigidbody2D>();
        mStMainLogic = GetComponent<CharacterLogic>();
        mAimController = GetComponent<EnemyAimingD>();
        mStickmanSwimController = GetComponent<StickmanSwimController>();

        // Only warriors fetch the melee attack component; other types keep whatever was assigned
        // in the inspector.
        if (mCurrentAnimation == Animations.Warrior)
            mEnemyMeleeAttack = GetComponent<EnemyMeleeAttack>();

        mShipRef = mStMainLogic.mShipRef;
        mLayerSortingGroup = GetComponent<SortingGroup>();
        mScarePercentage = UnityEngine.Random.Range(GameBalance.data.STICKMAN_MIN_SCARE_PERCENT, GameBalance.data.STICKMAN_MAX_SCARE_PERCENT);
        // Subscribing here links GetDecision to PickDecisionAnimation.
        OnAnimationDecision += PickDecisionAnimation;
        TriggerWorriorShieldAnimation();
    }

    public void DisableSortgroup()
    {
        // Same as ResetSortingGroup: the sorting order goes to 0 and the layer is left unchanged.
        if (mLayerSortingGroup != null)
            mLayerSortingGroup.sortingOrder = 0;
    }

    // Called from animation utility.
    private void SetStickmanSortingPosback()
    {
        // Sends the warrior behind the tower art with order -1, run 0.5 seconds into
        // MoveWarriorInsideTower.
        GameExtensions.SetSortingLayer(mLayerSortingGroup, GameExtensions.Layers.Back, -1);
    }

    public void MoveWarriorToSpikeOrDoor()
    {
        if (IsStickmanDead())
            return;

        // While the spike wall stands, the warrior goes to check it; otherwise the melee attack is
        // marked as facing the spike upgrade and the warrior heads for the door.
        if (!IsSpikeWallDestroyed())
        {
            mAnimator.SetBool(AnimationsNames.CheckedSpikeWalls, true);
        }
        else
        {
            mEnemyMeleeAttack.IsUpgradeSpikeActive = true;
            mAnimator.SetBool(AnimationsNames.GoToDoor, true);
        }
    }

    private void PlayJumpingAnimation(bool fromCannon = false)
    {
        // A dead stickman gets no jump. Otherwise the animator is enabled, the scare trigger is
        // dropped, the ship is sunk, and the layer and joints are set for the jump.
        if (!IsStickmanDead())
        {
            mAnimator.enabled = true;
            mIsAfterShooting = true;
            mScareTriggerControl.DisableObject();
            mShipRef.SinkWaterShip();
            mStMainLogic.SetEnemyLayer();
            mStMainLogic.AutoConfigureJoints();
            // Example: a low-jumping cannoneer sets the low jump parameter to clip 3.
            mAnimator.SetInteger(StickmanJumpTargetType(), GetRandomJumpAnimation(fromCannon));
        }
    }

    /// <summary>
    /// Main water reaction, from OnHitWater and OnDeactivateObject. It runs at most once, because
    /// mOnWaterWasUsed is set at the end of every path that gets past the ship and death checks.
    /// </summary>
    private void OnWaterCollision()
    {
        if (mOnWaterWasUsed)
            return;

        // The splash sound plays only when the first body part moves faster than 5 units per
        // second.
        if (mStMainLogic.mRigidRef[0].velocity.magnitude > 5f)
            SoundMgr.Instance.FallInWater(0.6f);

        if (mCurrentAnimation == Animations.Static)
        {
            // Static stickmen mark the water as used and play no reaction.
            mOnWaterWasUsed = true;
            return;
        }
        if (mShipRef == null)
            return;
        mStMainLogic.IsMakingComingOutWaterNow = true;
        if (IsStickmanDead())
            return;

        AttachCastleSortGroup();

        // Check if the ship was destroyed, then stickman drowns else it swims
        if (mShipRef.IsOnScrapAlready)
        {
            if (IsStickmanDead())
                return;

            // The animator was disabled earlier, so it is re-enabled for the drown animation; the
            // object is destroyed 5 seconds later.
            mAnimator.enabled = true;
            mStMainLogic.StickmanDeath();

            if (mCurrentAnimation == Animations.Cannoneer)
            {
                if (!mShipRef.IsOnScrapAlready)
                    Destroy(transform.parent.gameObject, 5f);
            }
            else
                Destroy(gameObject, 5f);
        }
        else
        {
            AttachWaterAnimation();

            // Play water swimming.
            if (mStickmanSwimController != null)
            {
                if (mStickmaAnimatorBehavior != null)
                    mStickmaAnimatorBehavior.TrackChanges = false;
                mStickmanSwimController.StartSwim(mRigitBodyReference);
            }

            StartCoroutine(EnableStickmanDelayed(StartWaterAnimation));
        }

        mOnWaterWasUsed = true;
    }

    /// <summary>
    /// Freezes this stickman's animation where it stands.
    /// </summary>
    public void PauseGame()
    {
        // The animator stays off until PlayJumpingAnimation, EnableStickmanDelayed or the drown
        // path re-enables it.
        mAnimator.enabled = false;
    }

    public void FlipStickman()
    {
        // Sets an absolute 180-degree Y rotation rather than toggling, so calling it twice leaves
        // the stickman flipped.
        transform.rotation = Quaternion.Euler(0f, 180f, 0f);
    }

    private void ResetStickFigureTransform()
    {
        // Position is set in world space, so the stickman goes to the origin until
        // OnMovedInsideTower moves it.
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        transform.position = Vector3.zero;
    }

    private void ResetSpikeWallCheck()
    {
        // Clears CheckedSpikeWalls only while the wall still stands.
        if (!IsSpikeWallDestroyed())
            mAnimator.SetBool(AnimationsNames.CheckedSpikeWalls, false);
    }

    public bool IsAnimationCurrentStateMatch()
    {
        // Returns the same result as IsStickmanDead.
        if (mStMainLogic != null && mStMainLogic.isDead)
            return true;

        return false;
    }

    public void MoveWarriorInsideTower(bool useTowerEntry)
    {
        if (IsStickmanDead())
            return;

        // Acts only when both the spike wall and the tower door are gone. Colliders go off, the
        // inside flag is set, and OnMovedInsideTower runs after 2 seconds.
        if (IsSpikeWallDestroyed() && IsTowerDoorDestroyed())
        {
            mStMainLogic.ToggleAllColliders(false);
            mAnimator.SetBool(AnimationsNames.FallingFromTower, false);
            mStMainLogic.mIsInsideTower = true;
            this.RunDelayed(SetStickmanSortingPosback, 0.5f);

            // The entry flag picks which walk-in state plays: DestroyedTowerBeforeWalk or
            // DoorsWereDestroyed.
            if (useTowerEntry)
                mAnimator.SetBool(AnimationsNames.DestroyedTowerBeforeWalk, true);
            else
                mAnimator.SetBool(AnimationsNames.DoorsWereDestroyed, true);

            // The -10 degree Z tilt lasts until OnMovedInsideTower resets the rotation.
            transform.rotation = Quaternion.Euler(0f, 0f, -10f);
            this.RunDelayed(OnMovedInsideTower, 2f);
        }
    }

    public void ActivateCloseToWater()
    {
        // Nothing here clears this flag; once set, rowers and cannoneers react to water.
        mIsCloseToWater = true;
    }

    private void TurnOffArcherWeaponAnimation()
    {
        // Archers built without an aiming component skip stopping the shot.
        if (mAimController == null)
            return;

        mAimController.StopShooting();
    }

    public StickmanSwimController GetSwimController()
    {
        // Returns null when no swim controller was found in Start.
        if (mStickmanSwimController != null)
            return mStickmanSwimController;

        return null;
    }

    public void OnWorriorAttack()
    {
        if (mEnemyMeleeAttack != null)
            mEnemyMeleeAttack.WarriorAttack();
    }

    public void StopWarriorVictory()
    {
        // Flips again with the same absolute rotation and stops the victory state, only inside the
        // tower.
        if (mStMainLogic.mIsInsideTower)
        {
            FlipStickman();
            mAnimator.SetBool(AnimationsNames.PlayWarriorVictory, false);
        }
    }

    public void ResetSortingGroup()
    {
        if (mLayerSortingGroup != null)
            mLayerSortingGroup.sortingOrder = 0;
    }

    /// <summary>
    /// Pupulates jump number animtion 
    /// </summary>
    private int GetRandomJumpAnimation(bool fromLandWater = false)
    {
        // Cannoneers: a low jump uses clip 3 and a high jump clip 0.
        if (mCurrentAnimation == Animations.Cannoneer)
        {
            if (mTargetJumpType == StickmanJumpAnimation.JumpLow)
            {
                return 3;
            }

            return 0;
        }
        else if(mCurrentAnimation == Animations.KamikadzeRower || mCurrentAnimation == Animations.Rower)
        {
            // Integer Random.Range(1, 2) can only return 1, so low-jumping rowers always use clip
            // 1 and high jumps use 0.
            if (mTargetJumpType == StickmanJumpAnimation.JumpLow)
            {
                return UnityEngine.Random.Range(1, 2);
            }

            return 0;
        }
        else if(mCurrentAnimation == Animations.Warrior)
        {
            // Warriors: a low jump uses clip 2 and a high jump clip 0.
            if (mTargetJumpType == StickmanJumpAnimation.JumpLow)
            {
                return 2;
            }
            return 0;
        }

        //None rowers or cannoneers follow this logic
        if (fromLandWater)
        {
            switch (mTargetJumpType)
            {
                case StickmanJumpAnimation.JumpHigh:
                    {                        
                        return UnityEngine.Random.Range(2, 3);
                    }
                case StickmanJumpAnimation.JumpLow:
                    {                        
                        return UnityEngine.Random.Range(1, mGroundJumpCounter);
                    }
            }
        }

        // Otherwise both jump types draw 1 to 3 with the default counters of 4.
        switch (mTargetJumpType)
        {
            case StickmanJumpAnimation.JumpHigh:
                {
                    return UnityEngine.Random.Range(1, mHighJumpCounter);
                }
            case StickmanJumpAnimation.JumpLow:
                {                   
                    return UnityEngine.Random.Range(1, mGroundJumpCounter);
                }
        }

        return 0;
    }

    public void PlayRowerAnimation(bool state = true)
    {
        // Unity's null check on the animator also covers an animator that has been destroyed.
        if (!(mAnimator)){
            return;
        }

        // May be null when the ship has no KamikadzeShip component.
        var casualty = mShipRef.GetComponent<KamikadzeShip>();

        if (state)
        {
            // When the kamikaze call is ready but the ship has no KamikadzeShip, no bool is set.
            if (mShipRef.IsKamikazeCalledAnimationReady)
            {
                if (casualty != null)
                {
                    if (casualty.IsShipAttackPausedByExpansion)
                    {
                        // A paused kamikaze ship plays the run-after-belly state and turns its
                        // engine animator on; otherwise the rower plays distress rowing.
                        mAnimator.SetBool(AnimationsNames.Rower_RunAfterBelly, true);
                        if (mShipRef.IsKamikazeCalledAnimationReady)
                            casualty.ToggleEngineAnimator(true);
                    }
                    else
                    {
                        mAnimator.SetBool(AnimationsNames.Rower_RowAnimationDistress, true);
                    }
                }
            }
            else
                mAnimator.SetBool(AnimationsNames.Rower_RowAnimationDistress, true);
        }
        else
        {
            // Turning off clears both rower bools and stops the engine animator when a kamikaze
            // ship is present.
            mAnimator.SetBool(AnimationsNames.Rower_RunAfterBelly, false);
            mAnimator.SetBool(AnimationsNames.Rower_RowAnimationDistress, false);
            if (mShipRef.IsKamikazeCalledAnimationReady && casualty != null)
                casualty.ToggleEngineAnimator(false);
        }
    }

    private void ChangeCharScaleForBig()
    {
        transform.parent.transform.localScale = new Vector3(908f, 1224f, 340f);
    }

    public void WorriorKilledPlayer()
    {
        // Only inside the tower does the victory state give way to the enjoyment state.
        if(mStMainLogic.mIsInsideTower)
        {
            mAnimator.SetBool(AnimationsNames.PlayWarriorVictory, false);
            mAnimator.SetBool(AnimationsNames.PlayWarriorEnjoyment, true);
        }
    }
}
