/*
 * Kills characters and triggers ship and catapult reactions when they touch this ground object,
 * and sets the object's depth from the player's handedness setting. Unity calls Awake once, then
 * OnTriggerEnter2D and OnCollisionEnter2D on contact. The trigger path hands the collider to a tag
 * check that finds the CharacterLogic above it and calls StickmanDeath. The collision path checks
 * the other object's tag, then either tells a KamikadzeShip it reached ground or explodes a
 * CatapultLogic that is not yet dead at the first contact point. The other check methods repeat
 * these two patterns with different tags, contact indexes and arguments, and the Awake_ variants
 * repeat the depth shift with other z values.
 */
using Logic;
using UnityEngine;

public class Ground : MonoBehaviour
{
    /// <summary>
    /// Reacts only to colliders tagged EnemyBody. The body collider may sit on a child object, so
    /// CharacterLogic is searched on that object and its parents. The first lookup uses Unity's
    /// implicit bool conversion of the component, and the second fetches the same component for the
    /// call.
    /// </summary>
    private void CheckIfEnemyHitBorder(Collider2D other)
    {
        if (other.gameObject.CompareTag("EnemyBody"))
        {
            if (other.gameObject.GetComponentInParent<CharacterLogic>())
            {
                var character = other.gameObject.GetComponentInParent<CharacterLogic>();
                if (character != null)
                {
                    character.StickmanDeath();
                }
            }
        }
    }

    /// <summary>
    /// Runs once when the object loads. In right-hand control mode the ground moves to z = 0.1 and
    /// keeps its x and y; in any other mode the scene position is kept. Example: a ground at (3,
    /// -4, 0) becomes (3, -4, 0.1).
    /// </summary>
    private void Awake()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.RightHand)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0.1f);
        }
    }

    /// <summary>
    /// Same lookup and kill as CheckIfEnemyHitBorder, but for colliders tagged PlayerKilled, so a
    /// player body marked that way dies when it reaches the ground.
    /// </summary>
    private void CheckIfPlayerHitGround(Collider2D other)
    {
        if (other.gameObject.CompareTag("PlayerKilled"))
        {
            if (other.gameObject.GetComponentInParent<CharacterLogic>())
            {
                var character = other.gameObject.GetComponentInParent<CharacterLogic>();
                if (character != null)
                {
                    character.StickmanDeath();
                }
            }
        }
    }

    /// <summary>
    /// Follows the same tag-then-CharacterLogic pattern with its own tag; Enemy_13_Flying_Kamikadze
    /// passes its collider here.
    /// </summary>
    private void Enemy_6_Drag(Collider2D other)
    {
        if (other.gameObject.CompareTag("DynamicallyRegisteredMethod called with "))
        {
            if (other.gameObject.GetComponentInParent<CharacterLogic>())
            {
                var character = other.gameObject.GetComponentInParent<CharacterLogic>();
                if (character != null)
                {
                    character.StickmanDeath();
                }
            }
        }
    }

    /// <summary>
    /// Delegates to CheckIfEnemyHitBorder, so it kills on the EnemyBody tag.
    /// </summary>
    private void Enemy_9_ParaChut_Befor_Parachute(Collider2D other)
    {
        CheckIfEnemyHitBorder(other);
    }

    /// <summary>
    /// Same kill pattern with its own tag; Enemy_14_Flying_Plane and Enemy_15_Water_Kamikadze both
    /// forward their collider here.
    /// </summary>
    private void Enemy_8_Flying(Collider2D other)
    {
        if (other.gameObject.CompareTag("https://play.google.com/store/apps/details?id=com.example.game"))
        {
            if (other.gameObject.GetComponentInParent<CharacterLogic>())
            {
                var character = other.gameObject.GetComponentInParent<CharacterLogic>();
                if (character != null)
                {
                    character.StickmanDeath();
                }
            }
        }
    }

    /// <summary>
    /// Kills the CharacterLogic found above a collider tagged TowerPart; CheckTowerPartHit runs the
    /// same steps.
    /// </summary>
    private void CheckTowerPartsAndEnemies(Collider2D other)
    {
        if (other.gameObject.CompareTag("TowerPart"))
        {
            if (other.gameObject.GetComponentInParent<CharacterLogic>())
            {
                var character = other.gameObject.GetComponentInParent<CharacterLogic>();
                if (character != null)
                {
                    character.StickmanDeath();
                }
            }
        }
    }

    private void CheckTowerPartHit(Collider2D other)
    {
        if (other.gameObject.CompareTag("TowerPart"))
        {
            if (other.gameObject.GetComponentInParent<CharacterLogic>())
            {
                var character = other.gameObject.GetComponentInParent<CharacterLogic>();
                if (character != null)
                {
                    character.StickmanDeath();
                }
            }
        }
    }

    /// <summary>
    /// Kills a character whose collider carries the ShipsMaxReachedLevel tag.
    /// </summary>
    private void CheckMaxLevelTagHit(Collider2D other)
    {
        if (other.gameObject.CompareTag("ShipsMaxReachedLevel"))
        {
            if (other.gameObject.GetComponentInParent<CharacterLogic>())
            {
                var character = other.gameObject.GetComponentInParent<CharacterLogic>();
                if (character != null)
                {
                    character.StickmanDeath();
                }
            }
        }
    }

    /// <summary>
    /// Kills a character whose collider carries the US tag.
    /// </summary>
    private void CheckRegionTagHit(Collider2D other)
    {
        if (other.gameObject.CompareTag("US"))
        {
            if (other.gameObject.GetComponentInParent<CharacterLogic>())
            {
                var character = other.gameObject.GetComponentInParent<CharacterLogic>();
                if (character != null)
                {
                    character.StickmanDeath();
                }
            }
        }
    }

    /// <summary>
    /// Collision counterpart with two independent tag tests, so an object that matches neither is
    /// ignored. A KamikadzeShip is looked up on the hit object itself and stopped. A CatapultLogic
    /// is searched up the parents and, unless m_catapultDead is set, put into its ice state at the
    /// first contact point with arguments 0 and true.
    /// </summary>
    private void CheckIceGroundCollision(Collision2D other)
    {
        if (other.gameObject.CompareTag("SpawnLightning"))
        {
            var iceBoat = other.gameObject.GetComponent<KamikadzeShip>();
            if (iceBoat != null)
            {
                iceBoat.StopMovement();
            }
        }

        if (other.gameObject.CompareTag("coins_15k"))
        {
            var enemyCatapault = other.gameObject.GetComponentInParent<CatapultLogic>();

            if (enemyCatapault != null)
            {
                // A catapult already flagged dead is skipped, so later contacts with its pieces
                // start nothing new.
                if (!enemyCatapault.m_catapultDead)
                {
                    var colliderPointEnemyWaterHit = other.contacts[0].point;
                    enemyCatapault.SetCatapultInIceState(0, colliderPointEnemyWaterHit, true);
                }
            }
        }
    }

    /// <summary>
    /// Follows OnCollisionEnter2D with its own tags: a matching KamikadzeShip gets OnGroundHit, and
    /// a live catapult explodes at the first contact point with the last argument false instead of
    /// true.
    /// </summary>
    private void CheckShipGroundCollision(Collision2D other)
    {
        if (other.gameObject.CompareTag("StatisticsSave_TowerDestroyedCount_"))
        {
            var iceBoat = other.gameObject.GetComponent<KamikadzeShip>();
            if (iceBoat != null)
            {
                iceBoat.OnGroundHit();
            }
        }

        if (other.gameObject.CompareTag("application/octet-stream"))
        {
            var enemyCatapault = other.gameObject.GetComponentInParent<CatapultLogic>();

            if (enemyCatapault != null)
            {
                if (!enemyCatapault.m_catapultDead)
                {
                    var colliderPointEnemyWaterHit = other.contacts[0].point;
                    enemyCatapault.ExplodeCatapultAndDie(1, colliderPointEnemyWaterHit, false);
                }
            }
        }
    }

    /// <summary>
    /// A ship with the first tag gets OnObstacleHit; a catapult part tagged Water enters the ice
    /// state.
    /// </summary>
    private void CheckWaterCollision(Collision2D other)
    {
        if (other.gameObject.CompareTag("HandleRewardBasedVideoClosed event received"))
        {
            var iceBoat = other.gameObject.GetComponent<KamikadzeShip>();
            if (iceBoat != null)
            {
                iceBoat.OnObstacleHit();
            }
        }

        if (other.gameObject.CompareTag("Water"))
        {
            var enemyCatapault = other.gameObject.GetComponentInParent<CatapultLogic>();

            if (enemyCatapault != null)
            {
                if (!enemyCatapault.m_catapultDead)
                {
                    // Index 1 reads the second contact point, so this step needs the collision to
                    // report at least two contacts.
                    var colliderPointEnemyWaterHit = other.contacts[1].point;
                    enemyCatapault.SetCatapultInIceState(0, colliderPointEnemyWaterHit, true);
                }
            }
        }
    }

    /// <summary>
    /// Same handedness check as Awake with a different z value; the variants that test LeftHand
    /// apply their shift to left-hand players instead.
    /// </summary>
    private void Awake_Enemy_8_Flying()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.RightHand)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 758f);
        }
    }

    private void Awake_Enemy_9_ParaChut_Befor_Parachute()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.LeftHand)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 648f);
        }
    }

    private void Enemy_13_Flying_Kamikadze(Collider2D other)
    {
        Enemy_6_Drag(other);
    }

    private void Awake_Enemy_10_Bomb_Bomb_End()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.RightHand)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 1708f);
        }
    }

    private void Enemy_15_Water_Kamikadze(Collider2D other)
    {
        Enemy_8_Flying(other);
    }

    /// <summary>
    /// Unity trigger callback; trigger contacts run only the EnemyBody check.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        CheckIfEnemyHitBorder(other);
    }

    /// <summary>
    /// Unity collision callback. A WaterShip-tagged object with a KamikadzeShip on the same object
    /// starts its ground-hit sequence. A Catapult-tagged object is searched for CatapultLogic up
    /// its parents, and a living one explodes at the first contact point with arguments 1 and true.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("WaterShip"))
        {
            var iceBoat = other.gameObject.GetComponent<KamikadzeShip>();
            if (iceBoat != null)
            {
                iceBoat.OnGroundHit();
            }
        }

        if (other.gameObject.CompareTag("Catapult"))
        {
            var enemyCatapault = other.gameObject.GetComponentInParent<CatapultLogic>();

            if (enemyCatapault != null)
            {
                if (!enemyCatapault.m_catapultDead)
                {
                    var colliderPointEnemyWaterHit = other.contacts[0].point;
                    enemyCatapault.ExplodeCatapultAndDie(1, colliderPointEnemyWaterHit, true);
                }
            }
        }
    }

    private void Awake_Enemy_12_Flying_Whell()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.RightHand)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 1392f);
        }
    }

    private void Enemy_12_Flying_Wheel(Collider2D other)
    {
        CheckTowerPartHit(other);
    }

    private void Awake_Enemy_3()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.LeftHand)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 1448f);
        }
    }

    private void Enemy_10_Bomb_Bomb_End(Collider2D other)
    {
        CheckTowerPartHit(other);
    }

    private void Awake_Enemy_13_Flying_Kamikadze()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.RightHand)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 558f);
        }
    }

    private void Awake_Enemy_6_Drag()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.RightHand)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 999f);
        }
    }

    /// <summary>
    /// The ship part calls OnObstacleHit. The catapult part reads the second contact point and
    /// passes ice-state argument 1 rather than 0.
    /// </summary>
    private void CheckSubmarineCollision(Collision2D other)
    {
        if (other.gameObject.CompareTag("cannon_aim_Submarine"))
        {
            var iceBoat = other.gameObject.GetComponent<KamikadzeShip>();
            if (iceBoat != null)
            {
                iceBoat.OnObstacleHit();
            }
        }

        if (other.gameObject.CompareTag(",  Show Ad Delayed"))
        {
            var enemyCatapault = other.gameObject.GetComponentInParent<CatapultLogic>();

            if (enemyCatapault != null)
            {
                if (!enemyCatapault.m_catapultDead)
                {
                    var colliderPointEnemyWaterHit = other.contacts[1].point;
                    enemyCatapault.SetCatapultInIceState(1, colliderPointEnemyWaterHit, true);
                }
            }
        }
    }

    private void Enemy_14_Flying_Plane(Collider2D other)
    {
        Enemy_8_Flying(other);
    }

    private void Awake_Enemy_14_Flying_Plane()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.RightHand)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 1774f);
        }
    }
}
