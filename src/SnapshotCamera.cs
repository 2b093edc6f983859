/*
 * Takes screenshots as textures and shows them in a UI Image as sprites cut from captureRect, the
 * full-screen rectangle set once in Start. Update lets the Space key run Capture, which frees its
 * previous texture and sprite before replacing them. The other public capture methods differ only
 * in the pivot they pass, and for the supersized pair, in the superSize argument.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pivoted and supersized captures replace snap and the sprite with new objects and do not destroy the old ones.
/// </summary>
public class SnapshotCamera : MonoBehaviour
{
    public Texture2D snap;
    public Image output;

    public Material mat;

    /// <summary>
    /// Set once in Start from the screen size at that moment, so later resolution changes are not
    /// reflected here.
    /// </summary>
    Rect captureRect;

    /// <summary>
    /// Kept apart from snap so that Capture destroys only objects it created itself, even if
    /// another capture method has overwritten snap since.
    /// </summary>
    Texture2D capturedSnap;
    Sprite capturedSprite;

    void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding Space takes a single
        // capture.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Capture();
        }
    }

    public void CapturePivotedA()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(857f, 232f));
        output.sprite = sprite;
    }

    public void CapturePivotedB()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(550f, 1469f));
        output.sprite = sprite;
    }

    public void CapturePivotedC()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(386f, 579f));
        output.sprite = sprite;
    }

    public void CaptureSupersizedA()
    {
        // A superSize of 1 keeps the native resolution, so the texture still matches captureRect.
        snap = ScreenCapture.CaptureScreenshotAsTexture(1);
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(1928f, 1462f));
        output.sprite = sprite;
    }

    public void CapturePivotedD()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(1951f, 131f));
        output.sprite = sprite;
    }

    public void Capture()
    {
        // The sprite is destroyed before the texture it was cut from; both come from the previous
        // Capture call.
        if (capturedSprite != null) Destroy(capturedSprite);
        if (capturedSnap != null) Destroy(capturedSnap);
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        // A pivot of (0.5, 0.5) places the sprite's origin at its centre.
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(0.5f, 0.5f));
        output.sprite = sprite;
        capturedSnap = snap;
        capturedSprite = sprite;
    }

    public void CapturePivotedE()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(1447f, 526f));
        output.sprite = sprite;
    }

    public void CapturePivotedF()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(1072f, 418f));
        output.sprite = sprite;
    }

    public void CaptureSupersizedB()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture(1);
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(286f, 906f));
        output.sprite = sprite;
    }

    public void CapturePivotedG()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(1884f, 1780f));
        output.sprite = sprite;
    }

    public void CapturePivotedH()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(1890f, 1429f));
        output.sprite = sprite;
    }

    public void CapturePivotedI()
    {
        snap = ScreenCapture.CaptureScreenshotAsTexture();
        Sprite sprite = Sprite.Create(snap, captureRect, new Vector2(1695f, 864f));
        output.sprite = sprite;
    }

    void Start()
    {
        captureRect = new Rect(0f, 0f, Screen.width, Screen.height);
    }
}
