// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): nothing is heard; a source keeps its settings
// and plays its clip for the clip's length (1 s for a stand-in clip) in game time, or until stopped when it loops.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length = 1f;
        public int frequency = 44100;
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool ignoreListenerPause;
        public float volume = 1f;
        public float pitch = 1f;

        bool playing;
        float startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public int timeSamples
        {
            get { return clip == null ? 0 : (int)((Time.time - startTime) * clip.frequency); }
            set { startTime = Time.time - (clip == null ? 0f : (float)value / clip.frequency); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public static partial class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
