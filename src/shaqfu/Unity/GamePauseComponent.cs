using UnityEngine;
using com.lordazo.DRAROLOR.Core;

namespace com.lordazo.shaqfu.Unity
{
    /// <summary>
    /// Game pause component.
    /// This component designed to pause and unpause animators
    /// and particle systems.
    /// </summary>
    public class GamePauseComponent : MonoBehaviour
    {
        /// <summary>
        /// The own animator.
        /// </summary>
        Animator ownAnimator;

        /// <summary>
        /// Gets or sets the particle systems.
        /// </summary>
        /// <value>The particle systems.</value>
        ParticleSystem[] particleSystems { get; set; }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            // Subscribing in Awake catches state changes that happen before Start; OnDestroy must
            // unsubscribe, or the game state keeps calling a dead object.
            Game.Instance.CurrentGameState.OnPlayStateChanged += OnPlayStateChanged;
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            if (null == ownAnimator)
            {
                ownAnimator = GetComponent<Animator>();
            }
            // Inactive children are included, so systems enabled later still get paused.
            if (particleSystems == null && GetComponentsInChildren<ParticleSystem>(true).Length > 0)
            {
                particleSystems = GetComponentsInChildren<ParticleSystem>(true);
            }
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        void OnDestroy()
        {
            Game.Instance.CurrentGameState.OnPlayStateChanged -= OnPlayStateChanged;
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
                // Every state other than PLAY counts as a pause.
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
            if (particleSystems != null)
            {
                foreach (var system in particleSystems)
                {
                    // Cached children can be destroyed after Start, hence the null check.
                    if (null != system)
					{
						system.Play();
					}
                }
            }
        }

        /// <summary>
        /// Processes the pause state.
        /// </summary>
        private void ProcessPauseState()
        {
            if (null != ownAnimator)
            {
                ownAnimator.enabled = false;
            }
            if (particleSystems != null)
            {
                foreach (var system in particleSystems)
                {
					if (null != system)
					{
						system.Pause();
					}
                }
            }
        }
    }
}
