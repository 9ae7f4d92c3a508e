/*
 * Describes an enemy wave: its trigger settings sit in fields, and SetupParamGroups builds a list
 * of spawn entries, one per parameter group in group order. Each group's parameters go into a
 * name-to-object map, holding a string array when the parameter has values and a string otherwise.
 * Known names are then parsed into a WaveSpawnObject. A WaveSpawnObject says which actor to spawn,
 * how many, where, with what timing, and with which flags.
 */
#region using directives

using System.Collections.Generic;
using System.Globalization;
using System.Text;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;

#endregion

namespace com.lordazo.shaqfu.CES.Components
{
	public struct WaveComponent : IParamGroupComponent
	{
		public const string SPAWN_LEFT = "left";
		public const string SPAWN_RIGHT = "right";
		public int deathCountTrigger;
		public float timeTrigger;
		public float offsetMinX;
		public float offsetMaxX;
		public string dialogue;
		public string hintText;
		public float delay;
		public bool notResetDeadCount;
		public int powerHintIndex;
		public string powerHint;
		public List<WaveSpawnObject> actors;
		public int ZoneIndex { get; set; }
		public bool Pre { get; set; }
		public bool Started { get; set; }

		#region IParamGroupComponent implementation

		public void SetupParamGroups(ParametersGroupSL[] paramGroups)
		{
			// The list is only created when missing, so a second call appends to the existing
			// entries instead of replacing them.
			if (actors == null)
			{
				actors = new List<WaveSpawnObject>();
			}
			foreach (ParametersGroupSL paramGroup in paramGroups)
			{
				Dictionary<string, object> pDictionary = new Dictionary<string, object>();
				if (paramGroup.parameters != null)
				{
					foreach (ParameterValueSL value in paramGroup.parameters)
					{
						// A parameter that carries values is stored as string[]. Every name read
						// below is cast to string, so those names must arrive as single values, or
						// the cast throws InvalidCastException.
						if (value.values != null)
						{
							pDictionary.Add(value.name, value.GetStringArray);
						}
						else
						{
							pDictionary.Add(value.name, value.GetString);
						}
					}
				}

				WaveSpawnObject obj;
				// "name" and "count" are required. A missing key throws KeyNotFoundException, and
				// a non-numeric count throws FormatException.
				obj = new WaveSpawnObject {
					Name = (string) pDictionary["name"],
					TotalToSpawn = int.Parse((string) pDictionary["count"]),
				};
				if (pDictionary.ContainsKey("spawnPoint"))
				{
					obj.SpawnPoint = (string) pDictionary["spawnPoint"];
				}
				if (pDictionary.ContainsKey("spawnName"))
				{
					// "orcA;orcB" gives two random names to pick from. A value without ';' is kept
					// whole as the single SpawnName.
					string[] values = ((string) pDictionary["spawnName"]).Split(';');
					if (values.Length >= 2)
					{
						obj.RandomSpawnNames = new List<string>(values);
					}
					else
					{
						obj.SpawnName = (string) pDictionary["spawnName"];
					}
				}

				if (pDictionary.ContainsKey("delay"))
				{
					// The "delay" parameter becomes the entry's Timer. It is read with invariant
					// culture, like the other floats.
					obj.Timer = float.Parse((string) pDictionary["delay"], CultureInfo.InvariantCulture);
				}
				if (pDictionary.ContainsKey("period"))
				{
					obj.Period = float.Parse((string) pDictionary["period"], CultureInfo.InvariantCulture);
				}
                // Each of these flags is false unless its parameter is present, and it throws
                // FormatException unless the text is "true" or "false".
                obj.ActorShouldNotIncreaseDeadCount = pDictionary.ContainsKey("actorShouldNotIncreaseDeadCount") &&
                                                      bool.Parse((string) pDictionary["actorShouldNotIncreaseDeadCount"]);
                obj.Hide = pDictionary.ContainsKey("hide") &&
                           bool.Parse((string) pDictionary["hide"]);
				obj.InstantWave = pDictionary.ContainsKey("instantWave") &&
				                  bool.Parse((string) pDictionary["instantWave"]);
				obj.DelaySkip = pDictionary.ContainsKey("delaySkip") &&
				                bool.Parse((string) pDictionary["delaySkip"]);

				if (pDictionary.ContainsKey("changeLayerZ"))
				{
					obj.ChangeLayerZ = float.Parse((string) pDictionary["changeLayerZ"], CultureInfo.InvariantCulture);
				}
				else
				{
					// Positive infinity stands in when "changeLayerZ" is absent, so the missing
					// case can be told apart from any finite Z.
					obj.ChangeLayerZ = float.PositiveInfinity;
				}
				obj.LookAtRight = pDictionary.ContainsKey("lookAtRight") &&
				                  bool.Parse((string) pDictionary["lookAtRight"]);
				// -1 when "armed" is absent.
				obj.Armed = pDictionary.ContainsKey("armed") ? int.Parse((string) pDictionary["armed"]) : -1;
				actors.Add(obj);
				pDictionary.Clear();
			}
		}

		#endregion
	}

	public struct WaveSpawnObject
	{
		public bool InstantWave;
		public string Name { get; set; }
		public int TotalToSpawn { get; set; }
		public float Period { get; set; }
		public float Timer { get; set; }
		public bool DelaySkip { get; set; }
		public string SpawnPoint { get; set; }
		public string SpawnName { get; set; }
		public List<string> RandomSpawnNames { get; set; }
		public float ChangeLayerZ { get; set; }
		public int Armed { get; set; }
		public bool LookAtRight { get; set; }
		public bool Hide { get; set; }
        public bool ActorShouldNotIncreaseDeadCount { get; set; }
		/// <summary>
		/// Only the name, count and spawn point appear in the text.
		/// </summary>
		public override string ToString()
		{
			return "Name: " + Name + ", TotalToSpawn: " + TotalToSpawn + ", SpawnPoint: " + SpawnPoint;
		}
	}
}
