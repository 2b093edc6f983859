using UnityEngine;

/// <summary>
/// These hashes are computed once, when the class initialises, and are read through the static
/// fields; no instance is needed.
/// </summary>
public class AnimationsNames : MonoBehaviour {

    /// <summary>
    /// Each string must match an Animator parameter or state name exactly, including case. A
    /// mismatch produces a hash that the controller does not know.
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
    /// The space is part of the name and must stay, or the hash will differ.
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
    public static readonly int space_pressed = Animator.StringToHash("space_pressed");
    public static readonly int time = Animator.StringToHash("time");

    /// <summary>
    /// A name change in the Animator controller needs the same change here; nothing checks the two
    /// against each other.
    /// </summary>
    public static readonly int Stickman_aiming = Animator.StringToHash("Stickman_aiming");
    public static readonly int buz_sticman_twist5 = Animator.StringToHash("buz_sticman_twist5");
    public static readonly int buz_sticman_twist = Animator.StringToHash("buz_sticman_twist");
    public static readonly int Escape = Animator.StringToHash("Escape");
    public static readonly int Win = Animator.StringToHash("Win");
}
