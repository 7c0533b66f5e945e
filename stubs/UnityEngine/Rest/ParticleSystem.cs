// Stand-in for Unity's ParticleSystem (with its EmissionModule and MinMaxCurve) and
// ParticleSystemRenderer. No particles are simulated or drawn: the system keeps the values the
// code gives it and whether it was played or stopped. Defaults are Unity's for a new system.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private float _startSize = 1f;
        private Color _startColor = Color.white;
        private MinMaxCurve _rateOverTime = new MinMaxCurve(10f);
        private bool _playing;

        public float startSize
        {
            get
            {
                return _startSize;
            }
            set
            {
                _startSize = value;
            }
        }

        public Color startColor
        {
            get
            {
                return _startColor;
            }
            set
            {
                _startColor = value;
            }
        }

        /// <summary>The old way to set the emission's constant rate over time.</summary>
        public float emissionRate
        {
            get
            {
                return _rateOverTime.constantMax;
            }
            set
            {
                _rateOverTime = new MinMaxCurve(value);
            }
        }

        public EmissionModule emission
        {
            get
            {
                return new EmissionModule(this);
            }
        }

        /// <summary>Host-facing: whether Play was called last rather than Stop.</summary>
        public bool isPlaying
        {
            get
            {
                return _playing;
            }
        }

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }

        /// <summary>A view of the system's emission settings: setting through a copy sets the system.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get
                {
                    return _system._rateOverTime;
                }
                set
                {
                    _system._rateOverTime = value;
                }
            }
        }

        /// <summary>A constant or a pair of constants (curves are not used by the game).</summary>
        public struct MinMaxCurve
        {
            private float _constantMin;
            private float _constantMax;

            public MinMaxCurve(float constant)
            {
                _constantMin = 0f;
                _constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                _constantMin = min;
                _constantMax = max;
            }

            public float constant
            {
                get
                {
                    return _constantMax;
                }
                set
                {
                    _constantMax = value;
                }
            }

            public float constantMin
            {
                get
                {
                    return _constantMin;
                }
                set
                {
                    _constantMin = value;
                }
            }

            public float constantMax
            {
                get
                {
                    return _constantMax;
                }
                set
                {
                    _constantMax = value;
                }
            }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        private float _maxParticleSize = 0.5f;

        public float maxParticleSize
        {
            get
            {
                return _maxParticleSize;
            }
            set
            {
                _maxParticleSize = value;
            }
        }
    }
}
