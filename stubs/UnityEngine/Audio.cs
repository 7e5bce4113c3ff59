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
        bool paused;
        float startTime;
        float pausedAt;

        float time { get { return paused ? pausedAt : Time.time - startTime; } }

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && (loop || time < clip.length); }
        }

        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(time * clip.frequency); }
            set
            {
                float t = clip == null ? 0f : (float)value / clip.frequency;
                startTime = Time.time - t;
                pausedAt = t;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startTime = Time.time;
        }

        public void Stop() { playing = false; paused = false; }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedAt = time;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            startTime = Time.time - pausedAt;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public static partial class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
