// Stand-in for UnityEngine.AudioSource and AudioRolloffMode: a source keeps its clip, volume, loop and play state (play on awake starts it when its object is activated); nothing sounds.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioSource : Behaviour
    {
        private bool playing, paused;
        private double startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>Off unless a prefab's inspector values turn it on.</summary>
        public bool playOnAwake { get; set; }
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;

        /// <summary>A clip without loop ends after its length (real time, as audio ignores timeScale); a clip of unknown (0) length plays until stopped.</summary>
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && clip != null && clip.length > 0f && Time.unscaledTimeD - startedAt >= clip.length) playing = false;
                return playing && !paused;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            startedAt = Time.unscaledTimeD;
        }
        public void Stop() { playing = paused = false; }
        public void Pause() { paused = playing; }
        public void UnPause() { paused = false; }
    }
}
