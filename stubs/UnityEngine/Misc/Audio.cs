// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: keep their settings and playing state, sound nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        float startTime;
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float spatialBlend { get; set; }

        // A non-looping clip stops after its length in game time (divided by the pitch).
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null || !isActiveAndEnabled) return false;
                if (loop) return true;
                float p = Mathf.Abs(pitch);
                return p > 0f && Time.time - startTime < clip.length / p;
            }
        }

        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        void OnDisable() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
