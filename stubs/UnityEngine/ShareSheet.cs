// Stand-in for the device's share sheet (the system dialog that hands text or an image to another app; a device
// plugin opens it, the engine has no call of its own): nothing opens, each share is logged.
namespace UnityEngine
{
    public static class ShareSheet
    {
        public static void Share(string text, byte[] pngImage = null)
        {
            Debug.Log("Shared: " + text + (pngImage != null ? " with an image of " + pngImage.Length + " bytes" : ""));
        }
    }
}
