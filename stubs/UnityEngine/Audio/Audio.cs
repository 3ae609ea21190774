// Stand-in for UnityEngine audio: AudioSource records play/stop through Engine.Report, no sound output; a sound
// that does not loop ends after its frame.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        // the music loops until it is stopped or paused; another sound's clip has no length here: it ends after its frame
        public bool loop;
        bool playing;
        int playedFrame;

        public bool isPlaying => playing && (loop || Time.frameCount <= playedFrame);

        void Set(bool playing, string what)
        {
            this.playing = playing;
            playedFrame = Time.frameCount;
            Engine.Report("sound: " + what + " " + (clip != null ? clip.name : gameObject.name));
        }

        public void Play() { Set(true, "play"); }

        public void Stop() { Set(false, "stop"); }

        public void Pause() { Set(false, "pause"); }

        public void UnPause() { Set(true, "unpause"); }
    }
}
