// Stand-in for UnityEngine's ParticleSystem (engine not available here).
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1
    }

    // Nothing is drawn: it plays for its duration, or on and on when it loops.
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
        }

        public float duration = 5;
        public bool loop = true;
        public bool playOnAwake = true;
        public Color startColor = Color.white;
        public ParticleSystemSimulationSpace simulationSpace;
        public float playbackSpeed = 1;

        [System.NonSerialized]
        private bool playing;
        [System.NonSerialized]
        private float time;

        /// <summary>
        /// main gives an empty module in this stub, so the settings are the public fields of this
        /// class, while Unity's MainModule carries duration, loop, startColor and the rest.
        /// </summary>
        public MainModule main
        {
            get { return new MainModule(); }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        // Like Unity, these take the child systems along.
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.playing = true;
                ps.time = 0;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.playing = false;
            }
        }

        protected internal override void EngineAwake()
        {
            if (playOnAwake)
            {
                playing = true;
                time = 0;
            }
        }

        protected internal override void EngineUpdate()
        {
            if (!playing)
            {
                return;
            }
            time += Time.deltaTime * playbackSpeed;
            if (time >= duration && !loop)
            {
                playing = false;
            }
        }
    }
}
