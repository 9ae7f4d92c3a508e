using UnityEngine;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.DRAROLOR.Core;

namespace com.lordazo.shaqfu.Unity
{
    /// <summary>
    /// Shake camera.
    /// </summary>
    public class ShakeCamera : MonoBehaviour
    {

        /// <summary>
        /// The _camera animator.
        /// </summary>
        Animator cameraAnimator;

        /// <summary>
        /// The own animator.
        /// </summary>
        Animator ownAnimator;

        /// <summary>
        /// The parent animator.
        /// </summary>
        Animator parentAnimator;

        /// <summary>
        /// The source.
        /// </summary>
        AudioSource source;

        /// <summary>
        /// The shake disabled.
        /// </summary>
        public bool ShakeDisabled = false;

        /// <summary>
        /// The ignore cull.
        /// </summary>
        public bool IgnoreCull = false;

        /// <summary>
        /// The name of the theme.
        /// </summary>
        public string themeName = "BackgroundRockets";

        /// <summary>
        /// Init this instance.
        /// </summary>
        public void Init()
        {
            SessionCameraManager camManager = ShaqFuGame.Instance.SessionCamera;
            // Until the session camera exists, Init exits; Do and OnPlaySound retry it.
            if (null == camManager)
            {
                return;
            }

            cameraAnimator = camManager.CurrentCamera.GetComponent<Animator>();
            ownAnimator = GetComponent<Animator>();
            if (null != transform.parent)
            {
                parentAnimator = transform.parent.GetComponent<Animator>();
            }
            source = transform.GetComponent<AudioSource>();
            if (null == source)
            {
                source = transform.gameObject.AddComponent<AudioSource>();
            }

            source.rolloffMode = AudioManager.Instance.DefaultRollOff;

            // OnPlaySound runs Init only until the source is set; Do runs it again, adding another
            // subscription, only while the camera has no animator.
            AudioManager.Instance.SetupAudioSource(source, themeName, false, true);
            Game.Instance.CurrentGameState.OnPlayStateChanged += OnPlayStateChanged;
            // Matches the current state right away, since a pause that happened earlier won't
            // raise the event again.
            if (Game.Instance.CurrentGameState.CurrentPlayState != PlayStateTypes.PLAY)
            {
                ProcessPauseState();
            }
        }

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
            if (null != parentAnimator)
            {
                parentAnimator.enabled = true;
            }
        }

        /// <summary>
        /// Processes the pause state.
        /// </summary>
        private void ProcessPauseState()
        {
            if ((null != source) && source.isPlaying)
            {
                // Pause stops the sound outright rather than pausing it; resuming does not restart
                // it.
                source.Stop();
            }
            if (null != ownAnimator)
            {
                ownAnimator.enabled = false;
            }
            if (null != parentAnimator)
            {
                parentAnimator.enabled = false;
            }
        }
        
        /// <summary>
        /// This method called from animator to
        /// catch frames and play sounds.
        /// </summary>
        public void Do()
        {
            if (null != cameraAnimator)
            {
                // Shake fires only when enabled and visible, unless IgnoreCull bypasses the
                // visibility check.
                if (!ShakeDisabled && 
					(IgnoreCull || InCameraView()))
                {
                    cameraAnimator.SetInteger("SpecialEffectGroup", 0);
                    cameraAnimator.SetInteger("SpecialEffectIndex", 0);
                    cameraAnimator.SetTrigger("SpecialEffectTrigger");
                }
            }
            else
            {
                // Without a camera animator this call only initializes, so the first shake is
                // skipped.
                Init();
            }
        }

        /// <summary>
        /// Raises the play sound event.
        /// </summary>
        public void OnPlaySound()
        {
            if ((null != source) && InCameraView())
            {
                source.Play();
            }
            else if (null == source)
            {
                // Init runs here until it has set the source up; off-screen, nothing plays.
                Init();
            }
        }

        /// <summary>
        /// This method checks if current object in camera view
        /// to decide animations and sounds ignore or not.
        /// </summary>
        /// <returns><c>true</c> if in camera view; otherwise, <c>false</c>.</returns>
        public bool InCameraView()
        {
            Camera cam = ShaqFuGame.Instance.SessionCamera.CurrentCamera;
            Vector3 screenPos = cam.WorldToViewportPoint(transform.position);
            Ray ray = cam.ViewportPointToRay(screenPos);
            // Viewport coordinates are 0..1 on screen, so anything outside that is off-screen;
            // depth is not checked.
            bool result = new Rect(0, 0, 1, 1).Contains(screenPos);
			// Hidden when a UI-layer collider lies along the ray through the object's screen
			// point.
			result &= !Physics.Raycast(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI"));

            return result;
        }
    }
}
