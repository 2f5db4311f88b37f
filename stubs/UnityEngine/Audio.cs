// Part of the stand-in of the Unity 4 engine: AudioClip, AudioSource, AudioListener (state only; PlayClipAtPoint is recorded by the Host).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name, float length = 1f) { this.name = name; lengthValue = length; }
        float lengthValue = 1f;
        public float length { get { return lengthValue; } }
        public int frequency { get { return 44100; } }
        public int channels { get { return 2; } }
        public int samples { get { return (int)(lengthValue * 44100); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public int priority = 128;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float panLevel = 1f;
        public float dopplerLevel = 1f;
        public bool ignoreListenerVolume;
        public bool ignoreListenerPause;
        public float time;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = clip != null; time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { playing = false; time = 0f; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            string n = clip == null ? "null" : clip.name;
            Host.Sounds.Add(n);
            Host.Print("sound: " + n);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
        internal static void ResetState() { volume = 1f; pause = false; }
    }
}
