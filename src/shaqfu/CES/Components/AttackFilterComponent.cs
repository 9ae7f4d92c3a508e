/*
 * Holds front and back attack-name filters and a table of attacks to remove, built from parameter
 * groups. SetupParamGroups reads each group into a name-to-string dictionary. Only groups named
 * removeAttacks add entries, one RemoveAttackObject per listed attack, keyed by attack name.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using System;
using System.Collections.Generic;

namespace com.lordazo.shaqfu.CES.Components
{
	/// <summary>
	/// Pairs an attack name with optional self and target mod groups and a mod name. Each of those
	/// three is null when its parameter is absent.
	/// </summary>
	public struct RemoveAttackObject
	{
		public string AttackName { get; set; }
		public string SelfModGroup { get; set; }
		public string TargetModGroup { get; set; }
		public string ModName { get; set; }
	}

	public struct AttackFilterComponent : IParamGroupComponent, IDefaultValueComponent
	{
		public String[] front;
		public String[] back;
		public Dictionary<string, RemoveAttackObject> removeAttacks;

		public bool IsCreated { get; set; }

		public bool HasFrontFilter()
		{
			// A null array and an empty array both mean there is no filter.
			return this.front != null && this.front.Length > 0;
		}

		public bool HasBackFilter()
		{
			return this.back != null && this.back.Length > 0;
		}

		public void SetupParamGroups(ParametersGroupSL[] paramGroups)
		{
			// The table is created lazily, so repeated setup calls add to the same table.
			if (removeAttacks == null)
			{
				removeAttacks = new Dictionary<string, RemoveAttackObject>();
			}

			foreach (ParametersGroupSL paramGroup in paramGroups)
			{
				Dictionary<string, string> dict = new Dictionary<string, string>();
				if (paramGroup.parameters != null)
				{
					foreach (ParameterValueSL parameter in paramGroup.parameters)
					{
						// Parameter names must be unique within a group, because Dictionary.Add
						// throws on a duplicate key.
						dict.Add(parameter.name, parameter.GetString);
					}
				}

				if (paramGroup.name == "removeAttacks")
				{
					// attackNames is required, since the indexer throws KeyNotFoundException
					// without it. Names may be split by semicolons or commas, so "kick;punch,slam"
					// gives three entries.
					string[] attackNames = dict["attackNames"].Split(';', ',');
					foreach(string attackName in attackNames)
					{
						RemoveAttackObject removeAttackObject = new RemoveAttackObject
						{
							AttackName = attackName,
							SelfModGroup = dict.ContainsKey("selfModGroup") ? dict["selfModGroup"] : null,
							TargetModGroup = dict.ContainsKey("targetModGroup") ? dict["targetModGroup"] : null,
							ModName = dict.ContainsKey("activeByMod") ? dict["activeByMod"] : null
						};

						// An attack name already present, from this group or an earlier one, makes
						// Add throw ArgumentException.
						removeAttacks.Add(removeAttackObject.AttackName, removeAttackObject);
					}
				}

				dict.Clear();
			}
		}

		public void ApplyDefault(int entityIndex = -1)
		{
			this.IsCreated = true;
		}
	}
}
