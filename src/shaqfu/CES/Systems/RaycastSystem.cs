/*
 * Casts one level ray a frame from each active character and turns its hits into entity indexes
 * through the level's collider mapping, so the list holds only other entities, each once, nearest
 * first.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Managers;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Fills, each frame, an active character's RaycastComponent with the entities in its reach:
	/// those that a ray from dy above it, the way it faces, meets within distance, nearest first.
	/// </summary>
	public class RaycastSystem : EntitySystem
	{
		EventedList<RaycastComponent> raycastComponents;
		EventedList<GameObjectComponent> goComponents;
		EventedList<ShaqCharacterControllerComponent> characterControllerComponents;

		public RaycastSystem() : base(typeof(RaycastComponent), typeof(ShaqCharacterControllerComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			raycastComponents = entityWorld.ComponentsManager.GetComponentsMapByType<RaycastComponent>();
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			characterControllerComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqCharacterControllerComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			if (!entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}
			RaycastComponent raycast = raycastComponents[entityIndex];
			// Cleared first, so a ray that meets nothing leaves an empty list, not last frame's
			// entities.
			raycast.Entities.ClearIndexes();
			Vector3 origin = goComponents[entityIndex].transform.position + Vector3.up * raycast.dy;
			// Only right or left, from LookAtRight, whatever the transform's rotation.
			Vector3 direction = characterControllerComponents[entityIndex].LookAtRight ? Vector3.right : Vector3.left;
			RaycastHit[] hits = Physics.RaycastAll(origin, direction, raycast.distance, Physics.DefaultRaycastLayers);
			// RaycastAll gives its hits in no set order, so sorting by distance puts the nearest
			// first.
			Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			foreach (RaycastHit hit in hits)
			{
				int index = LevelManager.Instance.MaskMapping.GetIndexByCollider(hit.collider);
				// A negative index is a collider with no mapped entity; the character's own
				// collider is skipped, and an entity met by several colliders keeps only its
				// nearest place.
				if (index >= 0 && index != entityIndex && !raycast.Entities.Contains(index))
				{
					raycast.Entities.Add(index);
				}
			}
		}
	}
}
