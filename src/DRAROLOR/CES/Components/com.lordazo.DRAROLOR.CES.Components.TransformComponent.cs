/*
 * Holds an entity's position as x, y and z, and can mirror it onto a linked GameObject. When a
 * GameObject is set, Position and SetPosition go through its transform and leave the fields alone.
 * Flush copies a transform's position back into the fields. ApplyDefault pushes the stored fields
 * onto the transform. Equality and hashing read only the stored fields.
 */
using com.lordazo.shaqfu.CES.Interfaces;
using com.lordazo.shaqfu.CES.Structs;
using com.lordazo.shaqfu.Utils.Collections;
using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Components
{
	public struct TransformComponent : IDefaultValueComponent, IGameObjectComponent
	{
		public float x;
		public float y;
		public float z;

		public const string PROP_X = "x";
		public const string PROP_Y = "y";
		public const string PROP_Z = "z";

		public GameObject GameObject	{ get; set;	}
		public const string PROP_TRANSFORM = "transform";

		public void Flush(Transform t)
		{
			this.x = t.position.x;
			this.y = t.position.y;
			this.z = t.position.z;
		}

		/// <summary>
		/// With a GameObject linked, only the transform moves. The x, y and z fields keep their old
		/// values until Flush copies them back.
		/// </summary>
		public void SetPosition(Vector3 newPosition)
		{
			if (null != GameObject)
			{
				GameObject.transform.position = newPosition;
			}
			else
			{
				x = newPosition.x;
				y = newPosition.y;
				z = newPosition.z;
			}
		}

		public Vector3 Position
		{
			get
			{
				if (null != GameObject)
				{
					return GameObject.transform.position;
				}
				else
				{
					return new Vector3(x, y, z);
				}
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null || (GetType() != obj.GetType()))
			{
				return false;
			}

			var b = (TransformComponent)obj;

			if (b.x != this.x) return false;
			if (b.y != this.y) return false;
			if (b.z != this.z) return false;

			return true;
		}

		public override int GetHashCode()
		{
			// The three hashes are summed, so permuted coordinates such as (1,2,3) and (3,2,1) get
			// the same hash.
			return (x.GetHashCode() + y.GetHashCode() + z.GetHashCode()).GetHashCode();
		}

		public void ApplyDefault (int entityIndex = -1)
		{
			if (null != GameObject)
			{
				GameObject.transform.position = new Vector3(x, y, z);
			}
		}

		public override string ToString()
		{
			return "x: " + x + " y: " + y + " z: " + z;
		}

		public static bool operator == (TransformComponent c1, TransformComponent c2)
		{
			return c1.Equals(c2);
		}

		public static bool operator != (TransformComponent c1, TransformComponent c2)
		{
			return false == c1.Equals(c2);
		}
	}
}
