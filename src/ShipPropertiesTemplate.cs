/*
 * Holds a ship type's tuning as a Unity asset created from the editor menu: coin reward, speed
 * range, health per part type, per-cannon-type settings and archer timing. GetPartHealth and
 * GetCannonData turn a type into its configured values, and the nested structs draw random speeds
 * and delays from min/max pairs. Nothing here changes at runtime; every value comes from the
 * asset.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Ship Properties", menuName = "Ship Properties File")]
public class ShipPropertiesTemplate : ScriptableObject
{
    [Header("Coins Reward")]
    public int destroyShipPrize;
    
    [Header("Ship Move Speed")]
    public ShipMoveSpeed shipMoveSpeed;
    

    [Header("Ship Parts Health")]
    public float LightPart;
    public float MediumPart;
    public float CriticalPart;
    [Tooltip("Only flying ships have Parus health!")]
    public float Parus;
    public float LightShield;
    public float MediumShield;
    public float StrongShield;

    [Header("Cannon Data ( Per one type of cannon only )")]
    public CannonData[] cannonData;
    

    [Header("Archers Data")]
    public ArrowsData arrowsData;

    [Tooltip("Fires on this ship's parts finish their setup a moment after they start.")]
    public bool DelayFireEffects;


    public int GetDestroyShipPrize() => destroyShipPrize;

    /// <summary>
    /// Scans the array in order and returns the first entry whose CannonType matches.
    /// </summary>
    public CannonData GetCannonData(CannonController.CannonTypes cannonType)
    {
        for (int i = 0; i < cannonData.Length; i++)
        {
            CannonData data = cannonData[i];
            if (cannonType == data.CannonType)
                return data;
        }
        // A type with no entry gets a zeroed struct rather than an error, so callers see 0 health
        // and 0-second delays; with duplicate entries the earliest wins.
        return default(CannonData);
    }

    /// <summary>
    /// Maps each part type to its field, so Critical returns CriticalPart; a type not listed
    /// returns 0.
    /// </summary>
    public float GetPartHealth(ShipPartType partType)
    {
        switch (partType)
        {
            case ShipPartType.Light:
                return LightPart;
            case ShipPartType.Medium:
                return MediumPart;
            case ShipPartType.Critical:
                return CriticalPart;
            case ShipPartType.Parus:
                return Parus;
            case ShipPartType.LightShield:
                return LightShield;
            case ShipPartType.MediumShield:
                return MediumShield;
            case ShipPartType.StrongShield:
                return StrongShield;
            default:
                return 0f;
        }
    }


    [Serializable]
    public struct ShipMoveSpeed
    {
        public float MinSpeed;
        public float MaxSpeed;

        /// <summary>
        /// Float Range includes both ends: MinSpeed 2 and MaxSpeed 5 give any speed from 2 to 5,
        /// fresh on each call.
        /// </summary>
        public float GetSpeed() => UnityEngine.Random.Range(MinSpeed, MaxSpeed);
        
    }

    [Serializable]
    public struct CannonData
    {
        public CannonController.CannonTypes CannonType;
        public float CannonHealth;
        public float MinStartShootDelay;
        public float MaxStartShootDelay;
        public float MinRepeatShootDelay;
        public float MaxRepeatShootDelay;

        /// <summary>
        /// The start delay is drawn separately from the repeat delay, so Min 1 / Max 3 start and
        /// Min 4 / Max 6 repeat give a first shot after 1 to 3 s and later gaps of 4 to 6 s.
        /// </summary>
        public float GetRandomStartDelay() => UnityEngine.Random.Range(MinStartShootDelay, MaxStartShootDelay);
        public float GetRandomRepeatDelay() => UnityEngine.Random.Range(MinRepeatShootDelay, MaxRepeatShootDelay);

    }

    [Serializable]
    public struct ArrowsData
    {
        public float MinStartShootDelay;
        public float MaxStartShootDelay;
        public float MinRepeatShootDelay;
        public float MaxRepeatShootDelay;
        
        /// <summary>
        /// Same draws as the cannon delays, but one archer setting covers the whole ship rather
        /// than one per cannon type.
        /// </summary>
        public float GetRandomStartDelay() => UnityEngine.Random.Range(MinStartShootDelay, MaxStartShootDelay);
        public float GetRandomRepeatDelay() => UnityEngine.Random.Range(MinRepeatShootDelay, MaxRepeatShootDelay);
    }

}
