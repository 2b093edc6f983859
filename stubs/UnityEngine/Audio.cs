// Stand-in for the Unity engine: audio (AudioSource and AudioClip hold their values; no sound plays).
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float time;
        bool m_Playing;

        // Playing lasts until stopped or paused; a clip is never heard to end.
        public bool isPlaying => m_Playing && isActiveAndEnabled && clip != null;

        public void Play() { time = 0f; m_Playing = true; }
        public void Stop() { m_Playing = false; time = 0f; }
        public void Pause() => m_Playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }
}
