/*
 * Destroys its own game object whenever enabled, at once or after delay seconds when delayed is
 * set.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public bool delayed;
    public float delay;

    void OnEnable()
    {
        HandleDestruction();
    }
    void HandleDestruction()
    {
        if (delayed)
        {
            Destroy(gameObject, delay);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
