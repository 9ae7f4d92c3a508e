using System;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.shaqfu.GUI.Events;
using UnityEngine;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Main menu. Its buttons call the public methods below, which raise the events that
    /// MenuHUDManager routes to the other screens.
    /// </summary>
    public class MenuViewController : BaseViewController
    {
        /// <summary>
        /// Index in LevelDatas of the level a new game starts with.
        /// </summary>
        public int NewGameLevel;

        public event EventHandler<IntEventArg> NewGameEvent;
        public event EventHandler<IntEventArg> SelectLevelEvent;
        public event EventHandler<IntEventArg> CreditsEvent;
        public event EventHandler<IntEventArg> BestiaryEvent;
        public event EventHandler<EventArgs> SettingsEvent;
        public event EventHandler<EventArgs> QuitGameEvent;

        /// <summary>
        /// A screen closed by a key shows the menu in the same frame, while that key is still
        /// down, so the menu reacts to keys from the next frame on.
        /// </summary>
        private int _shownFrame;

        public override void Show()
        {
            base.Show();
            _shownFrame = Time.frameCount;
        }

        public void Update()
        {
            if (!IsOnTop || Time.frameCount == _shownFrame)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button"))
            {
                QuitGame();
            }
        }

        /// <summary>
        /// Plays the hide animation, then calls onHidden; an inactive menu hides at once.
        /// </summary>
        public void Hide(Action onHidden)
        {
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(_Hide(onHidden));
            }
            else
            {
                Hide();
                onHidden();
            }
        }

        public void NewGame()
        {
            OnClick(1);
            RaiseEvent(NewGameEvent, NewGameLevel);
        }

        /// <summary>
        /// Opens the stage picker, which starts on the new game's level.
        /// </summary>
        public void SelectLevel()
        {
            OnClick(1);
            RaiseEvent(SelectLevelEvent, NewGameLevel);
        }

        public void Credits()
        {
            OnClick(1);
            RaiseEvent(CreditsEvent, 0);
        }

        public void Bestiary()
        {
            OnClick(1);
            RaiseEvent(BestiaryEvent, 0);
        }

        public void Settings()
        {
            OnClick(1);
            RaiseEvent(SettingsEvent);
        }

        public void QuitGame()
        {
            OnClick(2);
            RaiseEvent(QuitGameEvent);
        }

        private void RaiseEvent(EventHandler<IntEventArg> handler, int data)
        {
            if (handler != null)
            {
                handler(this, new IntEventArg(data));
            }
        }

        private void RaiseEvent(EventHandler<EventArgs> handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
