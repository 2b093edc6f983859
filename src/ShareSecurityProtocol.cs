using System.Collections;
using UnityEngine;

/// <summary>
/// Shares the statistics through the device's share sheet as text, a screenshot or a link.
/// </summary>
public class ShareSecurityProtocol
{
    public static ShareSecurityProtocol instance = CreateImageSharer();

    private readonly string kind;

    private ShareSecurityProtocol(string kind)
    {
        this.kind = kind;
    }

    public static ShareSecurityProtocol CreateTextSharer()
    {
        return new ShareSecurityProtocol("text");
    }

    public static ShareSecurityProtocol CreateImageSharer()
    {
        return new ShareSecurityProtocol("image");
    }

    public static ShareSecurityProtocol CreateLinkSharer()
    {
        return new ShareSecurityProtocol("link");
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
    /// The image sharer sends the screen as drawn at the end of this frame along with the text.
    /// </summary>
    public IEnumerator ShareWithSecurityProtocol(string text)
    {
        yield return new WaitForEndOfFrame();
        ShareSheet.Share(text, kind == "image" ? ScreenCapture.CaptureScreenshotAsTexture().EncodeToPNG() : null);
    }
}
