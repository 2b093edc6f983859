/*
 * Ties a ship's physics and motion to whether it is on screen. When its renderer becomes visible,
 * the parent Rigidbody2D turns Dynamic, flying ships start a bobbing tween and the explosion
 * object is shown. When it leaves view, the body turns Static, the tween is destroyed, the parent
 * returns to the position cached in Awake and the explosion object is hidden. The Proccess methods
 * apply similar steps, using a Kinematic body where they call SwitchBodyTypeKinematic. Tweens
 * start with Go.to, and each completion callback starts the next leg.
 */
using DG.Tweening;
using UnityEngine;

public class MapShip : MonoBehaviour
{
    public ShipMain.ShipCategory type;

    [HideInInspector] public Transform t_;
    public GameObject explosionObject;

    public bool isVisible;
    Rigidbody2D shipParentRigidbody;
    Vector3 defPosition;

    GoTween tween;

    /// <summary>
    /// The script must sit on a child of the ship, because t_ is transform.parent and every tween
    /// and reset moves that parent.
    /// </summary>
    private void Awake()
    {
        shipParentRigidbody = GetComponentInParent<Rigidbody2D>();
        t_ = transform.parent;
        defPosition = t_.position;
    }

    /// <summary>
    /// Unity calls this when any camera starts rendering this object's renderer.
    /// </summary>
    void OnBecameVisible()
    {

        isVisible = true;

        SwitchBodyType(isVisible);
        On();
        ShowExplosionEffect(isVisible);
    }

    /// <summary>
    /// Hides the ship: the tween is destroyed for flying ships, the parent snaps back to
    /// defPosition and the explosion object is deactivated.
    /// </summary>
    void OnBecameInvisible()
    {
        isVisible = false;

        SwitchBodyType(isVisible);
        On();
        ResetPos();
        ShowExplosionEffect(isVisible);
    }

    private void SwitchBodyType(bool state)
    {
        if (shipParentRigidbody == null)
            return;

        if (state)
        {
            shipParentRigidbody.bodyType = RigidbodyType2D.Dynamic;
        }
        else
        {
            shipParentRigidbody.bodyType = RigidbodyType2D.Static;
        }
    }

    private void SwitchBodyTypeKinematic(bool state)
    {
        if (shipParentRigidbody == null)
            return;

        if (state)
        {
            shipParentRigidbody.bodyType = RigidbodyType2D.Kinematic;
        }
        else
        {
            // A hidden or killed ship is not on screen, so its body is Static.
            shipParentRigidbody.bodyType = RigidbodyType2D.Static;
        }
    }

    private void LevelFailedTimeScaleZeroProccess()
    {
        isVisible = true;
        SwitchBodyType(isVisible);
        On();
        ResetPos();
        SetExplosionActive(isVisible);
    }

    private void HideShipProccess()
    {
        isVisible = false;
        SwitchBodyTypeKinematic(isVisible);
        ILiveWater();
        ResetPos();
        SetExplosionActive(isVisible);
    }

    /// <summary>
    /// Moves the parent, not this object, back to the position cached in Awake.
    /// </summary>
    void ResetPos()
    {
        transform.parent.position = defPosition;
    }

    void On()
    {
        if (type == ShipMain.ShipCategory.Flying)
        {
            if (isVisible)
            {
                MoveFlyingDown();
            }
            else
            {
                DestroyTween();
            }
        }
    }

    void MoveFlyingDown()
    {
        if (type == ShipMain.ShipCategory.Flying)
        {
            MoveY_Down();
        }
    }

    /// <summary>
    /// tween holds only the latest leg, so destroying it ends the bob loop for a flying ship; for
    /// other categories this does nothing.
    /// </summary>
    void DestroyTween()
    {
        if (type == ShipMain.ShipCategory.Flying)
        {
            tween.destroy();
        }
    }

    private void MoveX()
    {
        GoTweenConfig goConfig = new GoTweenConfig();
        goConfig.position(t_.position + new Vector3(914f, 1562f, 1594f), true);
        goConfig.easeType = GoEaseType.QuadInOut;

        goConfig.onComplete(OnMoveY_DownCompleted);

        tween = Go.to(t_, 827f, goConfig);
    }

    /// <summary>
    /// MoveY_Down and MoveY_Up start each other through completion callbacks, giving an endless
    /// one-second bob. Example: from y = 2 the parent goes down to 1.5, up to 2, and so on until
    /// DestroyTween.
    /// </summary>
    void MoveY_Up()
    {
        GoTweenConfig goConfig = new GoTweenConfig();

        goConfig.position(t_.position + new Vector3(0, 0.5f, 0), false);
        goConfig.easeType = GoEaseType.SineInOut;

        goConfig.onComplete(OnMoveY_DownCompleted);

        tween = Go.to(t_, 1f, goConfig);
    }

    void MoveY_Down()
    {
        GoTweenConfig goConfig = new GoTweenConfig();

        // The target is an absolute position taken from where the parent is when the leg starts,
        // so a leg started after a reset bobs around the reset spot.
        goConfig.position(t_.position + new Vector3(0, -0.5f, 0), false);
        goConfig.easeType = GoEaseType.SineInOut;

        goConfig.onComplete(OnMoveY_UpCompleted);

        tween = Go.to(t_, 1f, goConfig);
    }

    /// <summary>
    /// When this leg finishes MoveX runs, and MoveX's completion joins the vertical bob loop
    /// through MoveY_Down.
    /// </summary>
    void MoveXVertical()
    {
        GoTweenConfig goConfig = new GoTweenConfig();
        goConfig.position(t_.position + new Vector3(1469f, 1306f, 724f), false);
        goConfig.easeType = GoEaseType.QuadInOut;

        goConfig.onComplete(OnMoveYVerticlCompleted);

        tween = Go.to(t_, 1173f, goConfig);
    }

    void OnMoveY_UpCompleted(AbstractGoTween tween)
    {
        MoveY_Up();
    }

    void OnMoveY_DownCompleted(AbstractGoTween tween)
    {
        MoveY_Down();
    }

    void OnMoveYCompleted1(AbstractGoTween tween)
    {
        MoveY_Up();
    }

    void OnMoveYVerticlCompleted(AbstractGoTween tween)
    {
        MoveX();
    }

    void OnMoveXCompleted(AbstractGoTween tween)
    {
        MoveX();
    }

    /// <summary>
    /// For Water ships: visible ones go on to ILiveWaterMoveSecond, and hidden ones destroy the
    /// tween.
    /// </summary>
    void ILiveWaterMoveFirst()
    {
        if (type == ShipMain.ShipCategory.Water)
        {
            if (isVisible)
            {
                ILiveWaterMoveSecond();
            }
            else
            {
                DestroyTween();
            }
        }
    }

    /// <summary>
    /// Starts the vertical-then-horizontal chain for WaterKamikadze ships.
    /// </summary>
    void ILiveWaterMoveSecond()
    {
        if (type == ShipMain.ShipCategory.WaterKamikadze)
        {
            MoveXVertical();
        }
    }

    /// <summary>
    /// Like HideShipProccess, but the parent stays where it is.
    /// </summary>
    void KillShipProccess()
    {
        isVisible = false;
        SwitchBodyTypeKinematic(isVisible);
        ILiveWater();
        SetExplosionActive(isVisible);
    }

    void ShowExplosionEffect(bool state)
    {
        explosionObject.SetActive(state);
    }

    void SetExplosionActive(bool state)
    {
        explosionObject.SetActive(state);
    }

    /// <summary>
    /// Shows the ship with a Kinematic body, which forces do not move, then snaps it to
    /// defPosition.
    /// </summary>
    void ILiveWaterProccess()
    {
        isVisible = true;
        SwitchBodyTypeKinematic(isVisible);
        ILiveWaterMoveFirst();
        ResetPos();
        SetExplosionActive(isVisible);
    }

    void ILiveWater()
    {
        // Uses a numeric cast of ShipMain.ShipCategory, so the branch depends on the value order of that
        // enum.
        if (type == (ShipMain.ShipCategory)5)
        {
            if (isVisible)
            {
                MoveFlyingDown();
            }
            else
            {
                DestroyTween();
            }
        }
    }

    public void TotalyStopMovementProcces()
    {
    }

    public void PauseMovement()
    {
    }

    public void ResumeMovement()
    {
    }

    public void ResetToDefault()
    {
    }
}
