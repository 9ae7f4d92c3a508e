/*
 * Builds named spawn patterns from parameter groups and keeps the cursor for stepping through
 * them. Each group becomes a PatternObject stored under the group's own name. A pattern with a
 * type gets a count, and a pattern without a type gets a list of digit pairs. ApplyDefault resets
 * PatternIndex and ObjectIndex to 0 and sets Timer to timeBetweenPatterns, so that field must
 * already hold its value when ApplyDefault runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Interface;
using Random = UnityEngine.Random;

namespace com.lordazo.shaqfu.CES.Components {
	public class PatternObject {
		public float Period;
		public List<KeyValuePair<int, int>> Values;
		public int Count;
		public string Type;
		public string[] EntityNames;
	}

	public struct ZoneSpawnComponent : IParamGroupComponent, IDefaultValueComponent {
		#region IParamGroupComponent implementation

		public void SetupParamGroups(ParametersGroupSL[] paramGroups) {
			if(PatternObjects == null) {
				PatternObjects = new Dictionary<string, PatternObject>();
			}
			// One map is shared by all groups and cleared after each group, so no keys carry over
			// from one group to the next. A name repeated within a group makes Add throw.
			Dictionary<string, object> pDictionary = new Dictionary<string, object>();
			foreach(ParametersGroupSL paramGroup in paramGroups) {
				if(paramGroup.parameters != null) {
					foreach(ParameterValueSL value in paramGroup.parameters) {
						if(value.values != null) {
							pDictionary.Add(value.name, value.GetStringArray);
						} else {
							pDictionary.Add(value.name, value.GetString);
						}
					}
				}

				// "period" is required and is parsed with invariant culture. "type" is optional
				// and becomes null when absent.
				PatternObject obj = new PatternObject {
					Period = float.Parse((string)pDictionary["period"], CultureInfo.InvariantCulture),
					Type = pDictionary.ContainsKey("type") ? (string)pDictionary["type"] : null
				};
				obj.Values = new List<KeyValuePair<int, int>>();
				// Values is always created. It stays empty for a pattern with a type, and Count
				// stays 0 for a pattern without one.
				if (!string.IsNullOrEmpty(obj.Type))
				{
					if (pDictionary.ContainsKey("count"))
					{
						obj.Count = int.Parse((string)pDictionary["count"]);
					}
				}
				else
				{
					if (pDictionary.ContainsKey("value"))
					{
						foreach (var s in ((string)pDictionary["value"]).Split(';'))
						{
							// Each ';' segment contributes its first two characters, each read as
							// one digit: "12;30" gives (1,2) and (3,0). A segment shorter than two
							// characters throws IndexOutOfRangeException, and a non-digit throws
							// FormatException.
							obj.Values.Add(new KeyValuePair<int, int>(int.Parse(s[0].ToString()), int.Parse(s[1].ToString())));
						}
					}
				}
				if (pDictionary.ContainsKey("entityNames"))
				{
					// Must arrive as an array parameter, since a single string fails the string[]
					// cast.
					obj.EntityNames = (string[])pDictionary["entityNames"];
				}

				// Keyed by the group's name, so two groups with the same name make Add throw.
				PatternObjects.Add(paramGroup.name, obj);
				pDictionary.Clear();
			}
		}

		#endregion


		#region Properties

		public int PatternIndex { get; set; }
		public int ObjectIndex { get; set; }
		public float Timer { get; set; }
		public int signalEntityIndex { get; set; }
		public string entityName;
		public string signalEntityName;
		public float timeBetweenPatterns;
		public float signalTime;
		public int xCount;
		public int zCount;
		public float xMin;
		public float xMax;
		public float zMin;
		public float zMax;
		public string[] patterns;
		public bool oneCycle;
		public Dictionary<string, PatternObject> PatternObjects;
		#endregion

		public void ApplyDefault(int entityIndex = -1) {
			PatternIndex = 0;
			ObjectIndex = 0;
			// -1 lies outside every entity index, which leaves no signal entity selected.
			signalEntityIndex = -1;
			Timer = timeBetweenPatterns;
		}

	}
}
