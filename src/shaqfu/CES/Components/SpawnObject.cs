/*
 * Describes one thing to spawn: an entity name or sequence, a parent, events, timing, offsets,
 * socket and parenting options, and optional named floats. ShallowCopy duplicates the object but
 * shares references such as EntitySequence, OptionalFloats and socketTransform with the original.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using System.Collections.Generic;
using com.lordazo.shaqfu.Utils.Collections;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
	public class SpawnObject
	{
		public string EntityName;

		public ListWithCounter<string> EntitySequence { get; set; }

		public int ParentEntityIndex;

		public string Event;
		public string EventDestroy;

		public float StartTimer;

		public bool autoAim;
		public string aimLookup;

		public bool onGround;
		public float Chance;

		public float Dx;
		public float Dy;
		public float Dz;

		public float DyRandom;

		public const string PARAM_ZMIN = "zMin";
		public const string PARAM_ZMAX = "zMax";
		public const string PARAM_XMIN = "xMin";
		public const string PARAM_XMAX = "xMax";
		public const string PARAM_LOCAL_ZRANDOM = "localZRandom";
		public const string PARAM_LOCAL_XRANDOM = "localXRandom";

		public bool autoFlip;
		public bool copyRotation;

		public const string SOCKET_PARENT_ATTACK = "attack";

		public string socketName;
		public Transform socketTransform;
		public string socketParent;

		public bool setParent;
		public string setLookupName;

		public string selfRotation;

		public string modGroup;
		public string parentModGroup;

		public bool hide;

		public bool actorShouldNotIncreaseDeadCount;

		public Dictionary<String, float> OptionalFloats;

		public SpawnObject ShallowCopy()
		{
			// MemberwiseClone copies fields one by one. Changing a value field on the copy leaves
			// the original alone, but changes inside shared collections show up in both.
			return (SpawnObject) this.MemberwiseClone();
		}

		public bool HasOptionalFloat(String name)
		{
			return OptionalFloats != null && OptionalFloats.ContainsKey(name);
		}

		public float GetOptionalFloat(String name)
		{
			// NaN marks a missing value. Callers should check with float.IsNaN or
			// HasOptionalFloat, because NaN compares unequal to everything, itself included.
			return !HasOptionalFloat(name) ? Single.NaN : OptionalFloats[name];
		}
	}
}
