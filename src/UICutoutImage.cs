/*
 * Spotlights a target by laying this object's image over the screen and lifting the target above
 * it in the hierarchy, with the image's material told where the target is and which shape to use.
 * Show pushes the target's screen position and, when DynamicSize is on and the target has a
 * RectTransform, a size into the material, then reparents the target next to this object. Hide
 * uses the saved parent and sibling index to put the target back, so Show and Hide must alternate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UICutoutImage : MonoBehaviour
{
    public enum CutoutType
    {
        Circular,
        Rectangular
    }
    public CutoutType shownType;

    public Canvas canvas;
    public Camera uiCam;
    public Transform target;
    public bool DynamicSize;

    public Vector2 offset;
    public Vector2 fractionOffset;
    /// <summary>
    /// Tweened size value; Update_X copies it into the material on each tween step.
    /// </summary>
    float _X;
    /// <summary>
    /// Original parent and sibling index of the target, recorded by ResetCopy and used by Hide to
    /// restore it.
    /// </summary>
    private Transform parent;

    private int siblingIndex;
    private Image image;
    public float scaler = 1f;
    /// <summary>
    /// Copy left in the target's original place when move is true; Hide destroys it.
    /// </summary>
    private GameObject clone;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    private void ResetCopy(bool move = false)
    {
        if (move)
        {
            // Matching the scale keeps the copy identical in the original layout while the real
            // target is moved.
            clone = Instantiate(target.gameObject, target.position, target.rotation, target.parent);
            clone.transform.localScale = target.transform.localScale;
        }

        // Parent and index must be recorded before SetParent, or Hide would restore the target to
        // the overlay's parent.
        parent = target.transform.parent;
        siblingIndex = target.transform.GetSiblingIndex();
        target.transform.SetParent(transform.parent);
        // One past this object's index makes the target draw right after, and so on top of, the
        // image.
        int index = transform.GetSiblingIndex() + 1;
        target.transform.SetSiblingIndex(index);
    }

    /// <summary>
    /// Disabling the other keyword first keeps only one shape keyword on when the type changes
    /// between calls.
    /// </summary>
    private void UpdateShaderForRoundAndOval(Material material, CutoutType type)
    {
        switch (type)
        {
            case CutoutType.Circular:
                material.DisableKeyword("RECTANGULAR");
                material.EnableKeyword("CIRCULAR");
                break;
            case CutoutType.Rectangular:
                material.DisableKeyword("CIRCULAR");
                material.EnableKeyword("RECTANGULAR");
                break;
        }
    }

    public void Show(Transform target, bool move, CutoutType shownType, Vector2 offset, Vector2 fractionOffset, float scaler = 1.0f)
    {
        // Overwrites any camera set in the inspector.
        uiCam = Camera.main;
        this.target = target;
        this.shownType = shownType;
        this.offset = offset;
        this.fractionOffset = fractionOffset;
        this.scaler = scaler;

        Show(move);
    }

    /// <summary>
    /// Move the target back to its parent and deactivate this gameObject
    /// </summary>
    public void Hide(Button button = null)
    {
        target.SetParent(parent);
        target.transform.SetSiblingIndex(siblingIndex);
        parent = null;
        siblingIndex = -1;

        if (button != null)
            button.onClick.RemoveListener(() => Hide(button));
        if (clone != null)
            Destroy(clone);
        Hide();
    }

    #region Do Animation

    private void Set_X(float val)
    {
        _X = val;
    }

    private void Update_X()
    {
        image.material.SetFloat("_X", _X);
    }

    public void Show(bool move = false)
    {
        if (target == null)
        {
            Debug.LogError("Cutout image has no target !!!");
            return;
        }
        gameObject.SetActive(true);
        UpdateShaderForRoundAndOval(image.material, shownType);

        Vector2 screenPos = Vector2.zero;

        //if RectTransform, find world center
        RectTransform rect = target.GetComponent<RectTransform>();
        Vector3 center = Vector3.zero;
        if (rect)
        {
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);

            // Midpoint of bottom-left corners[0] and top-right corners[2]: corners (100,50) and
            // (300,150) give (200,100).
            center = new Vector3(corners[0].x + (corners[2].x - corners[0].x) * 0.5f, corners[0].y + (corners[2].y - corners[0].y) * 0.5f, target.position.z);
        }
        else
        {
            center = target.position;
        }

        float scale = 1.0f;
        switch (canvas.renderMode)
        {
            case RenderMode.ScreenSpaceOverlay:
                if (rect != null)
                {
                    // In overlay mode a RectTransform's world corners are already screen pixels.
                    screenPos = new Vector2(center.x, center.y);
                }
                else
                {
                    screenPos = uiCam.WorldToScreenPoint(center);
                }
                scale = canvas.scaleFactor;

                break;
            case RenderMode.ScreenSpaceCamera:
                if (uiCam == null) uiCam = canvas.worldCamera;
                screenPos = uiCam.WorldToScreenPoint(center);
                scale = canvas.scaleFactor;
                break;
            default:
                // Without a camera, Show stops here, leaving the target unmoved.
                if (uiCam == null) return;
                screenPos = uiCam.WorldToScreenPoint(center);
                break;
        }
        image.material.SetVector("_ObjectScreenPos", new Vector4(screenPos.x, screenPos.y, 0, 0));

        if (DynamicSize && rect)
        {
            float x_val = 0, y_val = 0;
            switch (shownType)
            {
                case CutoutType.Circular:
                    // Width as a fraction of screen width: width 200, scale 1, Screen.width 1000
                    // gives 0.2; with scaler 1.5 and offset.x 0.05, x_val is 0.35.
                    float radius = rect.rect.width * scale / Screen.width;
                    x_val = radius * scaler + offset.x;
                    image.material.SetFloat("_X", 1.0f);
                    // Shrinks _X from 1 to x_val over 0.5 s; SetUpdate(true) runs the tween on
                    // unscaled time, so it still plays when timeScale is 0.
                    DOTween.To(Set_X, 1f, x_val, 0.5f).SetUpdate(true).OnUpdate(Update_X);
                    break;
                case CutoutType.Rectangular:
                    // Rectangular size is set at once, without animation; each fraction gets an
                    // extra 0.01.
                    x_val = rect.rect.width * scale / Screen.width + offset.x + 0.01f;
                    y_val = rect.rect.height * scale / Screen.height + offset.y + 0.01f;
                    image.material.SetFloat("_X", x_val);
                    break;
            }

            // y_val stays 0 for the circular shape.
            image.material.SetFloat("_Y", y_val);
            image.material.SetFloat("_FracX", fractionOffset.x);
            image.material.SetFloat("_FracY", fractionOffset.y);
        }

        ResetCopy(move);
    }

    #endregion

    #region Animate Image

    public void FadeOut()
    {
        // The image stops catching raycasts while it fades.
        image.raycastTarget = false;
        // Alpha is saved so the image is fully restored after hiding, ready for the next Show.
        float alpha = image.color.a;
        image.DOFade(0, 0.5f).OnComplete(() =>
        {
            Hide(null);
            image.raycastTarget = true;
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        });
    }

    #endregion
}
