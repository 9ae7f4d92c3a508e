/*
 * Maps each parameter group's name to an AttackVOObject, which holds dialogue-name queues for an
 * attack's start and hit plus a delay. Semicolon-separated names are loaded into queues in the
 * order they are listed.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct AttackVOObject
	{
		public Queue<string> DialogueNamesAtStart { get; set; }
		public bool ExistsAtStart()
		{
			// Returns false both when the queue is missing and when it has been emptied by
			// dequeuing.
			return this.DialogueNamesAtStart != null && this.DialogueNamesAtStart.Count > 0;
		}
		public Queue<string> DialogueNamesAtHit { get; set; }
		public bool ExistsAtHit()
		{
			return this.DialogueNamesAtHit != null && this.DialogueNamesAtHit.Count > 0;
		}
		public float Delay { get; set; }
	}

	public struct AttackVoiceOverComponent : IParamGroupComponent
	{
		public Dictionary<string, AttackVOObject> attacksVOObjects;

		public void SetupParamGroups(ParametersGroupSL[] paramGroups)
		{
			if (attacksVOObjects == null)
			{
				attacksVOObjects = new Dictionary<string, AttackVOObject>();
			}

			foreach (ParametersGroupSL paramGroup in paramGroups)
			{
				Dictionary<string, string> dict = new Dictionary<string, string>();
				if (paramGroup.parameters != null)
				{
					foreach (ParameterValueSL parameter in paramGroup.parameters)
					{
						dict.Add(parameter.name, parameter.GetString);
					}
				}

				AttackVOObject attackVOObject = new AttackVOObject
				{
					DialogueNamesAtStart = dict.ContainsKey("dialogueNameAtStart") ? new Queue<string>(dict["dialogueNameAtStart"].Split(';')) : null,
					DialogueNamesAtHit = dict.ContainsKey("dialogueNameAtHit") ? new Queue<string>(dict["dialogueNameAtHit"].Split(';')) : null,
					Delay = dict.ContainsKey("delay") ? float.Parse(dict["delay"], CultureInfo.InvariantCulture) : 0
				};

				// Group names must be unique across every setup call that shares this dictionary,
				// because Add throws on a repeated key.
				attacksVOObjects.Add(paramGroup.name, attackVOObject);
				dict.Clear();
			}
		}
	}
}
