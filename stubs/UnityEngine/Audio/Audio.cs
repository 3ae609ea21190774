// Stand-in for UnityEngine audio: AudioSource records play/stop through Engine.Report, no sound output.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        void Set(bool playing, string what)
        {
            isPlaying = playing;
            Engine.Report("sound: " + what + " " + (clip != null ? clip.name : gameObject.name));
        }

        public void Play() { Set(true, "play"); }

        public void Stop() { Set(false, "stop"); }

        public void Pause() { Set(false, "pause"); }

        public void UnPause() { Set(true, "unpause"); }
    }
}
