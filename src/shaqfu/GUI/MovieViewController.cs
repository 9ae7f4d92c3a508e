using System;
using System.Collections;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.GUI.Events;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Plays a movie from Resources/Movies full screen. At its end, or when skipped, it raises
    /// ResumeEvent; the HUD manager then hides it.
    /// </summary>
    public class MovieViewController : BaseViewController
    {
        public RawImage MovieImage;

        /// <summary>
        /// Set when the movie follows a won level: its end then leaves for the main menu instead
        /// of resuming play.
        /// </summary>
        public bool FromWinState { get; set; }

        public event EventHandler<EventArgs> ResumeEvent;

        private MovieTexture _movie;
        private bool _skip;

        /// <summary>
        /// The movie counts as played for the profile. backgroundAction runs as soon as the movie
        /// starts, so its work goes on behind the movie. fadeOut lets the screen's animator fade out before the end is reported.
        /// </summary>
        public IEnumerator LoadAndPlay(string movie, bool fadeOut, Action backgroundAction)
        {
            _skip = false;
            ShaqFuGame.Instance.Profile.CanPlayMovie(movie);
            _movie = ResourceManager.LoadUnityResource("Movies/" + movie, typeof(MovieTexture)) as MovieTexture;
            MovieImage.texture = _movie;
            _movie.Play();

            if (backgroundAction != null)
            {
                backgroundAction();
            }

            float time = 0f;
            while (time < _movie.duration && !_skip)
            {
                yield return null;
                time += Time.deltaTime;
            }
            _movie.Stop();

            if (fadeOut)
            {
                var animator = GetComponent<Animator>();
                animator.SetTrigger("FadeOut");
                do
                {
                    yield return null;
                } while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);
            }

            if (FromWinState)
            {
                FromWinState = false;
                InvokeGameModeChangeEvent(new StrEventArg("MenuGameMode"));
            }
            else
            {
                InvokeResumeEvent();
            }
        }

        public void Update()
        {
            if (!IsOnTop)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)
                || InputManager.Instance.GetGamepadButtonDown("A Button") || InputManager.Instance.GetGamepadButtonDown("B Button"))
            {
                Skip();
            }
        }

        /// <summary>
        /// Ends the movie at the next frame, as if it had run to its end.
        /// </summary>
        public void Skip()
        {
            _skip = true;
        }

        public override void Hide()
        {
            // A movie cut short by hiding stops playing too.
            if (_movie != null)
            {
                _movie.Stop();
            }
            base.Hide();
        }

        protected virtual void InvokeResumeEvent()
        {
            var handler = ResumeEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
