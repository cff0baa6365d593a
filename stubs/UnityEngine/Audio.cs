// Stand-in for Unity's audio: sources and clips hold their state (what plays, volume, pitch); nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        private bool playing;
        private double startedAt;

        /// <summary>True from Play (or the scheduled time) until Stop or the end of the clip.</summary>
        public bool isPlaying
        {
            get
            {
                double now = AudioSettings.dspTime;
                return playing && clip != null && now >= startedAt && (loop || now < startedAt + clip.length / Mathf.Abs(pitch));
            }
        }

        public void Play() { PlayScheduled(AudioSettings.dspTime); }

        public void PlayScheduled(double time)
        {
            playing = true;
            startedAt = time;
        }

        public void Stop() { playing = false; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public static class AudioSettings
    {
        public static double dspTime { get { return Time.unscaledTime; } }
    }
}
