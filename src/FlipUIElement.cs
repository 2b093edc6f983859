/*
 * Mirrors a UI element horizontally once in Awake when the control hand is anything other than
 * LeftHand. It can also swap in a preset anchored position and pivot.
 */
using Logic;
using UnityEngine;

public class FlipUIElement : MonoBehaviour
{
    public bool useFlippedLayout;

    public Vector2 flippedAnchoredPosition;

    public Vector2 flippedPivot;

    private RectTransform cachedRectTransform;

    private void FlipForHand()
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.LeftHand)
        {
            return;
        }
        // Negating x flips the element, for example scale (1, 1, 1) becomes (-1, 1, 1). A second
        // call would undo the flip.
        base.transform.localScale = new Vector3(base.transform.localScale.x * -1f, base.transform.localScale.y, base.transform.localScale.z);
        if (this.useFlippedLayout)
        {
            this.cachedRectTransform.anchoredPosition = this.flippedAnchoredPosition;
            this.cachedRectTransform.pivot = this.flippedPivot;
        }
    }

    private void Awake()
    {
        // Cached before flipping because FlipForHand writes anchoredPosition and pivot through it.
        this.cachedRectTransform = base.GetComponent<RectTransform>();
        this.FlipForHand();
    }
}
