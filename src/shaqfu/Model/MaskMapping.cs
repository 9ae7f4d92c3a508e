using System.Collections.Generic;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.Model
{	
	/// <summary>
	/// Mask mapping.
	/// </summary>
	public class MaskMapping
	{	
	/// <summary>
	/// Gets the index by collider.
	/// </summary>
	/// <returns>The index by collider.</returns>
	/// <param name="collider">Collider.</param>
		public int GetIndexByCollider(Collider collider)
		{
			// Resolved indices are cached per collider, so EntityWorld is looked up by name only
			// on the first query for each collider.
			int entityIndex = -1;
			if(!_indexByCollider.TryGetValue(collider, out entityIndex))
			{
				entityIndex = EntityWorld.GetIndexByName(collider.name);
				// A failed lookup is cached too, so an unknown collider keeps returning the same
				// value until Clear is called.
				_indexByCollider.Add(collider, entityIndex);
			}

			return entityIndex;
		}	
		
		/// <summary>
		/// Adds the hitbox collision.
		/// </summary>
		/// <param name="hitboxIndex">Hitbox index.</param>
		/// <param name="mask">Mask.</param>
		public void AddHitboxCollision(int hitboxIndex, CollisionMask mask)
		{
			if(_hitboxIdCollisionMask.ContainsKey(hitboxIndex))
			{	
			}
			// Dictionary.Add throws on a duplicate key, so registering the same hitbox index twice
			// fails here.
			_hitboxIdCollisionMask.Add(hitboxIndex, mask);
		}
		
		/// <summary>
		/// Gets the hibox collision.
		/// </summary>
		/// <returns>The hibox collision.</returns>
		/// <param name="hitboxIndex">Hitbox index.</param>
		/// <param name="suspendLog">If set to <c>true</c> suspend log.</param>
		public CollisionMask GetHiboxCollision(int hitboxIndex, bool suspendLog)
		{
			if(!_hitboxIdCollisionMask.ContainsKey(hitboxIndex))
			{
				// Unregistered hitboxes collide with nothing rather than throwing; suspendLog has
				// no effect on the result.
				return CollisionMask.none;
			}
			return _hitboxIdCollisionMask[hitboxIndex];
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public void Clear()
		{
			_indexByCollider.Clear();
			_hitboxIdCollisionMask.Clear();
		}
		
		Dictionary<Collider, int> _indexByCollider = new Dictionary<Collider, int>();
		Dictionary<int, CollisionMask> _hitboxIdCollisionMask = new Dictionary<int, CollisionMask>();
	}
}
