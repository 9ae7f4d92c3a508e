using UnityEngine;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.shaqfu.Managers;

namespace com.lordazo.shaqfu.Unity
{
    /// <summary>
    /// Level sound.
    /// </summary>
    public class LevelSound : MonoBehaviour
    {
        /// <summary>
        /// The own animator.
        /// </summary>
        Animator ownAnimator;

        /// <summary>
        /// The source.
        /// </summary>
        AudioSource source;

        /// <summary>
        /// The sound themes.
        /// </summary>
        public string[] SoundThemes;

        /// <summary>
        /// The was pause.
        /// </summary>
        bool wasPause = false;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            // Subscribed in Awake so pauses before Start are seen; a pause before Start finds
            // source null and is skipped.
            Game.Instance.CurrentGameState.OnPlayStateChanged += OnPlayStateChanged;
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        void OnDestroy()
        {
            Game.Instance.CurrentGameState.OnPlayStateChanged -= OnPlayStateChanged;
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            ownAnimator = GetComponent<Animator>();
            // Add a source if the object has none, so the handlers always have one.
            source = transform.GetComponent<AudioSource>();
            if (null == source)
            {
                source = transform.gameObject.AddComponent<AudioSource>();
            }

            source.rolloffMode = AudioManager.Instance.DefaultRollOff;
        }

        /// <summary>
        /// Raises the play state changed event.
        /// </summary>
        /// <param name="prevState">Previous state.</param>
        /// <param name="newState">New state.</param>
        private void OnPlayStateChanged(PlayStateTypes prevState, PlayStateTypes newState)
        {
            if (newState == PlayStateTypes.PLAY)
            {
                ProcessPlayState();
            }
            else
            {
                ProcessPauseState();
            }
        }

        /// <summary>
        /// Processes the play state.
        /// </summary>
        private void ProcessPlayState()
        {
            if (null != ownAnimator)
            {
                ownAnimator.enabled = true;
            }
            // Only audio that this component paused is resumed, so stopped sounds don't restart on
            // unpause.
            if (wasPause)
            {
                wasPause = false;
                source.UnPause();
            }
        }

        /// <summary>
        /// Processes the pause state.
        /// </summary>
        private void ProcessPauseState()
        {
            if ((null != source) && source.isPlaying)
            {
                source.Pause();
                wasPause = true;
            }
            if (null != ownAnimator)
            {
                ownAnimator.enabled = false;
            }
        }

        /// <summary>
        /// Ons the sound stop.
        /// </summary>
        public void OnSoundStop()
        {
            // Throws if called before Start has assigned the source.
            if (source.isPlaying)
            {
                source.Stop();
            }
        }

        /// <summary>
        /// Raises the sound play event.
        /// </summary>
        /// <param name="index">Index.</param>
        public void OnSoundPlay(int index)
        {
            if ((SoundThemes == null) || (SoundThemes.Length <= 0))
            {
                return;
            }
            if (source.isPlaying)
            {
                source.Stop();
            }

            // Out-of-range indices pick the nearest theme, e.g. 7 with 3 themes plays theme 2.
            index = Mathf.Clamp(index, 0, SoundThemes.Length - 1);
            AudioManager.Instance.SetupAudioSource(source, SoundThemes[index], false);
        }
    }
}
