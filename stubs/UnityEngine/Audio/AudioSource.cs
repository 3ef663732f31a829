// Stand-in for UnityEngine's AudioSource (engine not available here).
namespace UnityEngine
{
    // Nothing is heard: it plays until its clip's length has passed, unless it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;

        [System.NonSerialized]
        private bool playing;
        [System.NonSerialized]
        private float time;
        // Time left of the longest one-shot still playing.
        [System.NonSerialized]
        private float shotLeft;

        public bool isPlaying
        {
            get { return playing || shotLeft > 0; }
        }

        public void Play()
        {
            playing = clip != null;
            time = 0;
        }

        // Plays the clip once beside the source's own clip.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            shotLeft = Mathf.Max(shotLeft, clip.length);
        }

        public void Stop()
        {
            playing = false;
            shotLeft = 0;
        }

        protected internal override void EngineUpdate()
        {
            shotLeft -= Time.deltaTime * pitch;
            if (!playing)
            {
                return;
            }
            time += Time.deltaTime * pitch;
            // Taking the clip away ends it too.
            if (clip == null || (time >= clip.length && !loop))
            {
                playing = false;
            }
        }
    }
}
