/*
 * Precomputes Animator hash IDs for animation parameter and state names once, as static read-only
 * ints, so other code can pass an int to Animator methods instead of hashing a string on every
 * call. Each field holds Animator.StringToHash of its string. That string must match the name in
 * the Animator Controller exactly, including case and spaces, while the field name itself may
 * differ from it.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but declares only static members, so the hashes can be read as
/// AnimationsNames.X without any instance in the scene.
/// </summary>
public class AnimationsNames : MonoBehaviour {

    /// <summary>
    /// The static initializer computes the hashes when the class is first used. Changing a string
    /// here still compiles, but the hash no longer matches the controller name, and that only shows
    /// up at run time.
    /// </summary>
    public static readonly int CannonierEntrance = Animator.StringToHash("CannonierEntrance");
    public static readonly int stickman_cannon_aiming = Animator.StringToHash("stickman_cannon_aiming");
    public static readonly int cannon_aim_FlyingShip = Animator.StringToHash("cannon_aim_FlyingShip");
    public static readonly int cannon_aim = Animator.StringToHash("cannon_aim");
    public static readonly int cannon_aim_Submarine = Animator.StringToHash("cannon_aim_Submarine");
    public static readonly int SubmarineShooting = Animator.StringToHash("SubmarineShooting");
    public static readonly int IsShooting = Animator.StringToHash("IsShooting");
    public static readonly int HatchOpen = Animator.StringToHash("HatchOpen");
    public static readonly int Warrior_Idle = Animator.StringToHash("Warrior_Idle");
    public static readonly int Run = Animator.StringToHash("Run");
    public static readonly int Swim = Animator.StringToHash("Swim");
    /// <summary>
    /// The hashed name contains a space, so the field name differs from it. Code refers to the
    /// field, and the controller refers to the string.
    /// </summary>
    public static readonly int Control_Engine = Animator.StringToHash("Control Engine");
    public static readonly int Rowing = Animator.StringToHash("Rowing");
    public static readonly int JumpLow = Animator.StringToHash("JumpLow");
    public static readonly int JumpHigh = Animator.StringToHash("JumpHigh");
    public static readonly int OilDead = Animator.StringToHash("OilDead");
    public static readonly int RandomOilDead = Animator.StringToHash("RandomOilDead");
    public static readonly int AttackSpike = Animator.StringToHash("AttackSpike");
    public static readonly int AttackSpikeToDoor = Animator.StringToHash("AttackSpikeToDoor");
    public static readonly int SpikesToDoor = Animator.StringToHash("SpikesToDoor");
    public static readonly int AttackDoor = Animator.StringToHash("AttackDoor");
    public static readonly int RunToWalkInside = Animator.StringToHash("RunToWalkInside");
    public static readonly int AttackDoorToWalkInside = Animator.StringToHash("AttackDoorToWalkInside");
    public static readonly int WarriorAttackPlayer = Animator.StringToHash("WarriorAttackPlayer");
    public static readonly int PlayerKilled = Animator.StringToHash("PlayerKilled");
    /// <summary>
    /// Names are hashed as written, with mixed lower and upper case. StringToHash is case
    /// sensitive, so Stickman_aiming below and stickman_cannon_aiming above are separate entries,
    /// and a name that differs from the controller only in case gives a different hash.
    /// </summary>
    public static readonly int space_pressed = Animator.StringToHash("space_pressed");
    public static readonly int time = Animator.StringToHash("time");

    public static readonly int Stickman_aiming = Animator.StringToHash("Stickman_aiming");
    public static readonly int buz_sticman_twist5 = Animator.StringToHash("buz_sticman_twist5");
    public static readonly int buz_sticman_twist = Animator.StringToHash("buz_sticman_twist");
    public static readonly int Escape = Animator.StringToHash("Escape");
    public static readonly int Win = Animator.StringToHash("Win");
    /// <summary>
    /// The CATAPULT_ entries use upper-case names, so the controller names must also be upper case
    /// for the hashes to match.
    /// </summary>
    public static readonly int CATAPULT_IS_INIT = Animator.StringToHash("CATAPULT_IS_INIT");
    public static readonly int CATAPULT_FIRE = Animator.StringToHash("CATAPULT_FIRE");
    public static readonly int CATAPULT_FIRE_STATE = Animator.StringToHash("CATAPULT_FIRE_STATE");
    public static readonly int CATAPULT_DEBOW_BLINK = Animator.StringToHash("CATAPULT_DEBOW_BLINK");
    public static readonly int Enter = Animator.StringToHash("Enter");
    public static readonly int StepOneCharFinished = Animator.StringToHash("StepOneCharFinished");
    public static readonly int StepTwoCharFinished = Animator.StringToHash("StepTwoCharFinished");
    public static readonly int TriggerShieldAnimation = Animator.StringToHash("TriggerShieldAnimation");
    public static readonly int CheckedSpikeWalls = Animator.StringToHash("CheckedSpikeWalls");
    public static readonly int goToSpikeOrDoor = Animator.StringToHash("goToSpikeOrDoor");
    public static readonly int GoToDoor = Animator.StringToHash("GoToDoor");
    public static readonly int DoorsWereDestroyed = Animator.StringToHash("DoorsWereDestroyed");
    public static readonly int DestroyedTowerBeforeWalk = Animator.StringToHash("DestroyedTowerBeforeWalk");
    public static readonly int FallingFromTower = Animator.StringToHash("FallingFromTower");
    public static readonly int SetCastleScale = Animator.StringToHash("SetCastleScale");
    public static readonly int DieFromResin = Animator.StringToHash("DieFromResin");
    public static readonly int PlayWarriorVictory = Animator.StringToHash("PlayWarriorVictory");
    public static readonly int PlayWarriorEnjoyment = Animator.StringToHash("PlayWarriorEnjoyment");
    public static readonly int Rower_RunAfterBelly = Animator.StringToHash("Rower_RunAfterBelly");
    public static readonly int Rower_RowAnimationDistress = Animator.StringToHash("Rower_RowAnimationDistress");
    /// <summary>
    /// These two strings share a prefix but still give two distinct IDs, because the hash depends
    /// on the whole string.
    /// </summary>
    public static readonly int TargetJumpType_High = Animator.StringToHash("TargetJumpType_High");
    public static readonly int TargetJumpType_Low = Animator.StringToHash("TargetJumpType_Low");
}
