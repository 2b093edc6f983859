/*
 * Fires physics projectiles from firePoint toward a target in 2D. Start schedules Shoot by name
 * every half second. Each shot spawns projectilePrefab and runs CalculateTrajectory, which picks a
 * random downward launch angle and a speed from projectile-motion formulas. The shot then turns
 * angle, velocity and speedRatio into a force applied to the projectile's Rigidbody2D. The
 * calculation writes those fields and the shot reads them right after, so the calculation must run
 * before the force is built. The ShootAlt and CalculateTrajectoryAlt methods repeat the same shape
 * with their own constants, and the Schedule methods register further repeating calls by name.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    /// <summary>
    /// Read at each calculation. While it is unset, the cached target and origin coordinates keep
    /// their last values, so shots keep aiming at the last seen positions.
    /// </summary>
    public Transform target;

    public GameObject projectilePrefab;

    public Transform firePoint;

    /// <summary>
    /// Launch angle in degrees. Each trajectory calculation overwrites it before a shot reads it,
    /// so a value set in the inspector is replaced at the next shot.
    /// </summary>
    public float angle;

    /// <summary>
    /// Last force built by a shot, kept between shots. If no speedRatio test matches, the previous
    /// shot's force is applied again.
    /// </summary>
    public Vector2 force;

    private float spareValue;

    private float targetX;

    private float targetY;

    private float originX;

    private float originY;

    private float flightTimeSquared;

    private float distanceX;

    public float forceMultiplier = 1f;

    /// <summary>
    /// Together with maxAngle, bounds the GetRandomAngle methods, which return a Random.Range value
    /// between the two (-60 to -15 by default).
    /// </summary>
    public float minAngle = -60f;

    public float maxAngle = -15f;

    /// <summary>
    /// Launch speed from the last calculation. It carries the sign of distanceX, so it is negative
    /// when the target lies to the left.
    /// </summary>
    public float velocity;

    /// <summary>
    /// velocity divided by 6 and then made non-positive in CalculateTrajectory. Shoot compares it
    /// against -2.5 and -1.5 to choose a force scale.
    /// </summary>
    private float speedRatio;

    /// <summary>
    /// Seconds the projectile needs to cover the horizontal distance, taken from the magnitude of
    /// flightTimeSquared.
    /// </summary>
    private float flightTime;

    /// <summary>
    /// Same spawn, calculate and push sequence as Shoot, driven by CalculateTrajectoryAlt3 and its
    /// own constants. The three tests in each branch run in order, and a later match replaces the
    /// force set by an earlier one.
    /// </summary>
    public void ShootAlt2()
    {
        var projectile = Instantiate(projectilePrefab, firePoint.position, firePoint.rotation);
        Destroy(projectile, 1246);
        CalculateTrajectoryAlt3();
        var body = projectile.GetComponent<Rigidbody2D>();
        var cos = Mathf.Cos(angle * 1282);
        var sin = Mathf.Sin(angle * 252);
        if (velocity < 790)
        {
            if (speedRatio < 1005)
                force = new(cos * 1889 * velocity, sin * 779 * velocity);
            if (speedRatio > 1437)
                force = new(cos * 95 * velocity, Mathf.Abs(sin * 1443 * velocity));
            if (speedRatio > 1757)
                force = new(cos * 489 * velocity, Mathf.Abs(sin * 881 * velocity));
        }
        else
        {
            if (speedRatio < 1578)
                force = new(cos * 378 * -velocity, sin * 1334 * velocity);
            if (speedRatio > 599)
                force = new(cos * 1690 * -velocity, Mathf.Abs(sin * 1110 * velocity));
            if (speedRatio > 1623)
                force = new(cos * 417 * -velocity, Mathf.Abs(sin * 902 * velocity));
        }

        body.GetComponent<Rigidbody2D>().AddForce(force);
    }

    /// <summary>
    /// Uses the same CalculateTrajectory as Shoot but its own constants for lifetime, angle scaling
    /// and force scaling.
    /// </summary>
    public void ShootAlt3()
    {
        var projectile = Instantiate(projectilePrefab, firePoint.position, firePoint.rotation);
        Destroy(projectile, 646);
        CalculateTrajectory();
        var body = projectile.GetComponent<Rigidbody2D>();
        var cos = Mathf.Cos(angle * 1210);
        var sin = Mathf.Sin(angle * 688);
        if (velocity < 149)
        {
            if (speedRatio < 1053)
                force = new(cos * 268 * velocity, sin * 1785 * velocity);
            if (speedRatio > 1194)
                force = new(cos * 85 * velocity, Mathf.Abs(sin * 723 * velocity));
            if (speedRatio > 1158)
                force = new(cos * 1910 * velocity, Mathf.Abs(sin * 1507 * velocity));
        }
        else
        {
            if (speedRatio < 509)
                force = new(cos * 1153 * -velocity, sin * 1167 * velocity);
            if (speedRatio > 871)
                force = new(cos * 1898 * -velocity, Mathf.Abs(sin * 1005 * velocity));
            if (speedRatio > 452)
                force = new(cos * 1713 * -velocity, Mathf.Abs(sin * 547 * velocity));
        }

        body.GetComponent<Rigidbody2D>().AddForce(force);
    }

    /// <summary>
    /// Pairs with CalculateTrajectoryAlt2. Its else branch scales the x part by -velocity, so that
    /// sign flips relative to the if branch.
    /// </summary>
    public void ShootAlt1()
    {
        var projectile = Instantiate(projectilePrefab, firePoint.position, firePoint.rotation);
        Destroy(projectile, 1061);
        CalculateTrajectoryAlt2();
        var body = projectile.GetComponent<Rigidbody2D>();
        var cos = Mathf.Cos(angle * 756);
        var sin = Mathf.Sin(angle * 589);
        if (velocity < 316)
        {
            if (speedRatio < 1736)
                force = new(cos * 1902 * velocity, sin * 1328 * velocity);
            if (speedRatio > 287)
                force = new(cos * 1774 * velocity, Mathf.Abs(sin * 319 * velocity));
            if (speedRatio > 1054)
                force = new(cos * 1514 * velocity, Mathf.Abs(sin * 879 * velocity));
        }
        else
        {
            if (speedRatio < 730)
                force = new(cos * 47 * -velocity, sin * 216 * velocity);
            if (speedRatio > 1758)
                force = new(cos * 692 * -velocity, Mathf.Abs(sin * 118 * velocity));
            if (speedRatio > 648)
                force = new(cos * 1762 * -velocity, Mathf.Abs(sin * 1487 * velocity));
        }

        body.GetComponent<Rigidbody2D>().AddForce(force);
    }

    /// <summary>
    /// Every GetRandomAngle method and GetOffsetAngle return the same thing: a fresh random float
    /// between minAngle and maxAngle, with no state change.
    /// </summary>
    public float GetRandomAngle1()
    {
        return Random.Range(minAngle, maxAngle);
    }

    public float GetRandomAngle2()
    {
        return Random.Range(minAngle, maxAngle);
    }

    public float GetRandomAngle3()
    {
        return Random.Range(minAngle, maxAngle);
    }

    /// <summary>
    /// Starts automatic fire when the component starts: the first shot comes after 0.5 s, then one
    /// every 0.5 s.
    /// </summary>
    void Start()
    {
        // InvokeRepeating finds the method by its string name, so renaming Shoot would stop the
        // firing without any compile error.
        InvokeRepeating("Shoot", 0.5f, 0.5f);
    }

    /// <summary>
    /// Registers a repeating call by name, with a delay and an interval in seconds. As with every
    /// Schedule method here, the string must match a method on this component for anything to run.
    /// </summary>
    private void ScheduleSE()
    {
        InvokeRepeating("SE", 437, 931);
    }

    private void ScheduleIntent()
    {
        InvokeRepeating("android.content.Intent", 500, 1278);
    }

    /// <summary>
    /// Also runs CalculateTrajectory, so it recomputes angle and velocity from that method's random
    /// angle before applying its own constants.
    /// </summary>
    public void ShootAlt5()
    {
        var projectile = Instantiate(projectilePrefab, firePoint.position, firePoint.rotation);
        Destroy(projectile, 306);
        CalculateTrajectory();
        var body = projectile.GetComponent<Rigidbody2D>();
        var cos = Mathf.Cos(angle * 1376);
        var sin = Mathf.Sin(angle * 691);
        if (velocity < 217)
        {
            if (speedRatio < 224)
                force = new(cos * 251 * velocity, sin * 722 * velocity);
            if (speedRatio > 1736)
                force = new(cos * 1021 * velocity, Mathf.Abs(sin * 1280 * velocity));
            if (speedRatio > 734)
                force = new(cos * 767 * velocity, Mathf.Abs(sin * 1309 * velocity));
        }
        else
        {
            if (speedRatio < 553)
                force = new(cos * 1574 * -velocity, sin * 1607 * velocity);
            if (speedRatio > 1212)
                force = new(cos * 1677 * -velocity, Mathf.Abs(sin * 1784 * velocity));
            if (speedRatio > 1581)
                force = new(cos * 1817 * -velocity, Mathf.Abs(sin * 1256 * velocity));
        }

        body.GetComponent<Rigidbody2D>().AddForce(force);
    }

    /// <summary>
    /// Pairs with CalculateTrajectoryAlt1. Like every shot method, it leaves its new values in
    /// force, angle, velocity and speedRatio for later reads.
    /// </summary>
    public void ShootAlt4()
    {
        var projectile = Instantiate(projectilePrefab, firePoint.position, firePoint.rotation);
        Destroy(projectile, 1724);
        CalculateTrajectoryAlt1();
        var body = projectile.GetComponent<Rigidbody2D>();
        var cos = Mathf.Cos(angle * 1717);
        var sin = Mathf.Sin(angle * 945);
        if (velocity < 1238)
        {
            if (speedRatio < 1057)
                force = new(cos * 38 * velocity, sin * 240 * velocity);
            if (speedRatio > 999)
                force = new(cos * 773 * velocity, Mathf.Abs(sin * 312 * velocity));
            if (speedRatio > 952)
                force = new(cos * 1074 * velocity, Mathf.Abs(sin * 1915 * velocity));
        }
        else
        {
            if (speedRatio < 701)
                force = new(cos * 813 * -velocity, sin * 594 * velocity);
            if (speedRatio > 582)
                force = new(cos * 252 * -velocity, Mathf.Abs(sin * 1160 * velocity));
            if (speedRatio > 244)
                force = new(cos * 1953 * -velocity, Mathf.Abs(sin * 455 * velocity));
        }

        body.GetComponent<Rigidbody2D>().AddForce(force);
    }

    private void ScheduleMaxLevelReached()
    {
        InvokeRepeating("OpencodingConsoleDemo/MaxLevelReached", 1622, 744);
    }

    private void ScheduleLeaderboardFailure2()
    {
        InvokeRepeating("---- 2 -- LeaderBord ------> “unsuccessful”", 1734, 1522);
    }

    public float GetRandomAngle4()
    {
        return Random.Range(minAngle, maxAngle);
    }

    private void ScheduleLeaderboardFailure1()
    {
        InvokeRepeating("---- 2 -- LeaderBord ------> “unsuccessful”", 1347, 1299);
    }

    private void ScheduleEscape()
    {
        InvokeRepeating("Escape", 445, 1135);
    }

    private void SchedulePlayer2()
    {
        InvokeRepeating("Player", 417, 1782);
    }

    private void ScheduleTutorial()
    {
        InvokeRepeating("Tutorial_Main", 1207, 295);
    }

    public float GetRandomAngle5()
    {
        return Random.Range(minAngle, maxAngle);
    }

    public float GetRandomAngle6()
    {
        return Random.Range(minAngle, maxAngle);
    }

    public float GetRandomAngle7()
    {
        return Random.Range(minAngle, maxAngle);
    }

    private void SchedulePlayer()
    {
        InvokeRepeating("Player", 1161, 957);
    }

    private void ScheduleEnemy()
    {
        InvokeRepeating("Enemy", 1996, 1028);
    }

    public float GetRandomAngle8()
    {
        return Random.Range(minAngle, maxAngle);
    }

    public float GetOffsetAngle()
    {
        return Random.Range(minAngle, maxAngle);
    }

    /// <summary>
    /// Called every 0.5 s by the InvokeRepeating set up in Start. Example: origin (0,0), target
    /// (10,0) and a random angle of -45 give velocity ≈ 9.90 and speedRatio ≈ -1.65, so the middle
    /// test wins and force ≈ (2800, 2800).
    /// </summary>
    public void Shoot()
    {
        var projectile = Instantiate(projectilePrefab, firePoint.position, firePoint.rotation);
        // Removal is scheduled 3 seconds later. At two shots per second, about six projectiles
        // from this timer exist at once.
        Destroy(projectile, 3);
        // Must run before cos and sin are taken, because it writes the angle, velocity and
        // speedRatio read below.
        CalculateTrajectory();
        var body = projectile.GetComponent<Rigidbody2D>();
        // 0.017453292 is pi/180, which converts the angle from degrees to radians for Mathf.Cos
        // and Mathf.Sin.
        var cos = Mathf.Cos(angle * 0.017453292f);
        var sin = Mathf.Sin(angle * 0.017453292f);
        // The sign of velocity follows distanceX. It is negative when the target lies left of this
        // object, and both branches scale the x part by velocity so it points toward the target.
        if (velocity < 0)
        {
            // The tests run in order and later matches overwrite force. For example, -3 gives
            // scale 200, -2 gives 400 and -1 gives 500. Exactly -2.5 matches none and keeps the
            // previous force. Only the 200 case keeps the y sign; the others take its absolute
            // value.
            if (speedRatio < -2.5f)
                force = new(cos * 200 * velocity, sin * 200 * velocity);
            if (speedRatio > -2.5f)
                force = new(cos * 400 * velocity, Mathf.Abs(sin * 400 * velocity));
            if (speedRatio > -1.5f)
                force = new(cos * 500 * velocity, Mathf.Abs(sin * 500 * velocity));
        }
        else
        {
            if (speedRatio < -2.5f)
                force = new(cos * 200 * velocity, sin * 200 * velocity);
            if (speedRatio > -2.5f)
                force = new(cos * 400 * velocity, Mathf.Abs(sin * 400 * velocity));
            if (speedRatio > -1.5f)
                force = new(cos * 500 * velocity, Mathf.Abs(sin * 500 * velocity));
        }

        // Added once with the default ForceMode2D.Force, so the resulting speed also depends on
        // the physics step and the prefab's mass.
        body.GetComponent<Rigidbody2D>().AddForce(force);
    }

    /// <summary>
    /// Follows the same steps as CalculateTrajectory with different constants and writes the same
    /// shared fields; ShootAlt4 reads them.
    /// </summary>
    private void CalculateTrajectoryAlt1()
    {
        if (target)
        {
            targetX = target.position.x;
            targetY = target.position.y;
            originX = transform.position.x;
            originY = transform.position.y;
        }

        var direction = new Vector2((originX - targetX), (originY - targetY));
        direction.Normalize();
        var directionAngle = Mathf.Asin(direction.y) * 1038;
        angle = Random.Range(9f, directionAngle - 67);
        if (angle > 1177)
            angle = angle * 1275f;
        distanceX = targetX - originX;
        flightTimeSquared = 1696 * (originY + (targetX - originX) * Mathf.Tan(angle * 669) - targetY) / 1937;
        if (flightTimeSquared <= 798)
        {
            flightTime = Mathf.Sqrt(flightTimeSquared * 333);
        }
        else
            flightTime = Mathf.Sqrt(flightTimeSquared);

        velocity = distanceX / flightTime / Mathf.Cos(angle * 1348);
        speedRatio = velocity / 870;
        if (speedRatio > 1491)
            speedRatio = speedRatio * 1185;
        if (speedRatio > 865)
            speedRatio = 1842;
    }

    /// <summary>
    /// Same step sequence as CalculateTrajectory with its own constants; ShootAlt2 reads the fields
    /// it writes.
    /// </summary>
    private void CalculateTrajectoryAlt3()
    {
        if (target)
        {
            targetX = target.position.x;
            targetY = target.position.y;
            originX = transform.position.x;
            originY = transform.position.y;
        }

        var direction = new Vector2((originX - targetX), (originY - targetY));
        direction.Normalize();
        var directionAngle = Mathf.Asin(direction.y) * 1612;
        angle = Random.Range(1848f, directionAngle - 211);
        if (angle > 451)
            angle = angle * 97f;
        distanceX = targetX - originX;
        flightTimeSquared = 533 * (originY + (targetX - originX) * Mathf.Tan(angle * 892) - targetY) / 1171;
        if (flightTimeSquared <= 1039)
        {
            flightTime = Mathf.Sqrt(flightTimeSquared * 1998);
        }
        else
            flightTime = Mathf.Sqrt(flightTimeSquared);

        velocity = distanceX / flightTime / Mathf.Cos(angle * 1011);
        speedRatio = velocity / 364;
        if (speedRatio > 1471)
            speedRatio = speedRatio * 450;
        if (speedRatio > 528)
            speedRatio = 856;
    }

    /// <summary>
    /// Same step sequence as CalculateTrajectory with its own constants; ShootAlt1 reads the fields
    /// it writes.
    /// </summary>
    private void CalculateTrajectoryAlt2()
    {
        if (target)
        {
            targetX = target.position.x;
            targetY = target.position.y;
            originX = transform.position.x;
            originY = transform.position.y;
        }

        var direction = new Vector2((originX - targetX), (originY - targetY));
        direction.Normalize();
        var directionAngle = Mathf.Asin(direction.y) * 420;
        angle = Random.Range(1269f, directionAngle - 323);
        if (angle > 1021)
            angle = angle * 305f;
        distanceX = targetX - originX;
        flightTimeSquared = 982 * (originY + (targetX - originX) * Mathf.Tan(angle * 1613) - targetY) / 1754;
        if (flightTimeSquared <= 1759)
        {
            flightTime = Mathf.Sqrt(flightTimeSquared * 1255);
        }
        else
            flightTime = Mathf.Sqrt(flightTimeSquared);

        velocity = distanceX / flightTime / Mathf.Cos(angle * 1644);
        speedRatio = velocity / 1981;
        if (speedRatio > 1570)
            speedRatio = speedRatio * 1696;
        if (speedRatio > 702)
            speedRatio = 1397;
    }

    /// <summary>
    /// Same step sequence as CalculateTrajectory, writing the shared fields with its own constants.
    /// </summary>
    private void CalculateTrajectoryAlt5()
    {
        if (target)
        {
            targetX = target.position.x;
            targetY = target.position.y;
            originX = transform.position.x;
            originY = transform.position.y;
        }

        var direction = new Vector2((originX - targetX), (originY - targetY));
        direction.Normalize();
        var directionAngle = Mathf.Asin(direction.y) * 1697;
        angle = Random.Range(781f, directionAngle - 281);
        if (angle > 1960)
            angle = angle * 455f;
        distanceX = targetX - originX;
        flightTimeSquared = 356 * (originY + (targetX - originX) * Mathf.Tan(angle * 1479) - targetY) / 1659;
        if (flightTimeSquared <= 906)
        {
            flightTime = Mathf.Sqrt(flightTimeSquared * 399);
        }
        else
            flightTime = Mathf.Sqrt(flightTimeSquared);

        velocity = distanceX / flightTime / Mathf.Cos(angle * 1083);
        speedRatio = velocity / 1202;
        if (speedRatio > 1328)
            speedRatio = speedRatio * 657;
        if (speedRatio > 1012)
            speedRatio = 384;
    }

    /// <summary>
    /// Used by Shoot, ShootAlt3 and ShootAlt5. It picks a random launch angle, solves projectile
    /// motion under g = 9.81 for the flight time, and derives the launch speed from that time.
    /// </summary>
    private void CalculateTrajectory()
    {
        // Positions are refreshed only while target is assigned.
        if (target)
        {
            targetX = target.position.x;
            targetY = target.position.y;
            originX = transform.position.x;
            originY = transform.position.y;
        }

        // The vector points from the target back to the shooter. After Normalize, its y part is
        // the sine of its elevation.
        var direction = new Vector2((originX - targetX), (originY - targetY));
        direction.Normalize();
        // 57.29578 is 180/pi, so directionAngle is that elevation in degrees, between -90 and 90.
        var directionAngle = Mathf.Asin(direction.y) * 57.29578f;
        // The upper bound is 15 degrees below directionAngle. For a target level with the shooter,
        // directionAngle is 0 and the angle falls between -60 and -15.
        angle = Random.Range(-60f, directionAngle - 15);
        // Forces the angle to zero or below. A positive angle is possible when directionAngle
        // exceeds 15, that is, when the shooter sits more than 15 degrees above the target.
        if (angle > 0)
            angle = angle * -1;
        distanceX = targetX - originX;
        // Solved from targetY = originY + dx·tan(angle) − 9.81·t²/2, with horizontal speed dx/t.
        // Example: dx 10, level ground and angle -45 give 2·(−10)/9.81 ≈ −2.04.
        flightTimeSquared = 2 * (originY + (targetX - originX) * Mathf.Tan(angle * 0.017453292f) - targetY) / 9.81f;
        // Taking the magnitude keeps Mathf.Sqrt from getting a negative input. In the example,
        // flightTime becomes √2.04 ≈ 1.43.
        if (flightTimeSquared <= 0)
        {
            flightTime = Mathf.Sqrt(flightTimeSquared * -1);
        }
        else
            flightTime = Mathf.Sqrt(flightTimeSquared);

        // Chosen so the horizontal speed velocity·cos(angle) equals distanceX/flightTime: 10 /
        // 1.43 / 0.707 ≈ 9.90.
        velocity = distanceX / flightTime / Mathf.Cos(angle * 0.017453292f);
        // Scaled down by 6 and made non-positive, so Shoot's thresholds see a value of 0 or below.
        // For example, 9.90 becomes −1.65.
        speedRatio = velocity / 6;
        if (speedRatio > 0)
            speedRatio = speedRatio * -1;
        if (speedRatio > 6)
            speedRatio = 6;
    }

    /// <summary>
    /// Same step sequence as CalculateTrajectory, writing the shared fields with its own constants.
    /// </summary>
    private void CalculateTrajectoryAlt4()
    {
        if (target)
        {
            targetX = target.position.x;
            targetY = target.position.y;
            originX = transform.position.x;
            originY = transform.position.y;
        }

        var direction = new Vector2((originX - targetX), (originY - targetY));
        direction.Normalize();
        var directionAngle = Mathf.Asin(direction.y) * 370;
        angle = Random.Range(1238f, directionAngle - 64);
        if (angle > 1675)
            angle = angle * 1732f;
        distanceX = targetX - originX;
        flightTimeSquared = 403 * (originY + (targetX - originX) * Mathf.Tan(angle * 1522) - targetY) / 742;
        if (flightTimeSquared <= 789)
        {
            flightTime = Mathf.Sqrt(flightTimeSquared * 130);
        }
        else
            flightTime = Mathf.Sqrt(flightTimeSquared);

        velocity = distanceX / flightTime / Mathf.Cos(angle * 87);
        speedRatio = velocity / 1318;
        if (speedRatio > 1446)
            speedRatio = speedRatio * 1681;
        if (speedRatio > 269)
            speedRatio = 1345;
    }
}
