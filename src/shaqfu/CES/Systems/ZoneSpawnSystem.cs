/*
 * Spawns pooled entities for the zone that ZoneManager last activated, one object at a time from a
 * list of named patterns. A countdown timer spaces the objects. When it runs out, an entity is
 * taken from the pool, placed on a grid cell, at the player, or at the player's depth, then
 * grounded, modded and armed. Finishing a pattern moves to the next one and sets a pause of
 * timeBetweenPatterns. It also spawns a signal object whose animator shows how far that pause has
 * run. The component is copied, changed and written back with SetElement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Utils;

namespace com.lordazo.shaqfu.CES.Systems
{
	public class ZoneSpawnSystem : EntitySystem
	{
		private EventedList<GameObjectComponent> goComponents;

		private EventedList<ZoneSpawnComponent> zoneSpawnComponents;

		private EventedList<ZoneComponent> zoneComponents;
		
		private EventedList<AutoDestroyComponent> autoDestroyComponents;

		private EventedList<AttackCollisionComponent> attackCollisionComponents;
		
		public ZoneSpawnSystem() : base(typeof(ZoneSpawnComponent)) {}
		
		public ZoneSpawnSystem(params Type[] types) : base(types) {}
		
		public override void SetupEntity(int entityIndex)
		{
			base.SetupEntity(entityIndex);
			Begin();
			var c = zoneSpawnComponents[entityIndex];
			
			// A spawn area with zMin and zMax both zero takes its depth range from the zone's
			// ZoneComponent; the x limits are never copied.
			if(c.zMin == 0 && c.zMax == 0)
			{
				c.zMin = zoneComponents[entityIndex].zMin;
				c.zMax = zoneComponents[entityIndex].zMax;
				zoneSpawnComponents.SetElement(entityIndex, c);
			}
		}
		
		protected override void Begin()
		{
			base.Begin();
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			zoneSpawnComponents= entityWorld.ComponentsManager.GetComponentsMapByType<ZoneSpawnComponent>();
			zoneComponents= entityWorld.ComponentsManager.GetComponentsMapByType<ZoneComponent>();
			autoDestroyComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AutoDestroyComponent>();
			attackCollisionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackCollisionComponent>();
		}
		
		public override void ProcessEntity(int entityIndex)
		{
			// Runs only for the zone ZoneManager last activated, while a zone is active and a
			// pattern is left to play. The zone entity's active state must equal deactivateByExit:
			// a zone without that flag spawns while its entity is inactive, one with it spawns
			// while active. A PatternIndex of -1 ends a oneCycle run here.
			if (entityIndex != ZoneManager.Instance.LastZoneId ||
			    (entityWorld.IsEntityActive(entityIndex) != zoneComponents[entityIndex].deactivateByExit) ||
			    !ZoneManager.Instance.IsZoneActive() ||
			    zoneSpawnComponents[entityIndex].PatternIndex < 0 || zoneSpawnComponents[entityIndex].patterns == null ||
			    zoneSpawnComponents[entityIndex].patterns.Length <= 0)
			{
				return;
			}
			
			var c = zoneSpawnComponents[entityIndex];
			c.Timer -= Time.deltaTime;
			
			// Before a pattern's first object, the signal's FloatData ramps from 0 to 1 over the
			// last signalTime seconds, or 0.5 when unset. With signalTime 2 and Timer 0.5 it is 1
			// - 0.25 = 0.75; a Timer of 2 or more clamps to 0.
			if(c.Timer > 0 && c.ObjectIndex == 0 && c.signalEntityIndex >= 0)
			{
				var go =  goComponents[c.signalEntityIndex];
				go.animator.SetFloat("FloatData", 1 - Mathf.Clamp01(c.Timer/ (c.signalTime > 0 ? c.signalTime : 0.5f)));
			}
			
			if(c.Timer <= 0)
			{
				var pattern = c.patterns[c.PatternIndex];
				var patternObject = c.PatternObjects[pattern];
				var entityName = c.entityName;
				if(patternObject.EntityNames != null)
				{
					// Entity names cycle by ObjectIndex: with three names the fourth object uses
					// the first again.
					entityName = patternObject.EntityNames[c.ObjectIndex % patternObject.EntityNames.Length];
				}
			    
				var spawnIndex = entityWorld.EntityPool.GetFreeEntity(entityName);
				// With no free entity of that name the object is tried again next frame.
				if(spawnIndex < 0)
				{
					return;
				}
				
				entityWorld.ActivateEntity(spawnIndex);
				var go = goComponents[spawnIndex];
				go.gameObject.SetActive(true);
				Vector3 pos;
				switch (patternObject.Type)
				{
					case "random":
				       // A random cell of the xCount by zCount grid is picked, with upper bounds
				       // exclusive, and its centre is used. With xMin 0, xMax 10, xCount 5 and
				       // cell 2, x is 0 + 2.5 * 2 = 5; y stays the spawned entity's own height.
				       var randomCell = new KeyValuePair<int, int>(UnityEngine.Random.RandomRange(0, c.xCount), UnityEngine.Random.RandomRange(0, c.zCount));
				       pos = new Vector3(c.xMin + (0.5f + randomCell.Key) * (c.xMax - c.xMin) / c.xCount, goComponents[spawnIndex].transform.position.y, c.zMin + (0.5f + randomCell.Value) * (c.zMax - c.zMin) / c.zCount);
					    break;
					case "aim":
						pos = goComponents[entityWorld.PlayerIndex].transform.position;
						break;
					case "aimDepth":
						// Random x within the area, with the player's z clamped into zMin..zMax.
						pos = new Vector3(UnityEngine.Random.Range(c.xMin, c.xMax), goComponents[spawnIndex].transform.position.y, Mathf.Max(c.zMin, Mathf.Min(c.zMax, goComponents[entityWorld.PlayerIndex].transform.position.z)));
						break;
					default:
						// Untyped patterns read one grid cell per object from Values, using the
						// same centre formula as the random case.
						var cell = patternObject.Values[c.ObjectIndex];
						pos = new Vector3(c.xMin + (0.5f + cell.Key) * (c.xMax - c.xMin) / c.xCount, goComponents[spawnIndex].transform.position.y, c.zMin + (0.5f + cell.Value) * (c.zMax - c.zMin) / c.zCount);
						break;
				}
				
				go.transform.position = PhysicsUtils.GetGroundPosition(spawnIndex, pos, 100, 50);
				
				ModHelper.ApplyModGroup(entityWorld, spawnIndex, "selfMods");
				
				if(HasComponent(spawnIndex, typeof(AttackCollisionComponent)))
				{
					var ac = attackCollisionComponents[spawnIndex];
					ac.IsEnabled = true;
					attackCollisionComponents.SetElement(spawnIndex, ac);
				}
				
				c.ObjectIndex++;
				// A typed pattern ends after Count objects and an untyped one after its Values.
				// Past the last pattern the list wraps to 0, or goes to -1 when oneCycle is set.
				if(c.ObjectIndex >= (!string.IsNullOrEmpty(patternObject.Type) ? patternObject.Count : patternObject.Values.Count))
				{
					c.ObjectIndex = 0;
					c.PatternIndex++;
					if(c.PatternIndex >= c.patterns.Length)
					{
						c.PatternIndex = c.oneCycle ? -1 : 0;
					}
				
					c.Timer = c.timeBetweenPatterns;
					
					// The stored signal index is replaced, so the FloatData ramp drives this new
					// signal during the pause.
					c = SpawnSignalObject(entityIndex, c);
					
					
				} else
				{
					c.Timer = patternObject.Period;
				}
			}
			
			zoneSpawnComponents.SetElement(entityIndex, c);
		}
		
		public override void DeactivateEntity(int entityIndex)
		{
			base.DeactivateEntity(entityIndex);
			var c = zoneSpawnComponents[entityIndex];
			// A signal object is spawned at the zone each time it is deactivated.
			c = SpawnSignalObject(entityIndex, c);
			zoneSpawnComponents.SetElement(entityIndex, c);
		}
		
		private ZoneSpawnComponent SpawnSignalObject(int entityIndex, ZoneSpawnComponent zoneSpawnComponent)
		{
			// With no signalEntityName the stored index is kept. An empty pool stores the negative
			// index, which switches the FloatData ramp off.
			if(!string.IsNullOrEmpty(zoneSpawnComponent.signalEntityName))
			{
				zoneSpawnComponent.signalEntityIndex = entityWorld.EntityPool.GetFreeEntity(zoneSpawnComponent.signalEntityName);
				if(zoneSpawnComponent.signalEntityIndex < 0)
				{
					return zoneSpawnComponent;
				}
				
				entityWorld.ActivateEntity(zoneSpawnComponent.signalEntityIndex);
				// The signal sits at the zone's position and auto-destroys after
				// timeBetweenPatterns, the pause it marks.
				goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
				goComponents[zoneSpawnComponent.signalEntityIndex].transform.position = goComponents[entityIndex].transform.position; 
				autoDestroyComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AutoDestroyComponent>();
				var ad = autoDestroyComponents[zoneSpawnComponent.signalEntityIndex];
				ad.delay = zoneSpawnComponent.timeBetweenPatterns;
				autoDestroyComponents.SetElement(zoneSpawnComponent.signalEntityIndex, ad);
			}
			
			return zoneSpawnComponent;
		}
	}
}
