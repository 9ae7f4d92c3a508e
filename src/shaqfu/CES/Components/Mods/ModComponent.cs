using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.shaqfu.CES.Structs;
using com.lordazo.shaqfu.Utils.Collections;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components.Mods
{
	/// <summary>
	/// The mods on an entity. CurrentModifiers holds the running ones with their time left,
	/// FinishedModifiers those whose time ran out, InterruptedModifiers those stopped before it,
	/// and DelayedModifiers those waiting for their start timer or for another mod. The lists are
	/// created once and shared by every copy of the struct, so a mod added through a copy is seen
	/// without writing the copy back.
	/// </summary>
	public struct ModComponent : IDefaultValueComponent
	{
		public bool isCreated;

		public ReuseList<ModStruct> CurrentModifiers;
		public ReuseList<ModStruct> FinishedModifiers;
		public ReuseList<ModStruct> InterruptedModifiers;
		public List<DelayedModWrapper> DelayedModifiers;

		/// <summary>
		/// The resists that the running mods give, by name.
		/// </summary>
		public Dictionary<string, ModResist> ResistDictionary;

		/// <summary>
		/// Creates the lists on the first call and empties them on later ones.
		/// </summary>
		public void ApplyDefault(int entityIndex = -1)
		{
			if (CurrentModifiers == null)
			{
				CurrentModifiers = new ReuseList<ModStruct>(16, 16);
				FinishedModifiers = new ReuseList<ModStruct>(16, 16);
				InterruptedModifiers = new ReuseList<ModStruct>(16, 16);
				DelayedModifiers = new List<DelayedModWrapper>();
				ResistDictionary = new Dictionary<string, ModResist>();
			}
			else
			{
				CurrentModifiers.ClearIndexes();
				FinishedModifiers.ClearIndexes();
				InterruptedModifiers.ClearIndexes();
				DelayedModifiers.Clear();
				ResistDictionary.Clear();
			}
			isCreated = true;
		}

		public bool IsActive(string modName)
		{
			return IsActiveAndGetIndex(modName) >= 0;
		}

		/// <summary>
		/// The position in CurrentModifiers of the running mod with that name that has time left,
		/// or -1.
		/// </summary>
		public int IsActiveAndGetIndex(string modName)
		{
			if (CurrentModifiers == null)
			{
				return -1;
			}
			for (int i = 0; i < CurrentModifiers.Total; i++)
			{
				if (CurrentModifiers.InnerList[i].mod.Name == modName && CurrentModifiers.InnerList[i].IsActive())
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The position in FinishedModifiers of the mod with that name, or -1.
		/// </summary>
		public int IsFinishedAndGetIndex(string modName)
		{
			return FindByName(FinishedModifiers, modName);
		}

		/// <summary>
		/// The position in InterruptedModifiers of the mod with that name, or -1.
		/// </summary>
		public int IsInterruptedAndGetIndex(string modName)
		{
			return FindByName(InterruptedModifiers, modName);
		}

		/// <summary>
		/// The first running mod of that type, or null.
		/// </summary>
		public IMod GetModByType(string modType)
		{
			if (CurrentModifiers == null)
			{
				return null;
			}
			for (int i = 0; i < CurrentModifiers.Total; i++)
			{
				if (CurrentModifiers.InnerList[i].mod.ModType == modType)
				{
					return CurrentModifiers.InnerList[i].mod;
				}
			}
			return null;
		}

		/// <summary>
		/// Starts the mod now, unless its chance roll fails. A unique mod that is already running
		/// starts its time again instead of running twice. floatValue, when not zero, and
		/// rotateTarget, when given, replace the mod's own values for this use. The mod's resists
		/// are added to ResistDictionary.
		/// </summary>
		public void AddModifier(IMod mod, float floatValue = 0f, string rotateTarget = null, Vector3 vector = default(Vector3))
		{
			if (!isCreated || mod == null)
			{
				return;
			}
			if (mod.Chance < 1f && Random.value > mod.Chance)
			{
				return;
			}

			int index = mod.GetIsUnique() ? FindByName(CurrentModifiers, mod.Name) : -1;
			if (index < 0)
			{
				index = CurrentModifiers.AddNewIndex();
			}
			CurrentModifiers.InnerList[index].mod = mod;
			CurrentModifiers.InnerList[index].SetTime(mod.Time);
			CurrentModifiers.InnerList[index].FloatValueCopy = floatValue != 0f ? floatValue : mod.GetConfigFloatValue();
			CurrentModifiers.InnerList[index].RotateTargetCopy = rotateTarget ?? mod.GetConfigRotateTarget();
			CurrentModifiers.InnerList[index].VectorCopy = vector;

			if (mod.AddResists != null)
			{
				foreach (var resist in mod.AddResists)
				{
					ResistDictionary[resist.Key] = new ModResist { Name = resist.Key, Chance = resist.Value };
				}
			}
		}

		/// <summary>
		/// Starts the mod now, or, when it waits for a start timer or another mod, queues it in
		/// DelayedModifiers with copies of the values given.
		/// </summary>
		public void AddModifierAuto(IMod mod, float floatValue, string rotateTarget, Vector3 vector)
		{
			if (!isCreated || mod == null)
			{
				return;
			}
			if (!mod.IsDelayed())
			{
				AddModifier(mod, floatValue, rotateTarget, vector);
				return;
			}
			DelayedModifiers.Add(new DelayedModWrapper
			{
				Time = mod.StartTimer,
				DelayedMod = mod,
				StartAfter = mod.StartAfter,
				floatValueCopy = floatValue,
				rotateTargetCopy = rotateTarget,
				vectorCopy = vector
			});
		}

		private static int FindByName(ReuseList<ModStruct> list, string modName)
		{
			if (list == null)
			{
				return -1;
			}
			for (int i = 0; i < list.Total; i++)
			{
				if (list.InnerList[i].mod.Name == modName)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
