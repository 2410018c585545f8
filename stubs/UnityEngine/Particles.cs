// Stand-in for Unity's ParticleSystem (UnityEngine is not available here), written from the game's calls: a plain
// holder of its playing flag and the module values the code reads and sets; no particle is made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool _playing;
        private float _duration = 5f;
        private MinMaxCurve _rateOverTime = 10f;

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration => _system._duration;
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return _system._rateOverTime; }
                set { _system._rateOverTime = value; }
            }
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public bool isPlaying => _playing;

        // Play, Stop and Clear act on the child systems too.
        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p._playing = true;
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p._playing = false;
        }

        // There are no particles to clear.
        public void Clear()
        {
        }
    }
}
