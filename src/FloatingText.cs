/*
 * Shows a text label whose object destroys itself lifetime seconds after each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    public Text label;

    public float lifetime;

    private void OnEnable()
    {
        Destroy(base.gameObject, lifetime);
    }

    public void SetText(string text)
    {
        label.text = text;
    }
}
