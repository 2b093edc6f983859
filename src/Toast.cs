/*
 * Slides a message panel in and out: on enable it is placed at y -50, tweened to y 10 over one
 * second, then after RunDelayed with 3 tweened to y -150 and destroyed. Three identical setters
 * write the text label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    public RectTransform rectTransform;
    public Text txtMessage;
    public Ease easeSmallBounce;
    public Ease easeLarge;

    public void SetMessage(string message)
    {
        txtMessage.text = message;
    }

    private void OnEnable()
    {
        // Reset on every enable so the slide-in always starts from the same spot.
        rectTransform.anchoredPosition3D = new Vector3(0, -50, 0);
        ShowIn();
    }

    private void ShowIn()
    {
        var t = new Vector3(0, 10, 0);
        rectTransform = GetComponent<RectTransform>();
        rectTransform.DOAnchorPos3D(t, 1).SetEase(easeSmallBounce).OnComplete(OnShown);
    }

    public void setMessage(string message)
    {
        txtMessage.text = message;
    }

    private void Hide()
    {
        var t = new Vector3(0, -150, 0);
        rectTransform = GetComponent<RectTransform>();
        rectTransform.DOAnchorPos3D(t, 1).SetEase(easeLarge).OnComplete(OnHidden);
    }

    private void OnShown()
    {
        this.RunDelayed(Hide, 3);
    }

    private void OnHidden()
    {
        Destroy(gameObject);
    }

    public void SetMessage2(string message)
    {
        txtMessage.text = message;
    }
}
