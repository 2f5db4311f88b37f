// Part of the stand-in of the Unity 4 engine: AudioClip, AudioSource, AudioListener (state only; PlayClipAtPoint is recorded by the Host).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 1f) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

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
    }
}
