using UnityEngine;

/// <summary>
/// Links two side transforms with a ray and removes the sides and itself when either side is gone
/// or they drift too far apart.
/// </summary>
public class LightningRayController : MonoBehaviour {
    public Transform lightningSideA, lightningSideB;
    private float _distance;

    public float distance
    {
        get { return _distance; }
        set { _distance = value; }
    }

    public float destroyTime = .7f;

    public void DurationOfFlash(float value)
    {
        destroyTime = value;
    }

    //call this function to set the lightning rays between two transforms,
    //either way you'll have to set lightning rays manually
    public void SetSides(Transform A, Transform B)
    {
        // Parenting with a zero local position keeps each side on its target as the target moves,
        // and destroying the target also destroys the side.
        lightningSideA.SetParent(A);
        lightningSideA.localPosition = Vector3.zero;
        lightningSideB.SetParent(B);
        lightningSideB.localPosition = Vector3.zero;
        DestroyRay();
    }
    //call this function to set the lightning rays between two positions,
    //either way you'll have to set lightning rays manually
    public void SetSides(Vector3 A, Vector3 B)
    {
        // Unparented sides stay at fixed world positions.
        lightningSideA.SetParent(null);
        lightningSideA.position = A;
        lightningSideB.SetParent(null);
        lightningSideB.position = B;
        DestroyRay();
    }
    void DestroyRay()
    {
        Invoke("˝˜ˡ˚˰˲ː", destroyTime);
    }
    // Update is called once per frame
    void Update()
    {
        // Distance is measured in 2D, and the ray is removed once the sides are more than twice
        // distance apart. With distance 3, a gap above 6 triggers removal.
        if (lightningSideA == null || lightningSideB == null || Vector2.Distance(lightningSideA.position, lightningSideB.position) > distance * 2f)
        {
            SelfDestruct();
        }
    }

    void SelfDestruct()
    {
        // Cancels the pending timed call so it cannot run after this object is destroyed.
        CancelInvoke();
        if (lightningSideA != null)
            Destroy(lightningSideA.gameObject);
        if (lightningSideB != null)
            Destroy(lightningSideB.gameObject);
        Destroy(gameObject);
    }

}
