/*
 * Captures the rendered screen as a save-game thumbnail. A public trigger enables the camera and
 * sets a flag, and the camera's next OnPostRender starts the capture. The capture reads the frame
 * into a texture, passes it to SavegameManager and shows it in the UI. isSnapshoting blocks new
 * triggers until the UI animation calls back.
 */
using UnityEngine;
using System.Collections;
using Model;
using Logic;

public class SavegameScreenShot : MonoBehaviour
{
	public GameObject whiteFlashScreen;
	public UISaveScreenshot UI;

    Camera cam;
    /// <summary>
    /// True while idle and ready; cleared when a capture starts, restored by SwitchForShotTaken.
    /// </summary>
    bool isSnapshoting = false;
    /// <summary>
    /// Set by takeShot and consumed in OnPostRender, so the pixels are read after the camera has
    /// rendered.
    /// </summary>
    bool takeSnapshot;

    public void TakeScreenshot()
    {
        if (!this.isSnapshoting)
            return;

        this.isSnapshoting = false;
        this.whiteFlashScreen.SetActive(true);
        base.StartCoroutine(this.takeShot());
    }
    void OnPostRender()
    {
        if (takeSnapshot)
        {
            StartCoroutine(takeShotFor4X3Screen());
            takeSnapshot = false;
        }
    }
    private void Start()
    {
        cam = GetComponent<Camera>();
        // A disabled camera does not render, so OnPostRender and a capture cannot run until
        // takeShot enables it.
        cam.enabled = false;
        takeSnapshot = false;
        isSnapshoting = true;
    }
    private IEnumerator takeShot()
    {
        UI.FlashScreen();
        cam.enabled = true;
        takeSnapshot = true;

        yield return new WaitForSeconds(0.25f);
        UI.FlashScreen();
    }
    /// <summary>
    /// Same body as TakeScreenshot.
    /// </summary>
    public void takeSnapshot4x3()
    {
        if (!this.isSnapshoting)
        {
            return;
        }
        this.isSnapshoting = false;
        this.whiteFlashScreen.SetActive(true);
        base.StartCoroutine(this.takeShot());
    }
    private IEnumerator takeShotFor4X3Screen()
    {
        // ReadPixels copies the whole screen from the active render target into an RGB24 texture
        // without mipmaps.
        Texture2D screenImage = new Texture2D((int)Screen.width, (int)Screen.height, TextureFormat.RGB24, false);
        screenImage.ReadPixels(new Rect(0.0f, 0.0f, (float)Screen.width, (float)Screen.height), 0, 0, false);
        screenImage.Apply();
        this.cam.enabled = false;
        this.whiteFlashScreen.SetActive(false);
        SoundMgr.Instance.CameraShutterSound();
        SavegameManager.Instance.SaveGameData(screenImage);
        Sprite thumb = Sprite.Create(screenImage, new Rect(0f, 0f, screenImage.width, screenImage.height), new Vector2(0.5f, 0.5f), 100f);
        this.UI.screenshotSave.SetActive(true);
        this.UI.SetImage(thumb);
        yield return new WaitForSeconds(1f);
        // The guard resets only when the UI invokes this callback; until then, both triggers
        // return early.
        this.UI.AnimateSnapshot(new global::System.Action(this.SwitchForShotTaken));
    }
    public bool isIsSnapshoting()
    {
        return this.isSnapshoting;
    }
    public bool isSnapshotTaking
    {
        get
        {
            return this.isSnapshoting;
        }
    }
    private void SwitchForShotTaken()
    {
        this.isSnapshoting = true;
    }
    private void OnDisable()
    {
    }
}
