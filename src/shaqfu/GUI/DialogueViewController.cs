/*
 * Plays a dialogue one speech item at a time and hands control back when it ends or is cancelled.
 * StartDialogue resets the index, sets the zone's dialogue flag and shows the first item. ShowNext
 * lays out the two side panels, the texts and the portrait, starts the item's voice-over and sets
 * two timers. Update counts down timeForSkip, after which Space or A advances, and
 * timeForAutoSkip, which advances on its own. Running past the last item or pressing Escape or B
 * raises ResumeEvent. Hide clears the zone flag, stops the voice-over and shows the dialogue's
 * alert.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Model;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.RMS;

namespace com.lordazo.shaqfu.GUI
{
	public class DialogueViewController : BaseViewController
	{
		public GameObject[] Sides;
		public RawImage[] Icon;
		public Text[] Name;
		public Text[] Text;

        /// <summary>
        /// ShowNext returns at once while this is false, so advancing waits until the application
        /// regains focus.
        /// </summary>
        private bool _inFocus = true;

        private int speechIndex;
        private DialogueData dialogueData;
        private float timeForSkip;
        private float timeForAutoSkip;
        private uint voiceOverId;

        public event EventHandler<EventArgs> ResumeEvent;

	    public void StartDialogue(DialogueData dialogue)
        {
	        this.speechIndex = 0;
	        this.dialogueData = dialogue;
	        ZoneManager.Instance.IsDialogueActive = true;
            this._inFocus = true;
            this.ShowNext(true);
	    }

        private void ShowNext(bool isFirst = false)
	    {
            if (!_inFocus)
            {
                return;
            }
            // Any voice-over still playing from the previous item is stopped before moving on.
            if (voiceOverId > 0)
            {
                AudioManager.Instance.StopSound(voiceOverId);
                voiceOverId = 0;
            }
            if (this.speechIndex >= this.dialogueData.items.Count)
            {
                this.OnResumeClick();
                return;
            }

            var item = this.dialogueData.items[this.speechIndex];
            for (var j = 0; j < 2; ++j)
            {
                var size = Sides[j].GetComponent<RectTransform>().sizeDelta;
                // A negative Width means use "dialogueTextWidth"; otherwise the width is at least
                // "dialogueTextWidthMin". Example: Width 300 with a minimum of 400 gives 400, so
                // the panel is 1064 wide.
                var textWidth = item.Width >= 0 ? Mathf.Max(item.Width, ShaqFuGame.Instance.GetConfigFloat("dialogueTextWidthMin")) : ShaqFuGame.Instance.GetConfigFloat("dialogueTextWidth");
                size.x = textWidth + 664;
                Sides[j].GetComponent<RectTransform>().sizeDelta = size;
            }
            foreach (var text in Name)
            {
                text.text = Localization.Substitute(item.Name);
            }
            foreach (var text in Text)
            {
                text.text = Localization.Substitute(item.Text);
            }

            for (var j = 0; j < 2; ++j)
            {
                var rct = Sides[j].GetComponent<RectTransform>();
                // Only the part before the first ';' is read. A value of "left" activates
                // Sides[0]; anything else activates Sides[1].
                var parts = item.Side.Split(new char[] { ';' });
                var left = parts[0] == "left";
                Sides[j].SetActive(!(((j % 2) == 0)) ^ left);
            }
            foreach (var icon in Icon)
            {
                icon.texture = ResourceManager.LoadUnityResource("GUI/Textures/Dialogues/" + item.Picture, typeof(Texture)) as Texture;
                // The portrait's rect is set to the texture's pixel size.
                icon.GetComponent<RectTransform>().sizeDelta = new Vector2(icon.texture.width, icon.texture.height);
            }
	        // The first item uses its own minimum display time, separate from later items.
	        timeForSkip = ShaqFuGame.Instance.GetConfigFloat(isFirst ? "dialogueTimeFirst" : "dialogueTimeOther");
	        if (!string.IsNullOrEmpty(item.VoiceOver))
	        {
	            // Auto-advance waits for the value returned by PlaySound plus the skip delay.
	            // Without a voice-over it never auto-advances.
	            timeForAutoSkip = AudioManager.Instance.PlaySound(item.VoiceOver, Game.Instance.CurrentGameMode.CameraManager.CurrentCamera.transform.position, out voiceOverId) + timeForSkip;
	        }
	        else
	        {
	            timeForAutoSkip = Single.PositiveInfinity;
                voiceOverId = 0;
	        }
            // Incremented after display, so it points at the next item to show.
            this.speechIndex++;
        }

		public void Update()
		{
            if (!IsOnTop)
            {
                return;
            }
		    if (timeForSkip > 0)
		    {
		        timeForSkip -= Time.deltaTime;
		    }
		    else if (timeForSkip <= 0)
		    {
                if (Input.GetKeyDown(KeyCode.Space) || InputManager.Instance.GetGamepadButtonDown("A Button"))
                {
                    ShowNext();
                }
		    }

            // If ShowNext returned early because focus was lost, this timer stays at or below 0,
            // so ShowNext is retried every frame.
            if (timeForAutoSkip > 0)
		    {
		        timeForAutoSkip -= Time.deltaTime;
            }
            else
            {
		        ShowNext();
		    }

            if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button"))
			{
				this.OnResumeClick();
			}
		}

        public void OnApplicationFocus(bool focus)
        {
            _inFocus = focus;
        }

		public void OnResumeClick()
		{
		    this.InvokeResumeEvent();
		}

		public override void Hide()
		{
			base.Hide();

            // Guards the cleanup so repeated Hide calls stop audio and show the alert only once
            // per dialogue.
            if (!ZoneManager.Instance.IsDialogueActive)
            {
                return;
            }
            ZoneManager.Instance.IsDialogueActive = false;
            if (voiceOverId > 0)
            {
                AudioManager.Instance.StopSound(voiceOverId);
                voiceOverId = 0;
            }
            if (!string.IsNullOrEmpty(this.dialogueData.alert))
            {
                ShaqFuGame.Instance.SessionHud.ShowAlert(this.dialogueData.alert);
            }
        }
        protected virtual void InvokeResumeEvent()
        {
            // Copied to a local so the handler cannot turn null between the check and the call.
            EventHandler<EventArgs> handler = ResumeEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
	}
}
