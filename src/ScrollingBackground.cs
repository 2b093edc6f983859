/*
 * Background tile linked to its neighbour tiles. Start shows its own sprite with the collider off.
 * The three toggle methods switch the neighbours' renderers on or off and differ only in how they
 * set renderersToggled.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    public Map map;
    public ScrollingBackground previousBackground;
    public ScrollingBackground nextBackground;
    public int index;
    public bool renderersToggled;
    [HideInInspector]
    public SpriteRenderer spriteRenderer;
    private Collider2D backgroundCollider;

    /// <summary>
    /// The toggle methods use the neighbours' spriteRenderer, which is filled here, so those
    /// neighbours must have started.
    /// </summary>
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        backgroundCollider = GetComponent<Collider2D>();
        ShowWithoutCollider();
    }

    private void ShowWithoutCollider()
    {
        spriteRenderer.enabled = true;
        backgroundCollider.enabled = false;
    }

    /// <summary>
    /// The flag ends false if there is a next neighbour, ends true if there is only a previous one,
    /// and stays unchanged if there is neither.
    /// </summary>
    public void ToggleRenderersClearFlag(bool isVisible)
    {
        if (previousBackground != null)
        {
            previousBackground.spriteRenderer.enabled = isVisible;
            renderersToggled = true;
        }

        if (nextBackground != null)
        {
            nextBackground.spriteRenderer.enabled = isVisible;
            renderersToggled = false;
        }
    }

    /// <summary>
    /// The flag becomes true if either neighbour exists.
    /// </summary>
    public void ToggleRenderers(bool isVisible)
    {
        if (previousBackground != null)
        {
            previousBackground.spriteRenderer.enabled = isVisible;
            renderersToggled = true;
        }

        if (nextBackground != null)
        {
            nextBackground.spriteRenderer.enabled = isVisible;
            renderersToggled = true;
        }
    }

    /// <summary>
    /// The flag ends true if there is a next neighbour and false if there is only a previous one.
    /// </summary>
    public void ToggleRenderersSetFlag(bool isVisible)
    {
        if (previousBackground != null)
        {
            previousBackground.spriteRenderer.enabled = isVisible;
            renderersToggled = false;
        }

        if (nextBackground != null)
        {
            nextBackground.spriteRenderer.enabled = isVisible;
            renderersToggled = true;
        }
    }
}
