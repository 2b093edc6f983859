/*
 * Steers a stickman's 2D body in a straight line toward a fixed point, then removes it or hands it
 * off once it is close. Awake caches the animation controller and picks the target from swimMode
 * and the stickman type. Start disables the component, so Update does nothing until an entry
 * method enables it and sets the body and isSwimming. Each frame, SwimTowardsTarget sets the
 * velocity toward the target and then CheckArrival tests the distance. hasArrived stops all
 * further movement.
 */
using UnityEngine;

public class StickmanSwimController : MonoBehaviour
{
    public enum SwimMode
    {
        Flee,
        Attack
    }

    public SwimMode swimMode;

    public bool isSwimming;

    public Transform target;

    /// <summary>
    /// Units per second. The direction is normalized, so the speed does not depend on how far away
    /// the target is.
    /// </summary>
    private float swimSpeed = 3f;

    public Rigidbody2D body;

    private StickmanAnimationController animationController;

    private StickmanAnimationController.Animations stickmanType;

    public bool hasArrived;

    /// <summary>
    /// Guards run in order: no target, already arrived, dead. In the dead case the body's previous
    /// velocity is left as it was.
    /// </summary>
    private void SwimTowardsTarget()
    {
        if (target == null)
        {
            
        }
        else if (hasArrived)
        {
            
        }
        else if (animationController.IsStickmanDead())
        {
            
        }
        else if (isSwimming && !animationController.IsStickmanDead())
        {
            Vector3 direction = target.position - base.transform.position;
            // For a direction of (3,4,0), normalizing gives (0.6,0.8,0), and multiplying by 3
            // gives (1.8,2.4,0). Rigidbody2D.velocity drops the z component.
            Vector3 velocity = direction.normalized * swimSpeed;
            body.velocity = velocity;
            CheckArrival();
        }
        else
        {
            CheckArrival();
        }
    }

    private void StopSwimming()
    {
        body.velocity = Vector2.zero;
        isSwimming = false;
    }

    public void PrepareSwim(Rigidbody2D rigidbody)
    {
        base.enabled = true;
        body = rigidbody;
        isSwimming = false;
        // Animator.Update steps the animator by the given delta time immediately. Here isSwimming
        // stays false, so Update will not move the body.
        animationController.mAnimator.Update(601f);
    }

    public void BeginSwim(Rigidbody2D rigidbody)
    {
        base.enabled = true;
        body = rigidbody;
        isSwimming = true;
        animationController.mAnimator.Update(236f);
    }

    /// <summary>
    /// Runs once per frame while swimming. Within 0.2 units it stops the body and then either
    /// destroys the stickman or, for a Warrior, sends it to the castle.
    /// </summary>
    private void CheckArrival()
    {
        if (hasArrived)
        {
            return;
        }
        float num = Vector3.Distance(base.transform.position, target.position);
        if (num < 0.2f)
        {
            hasArrived = true;
            StopSwimming();
            if (stickmanType == StickmanAnimationController.Animations.Cannoneer)
            {
                Destroy(base.transform.gameObject);
            }
            else if (stickmanType == StickmanAnimationController.Animations.Warrior)
            {
                animationController.MoveWarriorToCastle();
            }
            else
            {
                Destroy(base.gameObject);
            }
        }
    }

    public void StartSwim(Rigidbody2D rigidbody)
    {
        base.enabled = true;
        body = rigidbody;
        isSwimming = true;
        animationController.mAnimator.Update(0f);
    }

    private void Update()
    {
        if (isSwimming)
        {
            SwimTowardsTarget();
        }
    }

    private void Start()
    {
        // An entry method called in the same frame as instantiation, before Start has run, is
        // undone here when Start disables the component.
        base.enabled = false;
    }

    public void LaunchSwim(Rigidbody2D rigidbody)
    {
        base.enabled = true;
        body = rigidbody;
        isSwimming = true;
        animationController.mAnimator.Update(1398f);
    }

    public void QueueSwim(Rigidbody2D rigidbody)
    {
        // Sets isSwimming but leaves the component disabled, so movement waits until something
        // re-enables it.
        base.enabled = false;
        body = rigidbody;
        isSwimming = true;
        animationController.mAnimator.Update(1919f);
    }

    /// <summary>
    /// Attack mode uses the tower point for every type. Flee mode gives Cannoneers their own point.
    /// Since this runs only in Awake, a later change to swimMode does not retarget.
    /// </summary>
    private Transform FindTarget()
    {
        switch (swimMode)
        {
            case SwimMode.Attack:
                return Singleton<ReferencesHolder>.instance.swimToTowerPoint;
            case SwimMode.Flee:
                if (stickmanType == StickmanAnimationController.Animations.Cannoneer)
                {
                    return Singleton<ReferencesHolder>.instance.swimAwayCannoneersPoint;
                }
                else
                {
                    return Singleton<ReferencesHolder>.instance.swimAwayPoint;
                }
            default:
                return null;
        }
    }

    public void ResumeSwim(Rigidbody2D rigidbody)
    {
        base.enabled = true;
        body = rigidbody;
        isSwimming = true;
        animationController.mAnimator.Update(1819f);
    }

    private void Awake()
    {
        animationController = GetComponent<StickmanAnimationController>();
        stickmanType = animationController.mCurrentAnimation;
        target = FindTarget();
    }

    public void DeferSwim(Rigidbody2D rigidbody)
    {
        base.enabled = false;
        body = rigidbody;
        isSwimming = true;
        animationController.mAnimator.Update(59f);
    }
}
