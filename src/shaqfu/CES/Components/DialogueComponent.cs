/*
 * Holds the current dialogue and playback progress.
 */
using com.lordazo.shaqfu.Model;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct DialogueComponent
    {
        public DialogueData Dialogue { get; set; }
        public float Timer { get; set; }
        public int SpeechIndex { get; set; }
        public bool StopCurrent { get; set; }

        /// <summary>
        /// The index restarts at 0 and StopCurrent is raised. Timer is left unchanged.
        /// </summary>
        public void StartDialogue(DialogueData dialogue)
        {
            SpeechIndex = 0;
            Dialogue = dialogue;
            StopCurrent = true;
        }
    }
}
