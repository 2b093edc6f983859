/*
 * Holds the game's audio clips as a data asset, grouped by use into background music, rain, UI
 * clicks and sound effects. Every entry is an array of clips rather than a single clip, so one
 * sound can have several variants. The arrays are filled in the Inspector on the asset, not in
 * code.
 */
using UnityEngine;

/// <summary>
/// CreateAssetMenu adds an entry to the Assets &gt; Create menu so this collection can be made as
/// an asset file. With no arguments, the menu entry and file name come from the class name.
/// </summary>
[CreateAssetMenu]
public class AudioCollection : ScriptableObject {
   /// <summary>
   /// Header and Space only change how the Inspector lays out the fields below them. They have no
   /// effect on the data or at run time.
   /// </summary>
   [Header ("Background Music")]
    public AudioClip[] backgroundMusic;
    [Space(2)]
    [Header ("Rain Sound")]
    public AudioClip[] rainSound;
    [Header ("UI")]
    public AudioClip[] click;
    [Header ("Sound Effects")]
    [Space(10)]
    public AudioClip[] acidExplode;
    public AudioClip[] airOut;
    public AudioClip[] arrowLaunch;
    public AudioClip[] barrelDestroy;
    public AudioClip[] bigBombExplosion;
    public AudioClip[] bombBossExplosion;
    public AudioClip[] watermineExplosion;
    public AudioClip[] bigWoodCrash;
    public AudioClip[] bombExplosion;
    public AudioClip[] bombFire;
    public AudioClip[] rocketSound;
    public AudioClip[] bossEncounter;
    public AudioClip[] catapultAiming;
    public AudioClip[] catapultEquip;
    public AudioClip[] catapultLaunch;
    public AudioClip[] catapultMoving;
    public AudioClip[] catapultUpgrade;
    public AudioClip[] characterPoison;
    public AudioClip[] crowHit;
    public AudioClip[] crowHitAfter;
    public AudioClip[] crowScream;
    public AudioClip[] explosion;
    public AudioClip[] fallInWater;
    public AudioClip[] fireProjectile;
    public AudioClip[] fireworks;
    public AudioClip[] fromWater;
    public AudioClip[] helmetEquip;
    public AudioClip[] helmetHit;
    public AudioClip[] metalHit;
    public AudioClip[] parusOut;
    public AudioClip[] playerBleed;
    public AudioClip[] playerDeath;
    public AudioClip[] playerHit;
    public AudioClip[] playerJump;
    public AudioClip[] projectileEquip;
    public AudioClip[] projectileHitShield;
    public AudioClip[] projectileShootThorns;
    public AudioClip[] purchase;
    public AudioClip[] rowing;
    public AudioClip[] shieldEquip;
    public AudioClip[] shieldHit;
    public AudioClip[] shieldHitReflect;
    public AudioClip[] slotClear;
    public AudioClip[] spoonDestroy;
    public AudioClip[] stoneBroke;
    public AudioClip[] stoneHit;
    public AudioClip[] arrowHit;
    public AudioClip[] arrowHitWater;
    public AudioClip[] stoneSplash;
    public AudioClip[] towerMoving;
    public AudioClip[] woodBroke;
    public AudioClip[] woodCrash;
    public AudioClip[] woodSplash;
    public AudioClip[] woop;
    public AudioClip[] woodHit;
    public AudioClip[] treeChop;
    public AudioClip[] doorHit;
    public AudioClip[] cannonShot;
    public AudioClip[] whips;
    public AudioClip[] cameraShutterSound;
    public AudioClip[] stormStart;
    public AudioClip[] thunderHit;
    public AudioClip[] skillShieldDestroy;
    /// <summary>
    /// Names such as skillShieldDActivation and recieveCoins must stay as written, since any code
    /// reading them and the saved asset use this exact name.
    /// </summary>
    public AudioClip[] skillShieldDActivation;
    public AudioClip[] towerHeal;
    public AudioClip[] towerHealBackwards;
    public AudioClip[] winSound;
    public AudioClip[] recieveCoins;
    public AudioClip[] lockedLevel;
    public AudioClip[] noMoneySound;
    public AudioClip[] evilLaugh;
    public AudioClip[] wheelRotateSound;
    public AudioClip[] axeHitStickman;
    public AudioClip[] whirlpoolMain;
    public AudioClip[] whirlpoolClose;
    public AudioClip[] resinSound;
    public AudioClip[] resinSmokeSound;
    public AudioClip[] shipWoodHit;
    public AudioClip[] airBallonHit;
    public AudioClip[] boatEngine;
}
