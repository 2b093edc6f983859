/*
 * Holds inspector choices for a text's color, shadow color and shadow intensity; Unity adds the
 * required Text and Outline components, while Awake and OnValidate contain no code.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[RequireComponent(typeof(Outline))]
[ExecuteInEditMode]
public class TextStyle : MonoBehaviour
{
    public TextColor fontColor;
    public ShadowColor shadowColor;
    public ShadowIntensity shadowIntensity;

    void OnValidate()
    {
    }

    void Awake()
    {
    }

    public enum ShadowIntensity
    {
        Low,
        Medium,
        High,
    }

    public enum TextColor
    {
        White,
        LightBrown,
        DarkBrown,
    }

    public enum ShadowColor
    {
        Disabled,
        Blue,
        Green,
        Brown,
        Black,
    }
}
