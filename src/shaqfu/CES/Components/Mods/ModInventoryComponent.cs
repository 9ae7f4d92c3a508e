using System.Collections.Generic;
using System.Globalization;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.shaqfu.Managers;

namespace com.lordazo.shaqfu.CES.Components.Mods
{
	/// <summary>
	/// The mods an entity can give, by group. Each parameter group of the description is one mod;
	/// the group's name is the mod group it joins, so "selfMods" groups together make the
	/// "selfMods" group. The parameter names are the ModParams keys.
	/// </summary>
	public struct ModInventoryComponent : IParamGroupComponent
	{
		private static readonly string[] BOOL_PARAMS = {
			ModParams.PARAM_IS_INTERACTIVE, ModParams.PARAM_IS_CONTINUOUS, ModParams.PARAM_IS_UNIQUE,
			ModParams.PARAM_BLOCK_ALL, ModParams.PARAM_UPDATE_SOUND, ModParams.PARAM_CAMERA_AUTOFOCUS,
			ModParams.PARAM_REMOVE_AFTER, ModParams.PARAM_PREVENT_LOOT_GENERATION, ModParams.PARAM_PREVENT_DEATH_EVENT,
			ModParams.PARAM_IS_GLOBAL_MANA_POOL, ModParams.PARAM_ACCEPT_ROTATION, ModParams.PARAM_SELF_ROTATION,
			ModParams.PARAM_ENEMIES_IN_CAMERA
		};

		private static readonly string[] FLOAT_PARAMS = {
			ModParams.PARAM_DAMAGE, ModParams.PARAM_ENERGY, ModParams.PARAM_SET_MANA, ModParams.PARAM_ADD_MANA,
			ModParams.PARAM_COOLDOWN_MIN, ModParams.PARAM_COOLDOWN_MAX
		};

		private static readonly string[] LIST_PARAMS = {
			ModParams.PARAM_REMOVE_MODS, ModParams.PARAM_REMOVE_TYPES, ModParams.PARAM_BLOCKING_TYPES,
			ModParams.PARAM_DEPEND_MODS, ModParams.PARAM_TARGET_NAMES, ModParams.PARAM_SOUND_TRIGGERS,
			ModParams.SOUND_GROP_NAME
		};

		public Dictionary<string, IMod[]> groupDictionary;

		public bool HasGroup(string groupName)
		{
			return groupDictionary != null && !string.IsNullOrEmpty(groupName) && groupDictionary.ContainsKey(groupName);
		}

		/// <summary>
		/// The mods of the group, or null when there is no such group.
		/// </summary>
		public IMod[] GetGroup(string groupName)
		{
			return HasGroup(groupName) ? groupDictionary[groupName] : null;
		}

		/// <summary>
		/// Builds the groups anew from the description, one mod per parameter group; each mod is
		/// registered in ModManager under its name.
		/// </summary>
		public void SetupParamGroups(ParametersGroupSL[] paramGroups)
		{
			var groups = new Dictionary<string, List<IMod>>();
			foreach (var paramGroup in paramGroups)
			{
				var dict = new Dictionary<string, string>();
				if (paramGroup.parameters != null)
				{
					foreach (var parameter in paramGroup.parameters)
					{
						dict[parameter.name] = parameter.values != null ? string.Join(";", parameter.values) : parameter.GetString;
					}
				}

				if (!groups.ContainsKey(paramGroup.name))
				{
					groups.Add(paramGroup.name, new List<IMod>());
				}
				IMod mod = CreateMod(dict);
				groups[paramGroup.name].Add(mod);
				ModManager.Instance.AddMod(mod.Name, mod);
			}

			groupDictionary = new Dictionary<string, IMod[]>();
			foreach (var pair in groups)
			{
				groupDictionary.Add(pair.Key, pair.Value.ToArray());
			}
		}

		/// <summary>
		/// Every parameter is kept as text in StringValues; the known flags, numbers, lists
		/// ("a;b") and maps ("a=1;b=2") are also kept in their typed tables.
		/// </summary>
		private static IMod CreateMod(Dictionary<string, string> dict)
		{
			var mod = new BaseMod(
				GetValue(dict, ModParams.PARAM_NAME),
				ParseFloat(GetValue(dict, ModParams.PARAM_TIME), 0f),
				GetValue(dict, ModParams.PARAM_VALUE),
				GetValue(dict, ModParams.PARAM_MOD_TYPE),
				ParseFloat(GetValue(dict, ModParams.PARAM_FLOAT_VALUE), 0f),
				GetValue(dict, ModParams.PARAM_ROTATE_TARGET));

			mod.Chance = ParseFloat(GetValue(dict, ModParams.PARAM_CHANCE), 1f);
			mod.StartTimer = ParseFloat(GetValue(dict, ModParams.PARAM_START_TIMER), 0f);
			mod.StartAfter = GetValue(dict, ModParams.PARAM_START_AFTER);
			mod.StringValues = new Dictionary<string, string>(dict);

			foreach (var key in BOOL_PARAMS)
			{
				mod.AddBoolValueFromDict(key, dict);
			}

			foreach (var key in FLOAT_PARAMS)
			{
				if (dict.ContainsKey(key))
				{
					if (mod.FloatValues == null)
					{
						mod.FloatValues = new Dictionary<string, float>();
					}
					mod.FloatValues[key] = ParseFloat(dict[key], 0f);
				}
			}

			foreach (var key in LIST_PARAMS)
			{
				if (dict.ContainsKey(key))
				{
					if (mod.StringListValues == null)
					{
						mod.StringListValues = new Dictionary<string, List<string>>();
					}
					mod.StringListValues[key] = new List<string>(dict[key].Split(';'));
				}
			}

			mod.MecanimInt = ParseIntMap(GetValue(dict, ModParams.PARAM_MECANIM_INT));
			mod.CameraInt = ParseIntMap(GetValue(dict, ModParams.PARAM_CAMERA_INT));
			mod.AddResists = ParseFloatMap(GetValue(dict, ModParams.PARAM_ADD_RESISTS));
			mod.ChangeCheckResists = ParseFloatMap(GetValue(dict, ModParams.PARAM_CHANGE_CHECK_RESISTS));

			var setTimeMods = ParseFloatMap(GetValue(dict, ModParams.PARAM_SET_TIME_MODS));
			if (setTimeMods != null)
			{
				mod.FloatDictionary = new Dictionary<string, Dictionary<string, float>>();
				mod.FloatDictionary.Add(ModParams.PARAM_SET_TIME_MODS, setTimeMods);
			}

			return mod;
		}

		private static string GetValue(Dictionary<string, string> dict, string key)
		{
			return dict.ContainsKey(key) ? dict[key] : null;
		}

		private static float ParseFloat(string text, float defaultValue)
		{
			return string.IsNullOrEmpty(text) ? defaultValue : float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "a=1;b=2" gives {a:1, b:2}; null for no text. An entry without '=' is skipped.
		/// </summary>
		private static Dictionary<string, float> ParseFloatMap(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			var map = new Dictionary<string, float>();
			foreach (var entry in text.Split(';'))
			{
				var parts = entry.Split('=');
				if (parts.Length == 2)
				{
					map[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
				}
			}
			return map;
		}

		private static Dictionary<string, int> ParseIntMap(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			var map = new Dictionary<string, int>();
			foreach (var entry in text.Split(';'))
			{
				var parts = entry.Split('=');
				if (parts.Length == 2)
				{
					map[parts[0]] = int.Parse(parts[1], CultureInfo.InvariantCulture);
				}
			}
			return map;
		}
	}
}
