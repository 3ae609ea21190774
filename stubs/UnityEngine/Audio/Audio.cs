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

        void Record(string what)
        {
            Engine.Report("sound: " + what + " " + (clip != null ? clip.name : gameObject.name));
        }

        public void Play()
        {
            isPlaying = true;
            Record("play");
        }

        public void Stop()
        {
            isPlaying = false;
            Record("stop");
        }

        public void Pause()
        {
            isPlaying = false;
            Record("pause");
        }

        public void UnPause()
        {
            isPlaying = true;
            Record("unpause");
        }
    }
}
