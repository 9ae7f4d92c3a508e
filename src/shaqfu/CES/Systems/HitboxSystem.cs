using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.Extensions;
using com.lordazo.shaqfu.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Binds an active fighter's hitboxes once the level runs: each entity that its battle's
	/// "hitboxes" group names (by itemName) sits at the fighter's socket (socketName, else the
	/// fighter itself), belongs to the fighter and records through its proxy what its trigger
	/// touches; the battle finds it under its name in hitboxIndexes.
	/// </summary>
	public class HitboxSystem : EntitySystem
	{
		EventedList<BattleComponent> battleComponents;
		EventedList<AttackCollisionComponent> attackCollisionComponents;
		EventedList<GameObjectComponent> goComponents;

		public HitboxSystem() : base(typeof(BattleComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			battleComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleComponent>();
			attackCollisionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackCollisionComponent>();
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			BattleComponent battle = battleComponents[entityIndex];
			if (battle.hitboxIndexes != null || battle.hitboxesObject == null || !entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}
			foreach (SocketObject hitbox in battle.hitboxesObject.Values)
			{
				int index = entityWorld.GetIndex(hitbox.ItemName);
				Transform owner = goComponents[entityIndex].transform;
				Transform socket = string.IsNullOrEmpty(hitbox.SocketName) ? owner : owner.FindInChildrenRecursively(hitbox.SocketName);
				goComponents[index].transform.SetParent(socket, false);

				AttackCollisionComponent collision = attackCollisionComponents[index];
				collision.ParentEntityId = entityIndex;
				collision.Proxy = goComponents[index].gameObject.AddComponent<ProxyBehaviour>();
				attackCollisionComponents.SetElement(index, collision);
				battle.BindHitbox(hitbox.ItemName, index);
			}
			battleComponents.SetElement(entityIndex, battle);
		}
	}
}
