/*
 * Describes an attack collider: its collision mask, its type string, its radius and its disposal
 * options. ApplyDefault turns the collisionMask string into the Mask enum and restores the enabled
 * flag. Reset only clears the parent link and restores the enabled flag from autoEnabled, so Mask
 * is computed once and kept across resets.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model.ECS;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.shaqfu.CES.Model.ECS;
using Extensions;
using System;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct AttackCollisionComponent : IDefaultValueComponent, IResetableComponent
	{
		public const string TYPE_REGULAR = "regular";
		public const string TYPE_PROJECTILE = "projectile";
		public const string TYPE_ALL = "all";
		public const string TYPE_TARGET = "target";
		public const string TYPE_SPAWNED = "spawned";
		public const string TYPE_LASER = "laser";

		public String collisionMask;
		public bool notIgnoreSelf;
		public string collisionType;

		public float radius;
		public bool dispose;
		public bool disposeAfterCollision;
		public string disposeAfterCollisionWith;
		public string[] targetNames;
		public bool autoEnabled;
		public bool suspendLog;

		public CollisionMask Mask { get; private set; }
		public bool IsEnabled { get; set; }
		public bool IsDirty { get; set; }

		public int ParentEntityId { get; set; }

		public ProxyBehaviour Proxy { get; set; }

		public bool IsRegular()
		{
			// A null or empty type counts as regular, and so does a projectile. IsRegular and
			// IsProjectile can therefore both be true for the same component.
			return string.IsNullOrEmpty(this.collisionType) || collisionType == TYPE_REGULAR || collisionType == TYPE_PROJECTILE;
		}

		public bool IsLaser()
		{
			return this.collisionType == TYPE_LASER;
		}

		public bool IsProjectile()
		{
			return this.collisionType == TYPE_PROJECTILE;
		}

		public bool IsTarget()
		{
			return this.collisionType == TYPE_TARGET;
		}

		public bool IsSpawned()
		{
			return this.collisionType == TYPE_SPAWNED;
		}

		public void Reset()
		{
			// -1 means no parent entity is linked.
			ParentEntityId = -1;
			this.IsEnabled = autoEnabled;
		}

		public bool IsAll()
		{
			return this.collisionType == TYPE_ALL;
		}

		public void ApplyDefault(int entityIndex = -1)
		{
			// player is passed as the fallback value for this conversion of the mask string.
			this.Mask = this.collisionMask.ToEnum<CollisionMask>(CollisionMask.player);
			this.IsDirty = false;
			this.IsEnabled = autoEnabled;
		}
	}
}
