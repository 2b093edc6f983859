/*
 * Holds tuning values for the game, filled from JSON by JsonUtility in GameBalance.LoadBalance;
 * keys absent from the JSON leave fields at their default of zero. Several int fields act as 0/1
 * switches rather than booleans.
 */
using System;
using UnityEngine;
[Serializable]
public class Data
{
    /// <summary>
    /// Only the exact value 1 turns GameBalance.isDebugMode on; any other number, including a
    /// missing key (0), leaves it off.
    /// </summary>
    public int IS_DEBUG_MODE;
    /// <summary>
    /// GameBalance.ToggleGodMode swaps this only between 0 and 1, so any other value stays
    /// unchanged when toggled.
    /// </summary>
    public int GOD_MODE;
    public int CAN_ENEMIES_SHOOT;
    public int CATAPULT_AIMING_LENGTH;
    public int CATAPULT_AIMING_CONSISTENCY;
    public int CATAPULT_AIMING_DOTS;
    public float SHIP_1_SINK_SPEED;
    public float SHIP_2_SINK_SPEED;
    public float SHIP_3_SINK_SPEED;
    public float SHIP_4_SINK_SPEED;
    public float SHIP_5_SINK_SPEED;
    public float SUBMARINE_SINK_SPEED;
    public float BIG_SHIP_PARTS_SINK_SPEED;
    public int SHIP_PARTS_COLLISION_CHANCE;
    public float MAIN_PARUS_SPEED_PERCENT;
    public float LEFT_PARUS_SPEED_PERCENT;
    public float RIGHT_PARUS_SPEED_PERCENT;
    public float ENEMY_BODY_WEIGHT;
    public float ENEMY_BODY_GRAVITY;
    public int STICKMAN_MIN_SCARE_PERCENT;
    public int STICKMAN_MAX_SCARE_PERCENT;
    public float STICKMAN_ON_FIRE_TIME;
    public float STICKMAN_ON_FIRE_DAMAGE_FACTOR;
    public float STICKMAN_ON_POISON_TIME;
    public float STICKMAN_ON_POISON_DAMAGE_FACTOR;
    public float SCRAP_PART_ON_FIRE_DURATION;
    public float SCRAP_PART_ON_FIRE_DAMAGE;
    public int MIN_CATAPULT_LEVEL_ARROW_DAMAGE;
    public float MENU_RAVEN_SPAWN_TIME_MIN;
    public float MENU_RAVEN_SPAWN_TIME_MAX;
    public float INGAME_RAVEN_SPAWN_TIME_MIN;
    public float INGAME_RAVEN_SPAWN_TIME_MAX;
    public float MENU_BIRD_BONUS_COINS;
    public float INGAME_BIRD_BONUS_COINS;
    public float MINIMUM_SCORE_FOR_REVIVE_LEVEL_MODE;
    public float MINIMUM_SCORE_FOR_REVIVE_ENDLESS_MODE;
    public int MINIMUM_LEVEL_TO_UNLOCK_ENDLESS_MODE;
    public int MINIMUM_LEVEL_FOR_WARRIORS_TO_APPEAR;
    public int MULTI_KILL_BONUS_GOLD;
    public int MINIMUM_COINS_NEEDED_FOR_DOUBLE_UP_COINS;
    public int VIDEO_REWARD_COINS_FIXED_SIZE;
}
