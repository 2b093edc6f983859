/*
 * Lets a boss ship destroy ships it strikes from one side. When an object tagged WaterShip enters
 * this trigger, the point of its collider bounds closest to this object gives an angle around that
 * ship. On one side the hit zone stops colliding with the ship; on the other, a ship that has
 * started moving is passed to the boss after killDelay seconds unless it is already scrapped.
 */
using UnityEngine;

public class BossHitShip : MonoBehaviour
{
    public ShipMain bossShip;

    private CircleCollider2D hitCollider;
    private ShipMain targetShip;

    float killDelay = 0.25f;

    private PointEffector2D pointEffector;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (bossShip.IsBossShip && other.gameObject.CompareTag("WaterShip"))
        {


            ShipMain ship = other.gameObject.GetComponent<ShipMain>();
            PolygonCollider2D shipCollider = other.gameObject.GetComponent<PolygonCollider2D>();
            Vector2 closestPoint = shipCollider.bounds.ClosestPoint(transform.position);

            float angle = GetAngle(ship.transform, closestPoint);

            // Below 180 means the closest point lies to the ship's left or straight above its
            // centre.
            if (angle < 180)
            {
                Physics2D.IgnoreCollision(hitCollider, shipCollider);
            }
            else if (ship._movementController.isMoveStart)
            {

                targetShip = ship;
                // Invoke finds KillShip by name, so renaming that method breaks the delayed kill
                // without a compile error.
                Invoke("KillShip", killDelay);
            }

        }
    }


    void KillShip()
    {
        if (!targetShip.IsOnScrapAlready)
        {

            bossShip.WaterBossDestroyShip(targetShip);

        }
    }
    public void DisableObject()
    {
        gameObject.SetActive(false);
    }

    public void EnablePointEffactor()
    {
        pointEffector.enabled = true;
    }

    void Awake()
    {
        hitCollider = GetComponent<CircleCollider2D>();
        pointEffector = GetComponent<PointEffector2D>();

    }

    private float GetAngle(Transform trans, Vector2 point)
    {

        Vector2 shipPosition = new Vector2(trans.position.x, trans.position.y);


        Vector3 direction = point - shipPosition;
        float radians = Mathf.Atan2(direction.x, direction.y);


        // Atan2 takes x before y here, so the angle is measured from the +y axis. After 360 minus
        // degrees and % 360, it lies in [0, 360): direction (1,0) gives 270, (-1,0) gives 90,
        // (0,1) gives 0 and (0,-1) gives 180.
        float angle = (360 - (radians * (180f / Mathf.PI))) % 360;

        return angle;



    }


}
