/*
 * Holds one prefab name for an entity. Equality, hashing and the string form are all based on that
 * name alone, and ApplyDefault leaves it untouched.
 */
using com.lordazo.shaqfu.CES.Interfaces;
using com.lordazo.shaqfu.CES.Structs;
using com.lordazo.shaqfu.Utils.Collections;
using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Components
{
	public struct PrefabComponent : IDefaultValueComponent
	{
		public string prefabName;

		public bool IsDirty { get; set; }

		public const string PROP_PREFAB_NAME = "prefabName";
		public const string PROP_RANDOM_PREFABS = "randomPrefabs";

		public override bool Equals(object obj)
		{
			if (obj == null || (GetType() != obj.GetType()))
			{
				return false;
			}

			var b = (PrefabComponent)obj;
			if (b.prefabName != this.prefabName) return false;

			return true;
		}

		public override int GetHashCode()
		{
			// A null name hashes to 0. Two null names also compare equal in Equals, so the hash
			// stays consistent with equality.
			return (null == prefabName ? 0 : prefabName.GetHashCode());
		}

		public override string ToString()
		{
			return "prefabName: " + prefabName;
		}

		public void ApplyDefault(int entityIndex = -1)
		{
			
		}

		public static bool operator == (PrefabComponent c1, PrefabComponent c2)
		{
			return c1.Equals(c2);
		}

		public static bool operator != (PrefabComponent c1, PrefabComponent c2)
		{
			return false == c1.Equals(c2);
		}
	}
}
