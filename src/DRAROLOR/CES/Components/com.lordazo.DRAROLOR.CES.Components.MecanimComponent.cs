/*
 * Keeps pending animator parameter values for an entity in four reusable lists: floats, ints,
 * triggers and bools. ApplyDefault must run first, because it creates or empties the lists and
 * sets IsCreated, and every setter returns early until it has run. Floats and ints are stored once
 * per name, and setting an existing name overwrites its value. Triggers are kept as unique name
 * and who pairs. Bools remember the owner that last set them true. Setters set IsDirty whenever
 * they write an entry, so later code can tell that the state changed.
 */
using com.lordazo.shaqfu.CES.Interfaces;
using com.lordazo.shaqfu.CES.Structs;
using com.lordazo.shaqfu.Utils.Collections;
using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Components
{
	public struct MecanimComponent : IDefaultValueComponent
	{
		public bool isNotPausable;
		public bool doNotCull;
		public int armedState;

		public bool IsDirty { get; set; }
		public float UpdateTime { get; set; }
		public bool IsCreated { get; set; }
		public bool DoNotCullRuntime { get; set; }

		public ReuseList<SimpleKeyValue<string, float>> Floats { get; set; }
		public ReuseList<SimpleKeyValue<string, int>> Ints { get; set; }
		public ReuseList<SimpleKeyValue<string, string>> Triggers { get; set; }
		public ReuseList<MecanimBoolStruct> Bools { get; set; }

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			var rhs = (MecanimComponent)obj;

			return true;
		}

		public override string ToString()
		{
			return string.Empty;
		}

		/// <summary>
		/// Existing lists are emptied with ClearIndexes instead of being reallocated, so a
		/// component that is reapplied keeps its list objects.
		/// </summary>
		public void ApplyDefault(int entityIndex = -1)
		{
			if (null == Triggers)
			{
				Triggers = new ReuseList<SimpleKeyValue<string, string>>(8, 8);
			}
			else
			{
				Triggers.ClearIndexes();
			}

			if (null == Floats)
			{
				Floats = new ReuseList<SimpleKeyValue<string, float>>(4, 4);
			}
			else
			{
				Floats.ClearIndexes();
			}

			if (null == Ints)
			{
				Ints = new ReuseList<SimpleKeyValue<string, int>>(8, 8);
			}
			else
			{
				Ints.ClearIndexes();
			}

			if (null == Bools)
			{
				Bools = new ReuseList<MecanimBoolStruct>(4, 4);
			}
			else
			{
				Bools.ClearIndexes();
			}

			DoNotCullRuntime = false;
			IsCreated = true;
		}

		public void SetFloat (string name, float value)
		{
			if (false == IsCreated) 
			{
				return;
			}

			// Scans the live entries, up to Total, by name. A match is overwritten in place and
			// marks the component dirty even if the value is unchanged.
			for (int i = 0; i < Floats.Total; ++i) 
			{
				if (Floats.InnerList[i].Key == name) 
				{
					Floats.InnerList[i].Value = value;
					IsDirty = true;
					return;
				}
			}

			// The name was not found, so a new slot is claimed. Within this struct, that keeps
			// each float name to a single entry.
			var index = Floats.AddNewIndex();
			Floats.InnerList[index].Key = name;
			Floats.InnerList[index].Value = value;

			IsDirty = true;
		}

		public void SetInteger (string name, int value, bool clearBools = false)
		{
			if (false == IsCreated) 
			{
				return;
			}

			for (int i = 0; i < Ints.Total; ++i) 
			{
				if (Ints.InnerList[i].Key == name)
				{
					Ints.InnerList[i].Value = value;
					IsDirty = true;
					return;
				}
			}

			var index = Ints.AddNewIndex();
			Ints.InnerList[index].Key = name;
			Ints.InnerList[index].Value = value;

			IsDirty = true;
		}

		public void ResetTrigger (string name, string who)
		{
			if (false == IsCreated)
			{
				return;
			}

			// Only the entry that matches both name and who is removed, and IsDirty is set only
			// when RemoveIndexAt reports a removal.
			if (Triggers.RemoveIndexAt(FindTriggerIndex(name, who)))
			{
				IsDirty = true;
			}
		}

		public void SetTrigger (string name, string who)
		{
			if (false == IsCreated)
			{
				return;
			}

			// A pair that is already set is not added twice and does not mark the component dirty.
			// The same name with a different who gets its own entry.
			if (FindTriggerIndex(name, who) >= 0)
			{
				return;
			}

			var index = Triggers.AddNewIndex();
			Triggers.InnerList[index].Key = name;
			Triggers.InnerList[index].Value = who;

			IsDirty = true;
		}

		public void SetBool(string boolName, string whoOwner, bool value)
		{
			if (false == IsCreated)
			{
				return;
			}

			int i = -1;
			for (var b = 0; b < Bools.Total; ++b)
			{
				if (Bools[b].BoolParam == boolName)
				{
					i = b;
					break;
				}
			}

			// The first time a name is seen, it is stored with the given value and owner, even
			// when that value is false.
			if (i < 0)
			{
				i = Bools.AddNewIndex();
				Bools.InnerList[i].BoolParam = boolName;
				Bools.InnerList[i].WhoOwner = whoOwner;
				Bools.InnerList[i].Value = value;

				IsDirty = true;
			}
			else
			{
				// Setting true always wins and takes ownership, but only the current owner can
				// clear the bool. For example, A sets Run true, B sets Run false and nothing
				// changes, then A sets Run false and it clears.
				if ((false == value) && (Bools.InnerList[i].WhoOwner == whoOwner))
				{
					Bools.InnerList[i].Value = false;
					IsDirty = true;
				}
				else if (value)
				{
					Bools.InnerList[i].Value = true;
					Bools.InnerList[i].WhoOwner = whoOwner;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Returns the first index whose name and who both match, or -1 if there is none.
		/// </summary>
		private int FindTriggerIndex(string name, string who)
		{
			int triggerIndex = -1;
			for (var t = 0; t < Triggers.Total; ++t)
			{
				if (Triggers[t].Key == name)
				{
					if (Triggers[t].Value == who)
					{
						triggerIndex = t;
						break;
					}
				}
			}
			return triggerIndex;
		}

		public static bool operator == (MecanimComponent c1, MecanimComponent c2)
		{
			return c1.Equals(c2);
		}

		public static bool operator != (MecanimComponent c1, MecanimComponent c2)
		{
			return false == c1.Equals(c2);
		}
	}
}
