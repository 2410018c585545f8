// Stand-in for Unity's AudioClip, AudioSource and AudioLowPassFilter (UnityEngine is not available here), written
// from the game's calls: plain holders of what the code sets; no sound is played and clips do not run out.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Set by the host on its placeholder clips.
        private float _length = 0f;

        private AudioClip()
        {
        }

        public float length => _length;
    }

    public class AudioSource : Behaviour
    {
        private float _volume = 1f;
        private bool _playing;
        private bool _paused;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float time;

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying => _playing && !_paused;

        public void Play()
        {
            _playing = clip != null;
            _paused = false;
        }

        // The delay, in samples, is not waited for.
        public void Play(ulong delay)
        {
            Play();
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }

        public void Pause()
        {
            _paused = _playing;
        }

        public void UnPause()
        {
            _paused = false;
        }

        // Nothing is heard: the clip is only kept.
        public AudioClip lastOneShot { get; private set; }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastOneShot = clip;
        }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000f;
    }
}
