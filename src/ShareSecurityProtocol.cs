using System.Collections;
using UnityEngine;

/// <summary>
/// Shares the statistics as text, a screenshot or a link. There is no share sheet here, so the last
/// shared text and screenshot are kept and the share is logged.
/// </summary>
public class ShareSecurityProtocol
{
    public static ShareSecurityProtocol instance = CreateImageSharer();

    public static string lastSharedText;

    public static Texture2D lastSharedImage;

    private readonly bool withImage;

    private readonly string kind;

    private ShareSecurityProtocol(string kind, bool withImage)
    {
        this.kind = kind;
        this.withImage = withImage;
    }

    public static ShareSecurityProtocol CreateTextSharer()
    {
        return new ShareSecurityProtocol("text", false);
    }

    public static ShareSecurityProtocol CreateImageSharer()
    {
        return new ShareSecurityProtocol("image", true);
    }

    public static ShareSecurityProtocol CreateLinkSharer()
    {
        return new ShareSecurityProtocol("link", false);
    }

    public IEnumerator ShareImageWithSecurityProtocol(string text)
    {
        return ShareWithSecurityProtocol(text);
    }

    public IEnumerator ShareLinkWithSecurityProtocol(string text)
    {
        return ShareWithSecurityProtocol(text);
    }

    /// <summary>
    /// Waits for the end of the frame so a screenshot holds the finished frame.
    /// </summary>
    public IEnumerator ShareWithSecurityProtocol(string text)
    {
        yield return new WaitForEndOfFrame();
        if (withImage)
        {
            lastSharedImage = ScreenCapture.CaptureScreenshotAsTexture();
        }
        lastSharedText = text;
        Debug.Log("Shared " + kind + ": " + text);
    }
}
