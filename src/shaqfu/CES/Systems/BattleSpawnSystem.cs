using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Spawns what an active entity's spawn events name: each "spawnObjects" entry of a queued
	/// event takes an entity of its name from the pool and places it at the spawner, moved by dx,
	/// dy and dz; with setParent it becomes the spawner's dependant. The entries that name no event
	/// come with the spawner when it is activated.
	/// </summary>
	public class BattleSpawnSystem : EntitySystem
	{
		EventedList<BattleSpawnComponent> spawnComponents;
		EventedList<GameObjectComponent> goComponents;
		EventedList<DependComponent> dependComponents;

		public BattleSpawnSystem() : base(typeof(BattleSpawnComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			spawnComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleSpawnComponent>();
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			dependComponents = entityWorld.ComponentsManager.GetComponentsMapByType<DependComponent>();
		}

		public override void ActivateEntity(int entityIndex)
		{
			spawnComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleSpawnComponent>();
			var spawn = spawnComponents[entityIndex];
			spawn.AddEvent(string.Empty);
			spawnComponents.SetElement(entityIndex, spawn);
		}

		public override void ProcessEntity(int entityIndex)
		{
			var spawn = spawnComponents[entityIndex];
			if (spawn.Events == null || spawn.Events.Total <= 0 || !entityWorld.IsEntityActiveStrict(entityIndex))
			{
				return;
			}
			for (int i = 0; i < spawn.Events.Total; i++)
			{
				SpawnObject[] spawnObjects;
				if (!spawn.SpawnObjects.TryGetValue(spawn.Events.InnerList[i], out spawnObjects))
				{
					continue;
				}
				foreach (var spawnObject in spawnObjects)
				{
					Spawn(entityIndex, spawnObject);
				}
			}
			spawn.ClearEvents();
			spawnComponents.SetElement(entityIndex, spawn);
		}

		private void Spawn(int parentIndex, SpawnObject spawnObject)
		{
			int index = entityWorld.EntityPool.GetFreeEntity(spawnObject.EntityName);
			if (index < 0)
			{
				return;
			}
			entityWorld.ActivateEntity(index);
			goComponents[index].transform.position = goComponents[parentIndex].transform.position + new Vector3(spawnObject.Dx, spawnObject.Dy, spawnObject.Dz);
			if (spawnObject.setParent && dependComponents != null)
			{
				var child = dependComponents[index];
				child.ParentIndex = parentIndex;
				dependComponents.SetElement(index, child);
				var parent = dependComponents[parentIndex];
				parent.ChildIndexes.Add(index);
				dependComponents.SetElement(parentIndex, parent);
			}
		}
	}
}
