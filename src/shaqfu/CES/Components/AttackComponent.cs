/*
 * Holds one attack's tuning data (damage, energy, collider shape, weapon and order settings)
 * together with its per-use runtime state. ApplyDefault allocates two reusable target lists and
 * sets IsCreated. The clear methods check IsCreated, so they leave the lists alone on a component
 * whose defaults were never applied. ClearTargets also empties affectedTargets and resets the four
 * per-attack flags, so the next use can generate energy, fast points, the end trigger and a hit
 * event again.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.shaqfu.Utils.Collections;
using com.lordazo.shaqfu.CES.Components.Mods;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct AttackComponent : IDefaultValueComponent
	{
		#region Types
		public const string TYPE_FAST = "fast";
		public const string TYPE_POWER = "power";
		public const string TYPE_DIESEL_POWER = "dieselPower";
		public const string TYPE_JUMP = "jump";
		public const string TYPE_SHAQ_DASH = "shaqDash";
		public const string TYPE_DASH = "dash";
		public const string TYPE_DIESEL_DASH = "dieselDash";
		public const string TYPE_SUPER = "super";
		public const string TYPE_PROJECTILE = "projectile";
		public const string TYPE_CONTEXT = "context";
		public const string TYPE_REPLACE = "replace";
		#endregion

		#region Attributes

		public string animationEndTrigger;
		public string statsAPI;
		public string killStatsAPI;

		public float damage;
		public float damagePlayer;
		public float backstab;
		
		public float damageMin, radiusMin, radiusMax;

		public float energyGeneration;
		public int fastAttackPointsGeneration;
		public float energyCost;

		public string[] ignoreMods;
		public bool autoStart;

		public float colliderWidth;
		public float colliderHeight;
		public float colliderLength;
		public string colliderPosition;
		public float colliderRadius;

		public float holdEnemyTime;
		public int holdKickCount;

		public bool isArmed, dontDrop;
		public int armedSet;
		public bool disableDodge;

		public int weaponAttackCount;

		public string replaceOrder, replaceOrderFinal;

		public bool passIgnoreDamage;
		public bool passKnockdown;

		public string onHitTargetGroup;
		public string lookupName;
		public string alert;
		public string attackType;
		public string[] armedSeriesOrders;
		public bool dropWeapon;

		public string stopAttacks;
		public string jointOffset;
		public string jointSocket;
		public float jointSpring;
		public bool ignoreStunAvoid;
		#endregion

		public ReuseList<int> affectedTargets, targets;

		public float Timer { get; set; }
		public int ActorId { get; set; }
		public string AttackName { get; set; }
		public int TargetIndex { get; set; }
		public bool IsDisabled { get; set; }

		public bool IsCreated { get; set; }
		public bool WasEnergyGenerated;
		public bool WasFastPointsGenerated;
		public bool WasEndTriggerSet;
		public bool WasHitEvent;
		public bool IsDirty;

		public void ApplyDefault(int entityIndex = -1)
		{
			// Each call replaces both lists with new ones, so any target indexes recorded earlier
			// are dropped.
			this.affectedTargets = new ReuseList<int>(32, 32);
			this.targets = new ReuseList<int>(32, 32);
			this.IsCreated = true;
		}

		public void ClearAffectedTargets()
		{
			// IsCreated is false until ApplyDefault runs. Checking it avoids touching lists that
			// are still null.
			if (this.IsCreated)
			{
				this.affectedTargets.ClearIndexes();
			}
		}

		public void ClearTargets()
		{
			if (this.IsCreated)
			{
				this.ClearAffectedTargets();
				this.targets.ClearIndexes();
			}
			// These flags are cleared even when IsCreated is false, because they are plain fields
			// on the struct.
			WasEnergyGenerated = false;
			WasFastPointsGenerated = false;
			WasEndTriggerSet = false;
			WasHitEvent = false;
		}
	}
}
