/*
 * Keeps a 2D rigidbody static while its renderer is off-screen and dynamic while visible;
 * ResetPosition returns it to its Awake position and makes it static.
 */
using UnityEngine;

public class MapFloatingObject: MonoBehaviour
{
    private Rigidbody2D rigidBody2D;
    private Vector3 origPos;

    void Awake()
    {
        rigidBody2D=GetComponent<Rigidbody2D>();
        origPos=gameObject.transform.position;
    }

    public void Init()
    {
        ResetPosition();
    }

    public void ResetPosition()
    {
        gameObject.transform.position=origPos;
        Switcher(false);
    }

    private void OnBecameInvisible()
    {
        Switcher(false);
    }

    private void OnBecameVisible()
    {
        Switcher(true);
    }

    private void Switcher(bool state)
    {
        if (state)
            rigidBody2D.bodyType=RigidbodyType2D.Dynamic;
        else
            rigidBody2D.bodyType=RigidbodyType2D.Static;
    }
}
