using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Model;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Speaks the voice dialogue that SoundHelper.StartVODialogue starts on the dialogue entity:
	/// after its delay, each line's voice-over in turn, the next once the last has played. A new
	/// dialogue cuts off the line still playing; after its last line the dialogue is over.
	/// </summary>
	public class DialogueSystem : EntitySystem
	{
		EventedList<DialogueComponent> dialogueComponents;

		uint voiceId;

		public DialogueSystem() : base(typeof(DialogueComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			dialogueComponents = entityWorld.ComponentsManager.GetComponentsMapByType<DialogueComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			var c = dialogueComponents[entityIndex];
			if (c.StopCurrent)
			{
				AudioManager.Instance.StopSound(voiceId);
				voiceId = 0;
				c.StopCurrent = false;
			}
			if (c.Dialogue != null)
			{
				c.Timer -= Time.deltaTime;
				if (c.Timer <= 0f && c.SpeechIndex >= c.Dialogue.items.Count)
				{
					c.Dialogue = null;
				}
				else if (c.Timer <= 0f)
				{
					DialogueItem line = c.Dialogue.items[c.SpeechIndex];
					c.SpeechIndex++;
					c.Timer = string.IsNullOrEmpty(line.VoiceOver) ? 0f : AudioManager.Instance.PlaySound(line.VoiceOver,
						Game.Instance.CurrentGameMode.CameraManager.CurrentCamera.transform.position, out voiceId);
				}
			}
			dialogueComponents.SetElement(entityIndex, c);
		}
	}
}
