/*
 * Keeps a 2D arrow pointed along its flight by setting its transform's right axis to the rigidbody
 * velocity on each physics step. Any of six public methods removes the arrow, and each one just
 * destroys its GameObject.
 */
using Logic;
using Logic.Global;
using UnityEngine;

public class ArrowControllerD : MonoBehaviour
{
    public ArrowLogic arrowLogic;
    private Rigidbody2D body;
    private Transform cachedTransform;

    public void DestroyArrow()
    {
        Destroy(base.gameObject);
    }

    private void FixedUpdate()
    {
        // Zero velocity is skipped, so an arrow at rest keeps its last heading instead of snapping
        // to a zero direction.
        if (this.body.velocity.magnitude > 0f)
        {
            this.cachedTransform.right = (UnityEngine.Vector3)this.body.velocity;
        }
    }

    public void RemoveArrow()
    {
        Destroy(base.gameObject);
    }

    public void Despawn()
    {
        Destroy(base.gameObject);
    }

    public void SelfDestroy()
    {
        Destroy(base.gameObject);
    }

    private void Start()
    {
        this.body = base.GetComponent<Rigidbody2D>();
        this.cachedTransform = base.GetComponent<Transform>();
    }

    public void DisposeArrow()
    {
        Destroy(base.gameObject);
    }

    public void DiscardArrow()
    {
        Destroy(base.gameObject);
    }
}
