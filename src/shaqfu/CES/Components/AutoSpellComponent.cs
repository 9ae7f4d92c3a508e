/*
 * Builds an array of spell definitions from parameter groups. Each definition has a resource key,
 * an amount, a mod group and optional health and energy bounds. SetupParamGroups turns every group
 * into one SpellObject regardless of the group's name, and replaces any earlier Spells array.
 * ActiveSpells is only created here, as an empty list, if it is still null.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.shaqfu.CES.Components.Mods;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace com.lordazo.shaqfu.CES.Components
{
	/// <summary>
	/// IsHpSpell is true when either health bound is nonzero. For example, minHealth 0 with
	/// maxHealth 50 counts, while both left at 0 does not. The energy bounds work the same way.
	/// </summary>
	public class SpellObject
	{
		public string resourceKey;
		public int amount;
		public string modGroup;
		public int minHealth;
		public int maxHealth;
		public int minEnergy;
		public int maxEnergy;

		public bool IsHpSpell()
		{
			return this.minHealth != 0 || this.maxHealth != 0;
		}

		public bool IsEnergySpell()
		{
			return this.minEnergy != 0 || this.maxEnergy != 0;
		}
	}

	public struct AutoSpellComponent : IParamGroupComponent, IDefaultValueComponent, IResetableComponent
	{
		public string resourceKey;
		public int amount;
		public string modGroup;
		public string customLogicKey;

		public SpellObject[] Spells { get; set; }
		public List<SpellObject> ActiveSpells { get; set; }

		public void ApplyDefault(int entityIndex = -1)
		{
			this.Reset();	
		}

		public void Reset()
		{
		}

		public void SetupParamGroups(ParametersGroupSL[] paramGroups)
		{
			// ActiveSpells is kept across repeated setup calls, while Spells is rebuilt each time.
			if (ActiveSpells == null)
			{
				ActiveSpells = new List<SpellObject>();
			}

			List<SpellObject> spells = new List<SpellObject>();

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

				SpellObject spellObj = new SpellObject
				{
					resourceKey = dict.ContainsKey("resourceKey") ? dict["resourceKey"] : null,
					modGroup = dict.ContainsKey("modGroup") ? dict["modGroup"] : null,
					amount = dict.ContainsKey("amount") ? int.Parse(dict["amount"]) : 0,
					minHealth = dict.ContainsKey("minHealth") ? int.Parse(dict["minHealth"]) : 0,
					maxHealth = dict.ContainsKey("maxHealth") ? int.Parse(dict["maxHealth"]) : 0,
					minEnergy = dict.ContainsKey("minEnergy") ? int.Parse(dict["minEnergy"]) : 0,
					maxEnergy = dict.ContainsKey("maxEnergy") ? int.Parse(dict["maxEnergy"]) : 0
				};

				spells.Add(spellObj);
				dict.Clear();
			}

			// The array keeps the same order as the parameter groups.
			this.Spells = spells.ToArray();
		}
	}
}
