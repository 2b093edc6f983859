/*
 * Checks saving and loading of the player's progress from the settings panel. Signed in, a save
 * writes a cover image next to the cloud save file, and a load brings the coins back. Signed out,
 * no save file appears and the load raises the fail event. The screenshot helpers show their
 * thumbnail or preview. Each test boots the Player and reads results from files under SaveFolder,
 * from NewDataController or from the screenshot components.
 */
using System.IO;
using Logic;
using UnityEngine;
using Xunit;

// Saved progress: the balance data, the key stores and the cloud copy written with the menu's screenshot.
public class SaveTests : GameTest
{
    // Where the sign-in stand-in keeps the player's saved game and its cover image.
    string CloudSave => Path.Combine(SaveFolder, "SavedGames", "CloudSavedGame");

    [Fact]
    public void CloudCopySavedWithTheScreenshotRestoresTheCoins()
    {
        Boot();
        Type("add_coins 500");
        Type("tap PlayServicesButton");
        Type("tap SettingsButton");

        Type("tap SaveButton");
        Assert.True(File.Exists(CloudSave + ".png"));

        // With no amount given, spend_coins empties the balance, as the next assert shows.
        Type("spend_coins");
        Assert.Equal(0f, NewDataController.Instance.GetMoney());
        Type("tap LoadButton");
        Assert.Equal(500f, NewDataController.Instance.GetMoney());
    }

    [Fact]
    public void SignedOutPlayerGetsNoCloudCopy()
    {
        Boot();
        Type("add_coins 500");
        bool failed = false;
        // The handler is kept in a local so the same delegate can be removed from the static event
        // below and does not outlive this test.
        EventManager.LoadGameFailHandler onFail = () => failed = true;
        EventManager.OnLoadGameFail += onFail;

        Type("tap SettingsButton");
        Type("tap SaveButton");
        Type("tap LoadButton");
        EventManager.OnLoadGameFail -= onFail;

        Assert.False(File.Exists(CloudSave + ".dat"));
        Assert.True(failed);
        Assert.Equal(500f, NewDataController.Instance.GetMoney());
    }

    [Fact]
    public void ScreenshotShowsItsThumbnailAndTakesNoOtherShotUntilItHasGone()
    {
        Boot();
        var saver = Object.FindObjectOfType<SavegameScreenShot>();

        Type("tap SettingsButton");
        Type("tap SaveButton");
        Assert.True(saver.UI.screenshotSave.activeSelf);
        Assert.NotNull(saver.UI.img.sprite);
        Assert.False(saver.GetComponent<Camera>().enabled);
        var first = saver.UI.img.sprite;

        Type("tap SaveButton");
        // A second save while the thumbnail is shown keeps the very same sprite object: no new
        // capture.
        Assert.Same(first, saver.UI.img.sprite);

        // After 300 frames the thumbnail has gone.
        Type("frames 300");
        Assert.False(saver.UI.screenshotSave.activeSelf);
        Assert.True(saver.isSnapshotTaking);
    }

    [Fact]
    public void SpaceKeyCapturesTheScreenIntoThePreview()
    {
        Boot();
        var snapshot = Object.FindObjectOfType<SnapshotCamera>();
        Assert.Null(snapshot.output.sprite);

        Type("key Space");

        Assert.NotNull(snapshot.output.sprite);
        // The snapshot spans the full screen width.
        Assert.Equal(Screen.width, snapshot.snap.width);
    }
}
