using System.Collections;
using UnityEngine;

/// <summary>
/// Shares the statistics as text, a screenshot or a link. There is no share sheet here, so the share
/// is logged.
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

    public IEnumerator ShareWithSecurityProtocol(string text)
    {
        yield return new WaitForEndOfFrame();
        Debug.Log("Shared " + kind + ": " + text);
    }
}
