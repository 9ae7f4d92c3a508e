/*
 * Turns trigger volumes into gameplay zones. A zone activates when something enters or stays in
 * its trigger, no other zone blocks it, and its prerequisite zones are completed. Activation
 * starts the zone's cutscene and waves and records it in ZoneManager as the last zone. It also
 * claims matching enemies as wave enemies and applies tutorial input rules, mods, kill targets,
 * unlocks and an exclamation. In the same call the zone is deactivated, either at once or, with
 * deactivateByExit, after its trigger empties and the player is at or past its x. Deactivation
 * also preactivates a next zone's pre-wave.
 */
using System;
using UnityEngine;
using com.lordazo.DRAROLOR.CES;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.CES.Helpers;
using com.lordazo.shaqfu.CES.Components.Helpers;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Utils;

namespace com.lordazo.shaqfu.CES.Systems
{
	public class ZoneSystem : EntitySystem
	{
		EventedList<GameObjectComponent> goComponents;
		EventedList<ZoneComponent> zoneComponents;
		EventedList<WaveComponent> waveComponents;
		EventedList<ActorComponent> actorComponents;
		EventedList<ShaqCharacterControllerComponent> characterControllerComponents;
		EventedList<TutorialComponent> tutorialComponents;
		EventedList<EntityComponent> entityComponents;
		
		public ZoneSystem() : base(typeof(ZoneComponent)) {}
		
		public override void SetupEntity(int entityIndex)
		{
			base.SetupEntity(entityIndex);
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			zoneComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ZoneComponent>();
			
			var goComponent = goComponents[entityIndex];
			// A proxy is added only when the object has none. Trigger counts are read from
			// goComponent.proxyBehaivour, so that field must be set by then.
			if(null == goComponent.gameObject.GetComponent<ProxyBehaviour>())
			{
			    goComponent.proxyBehaivour = goComponent.gameObject.AddComponent<ProxyBehaviour>();
				goComponent.proxyBehaivour.Clear();
			}
			
			var c = zoneComponents[entityIndex];
			
			// Nonzero zone sizes override the box collider axis by axis, and an axis within 0.001
			// of zero keeps the box's size. Sizes (4, 0, 10) on a box of (1, 2, 3) give (4, 2,
			// 10). An all-zero size leaves the collider alone.
			var boxCollider = goComponent.collider as BoxCollider;
			var colliderSize = new Vector3(c.colliderWidth, c.colliderHeight, c.colliderLength);
			if(null != boxCollider && Vector3.zero != colliderSize)
			{
				for(int i = 0; i < 3; i++)
				{
					if(Math.Abs(colliderSize[i]) > 0.001f)
					{
						continue;
					}
					colliderSize[i] = boxCollider.size[i];
				}
				boxCollider.size = colliderSize;
			}
			
			// Written back so the added proxyBehaivour is stored.
			goComponents.SetElement(entityIndex, goComponent);
		}
		
		protected override void Begin()
		{
			base.Begin();
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			zoneComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ZoneComponent>();
			waveComponents = entityWorld.ComponentsManager.GetComponentsMapByType<WaveComponent>();
			actorComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ActorComponent>();
			characterControllerComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqCharacterControllerComponent>();
			tutorialComponents = entityWorld.ComponentsManager.GetComponentsMapByType<TutorialComponent>();
			entityComponents = entityWorld.ComponentsManager.GetComponentsMapByType<EntityComponent>();
		}
		
		public override void ProcessEntities(int entitiesCount)
		{
			// No zone changes state while a level loads, and inactive zones are skipped, so a
			// deactivated zone stays idle until it is activated again.
			if(LevelManager.Instance.IsLoading)
			{
				return;
			}
			
			for(var i = 0; i < cachedTotal; i++)
			{
				if(!entityWorld.IsEntityActive(cachedIndexes[i]))
				{
					continue;
				}
				ProcessEntity(cachedIndexes[i]);
			}
		}
		
		public override void ProcessEntity(int i) 
		{
			// Activation runs first, so a zone without deactivateByExit is deactivated in the same
			// call that activated it.
			ActivateZone(i);
			DeactivateZone(i);
		}
		
		private void DeactivateZone(int entityIndex)
		{
			if(!zoneComponents[entityIndex].IsActivated)
			{
				return;
			}
			
			var stayCount = goComponents[entityIndex].proxyBehaivour.triggersStay.Total;
			var playerIndex = entityWorld.PlayerIndex; 
			// With deactivateByExit the zone stays active while anything remains in its trigger or
			// the player is left of the zone's x.
			if(zoneComponents[entityIndex].deactivateByExit)
			{
				if(stayCount != 0 || goComponents[playerIndex].transform.position.x < goComponents[entityIndex].transform.position.x)
				{
					return;
				}
			}
			
			entityWorld.DeactivateEntity(entityIndex, true);
			// The loop reaches PreactivateZone only when i equals entityIndex. The bound leaves
			// out the last cached index, which has no zone after it.
			for(int i = 0; i < CachedEntities.Count - 1; i++)
			{
				if(i != entityIndex)
				{
					continue;
				}
				
				// Preactivate next zone
				PreactivateZone(i+1);
			}
		}

		private void PreactivateZone(int entityIndex)
		{
			// Starts the zone's preWave early, marked Pre and bound to that zone; an unset name or
			// unknown entity does nothing.
			var preWaveName = zoneComponents[entityIndex].preWave;
			if(string.IsNullOrEmpty(preWaveName))
			{
				return;
			}
			
			var waveIndex = entityWorld.GetIndex(preWaveName);
			if(waveIndex < 0)
			{
				return;
			}
			
			waveComponents = entityWorld.ComponentsManager.GetComponentsMapByType<WaveComponent>();
			var wc = waveComponents[waveIndex];
			wc.ZoneIndex = entityIndex;
			wc.Pre = true; // preactivated
			waveComponents.SetElement(waveIndex, wc);
			
			ZoneManager.Instance.WavesCount++;
			
			entityWorld.ActivateEntity(waveIndex);
		}
		
		private void ActivateZone(int i)
		{
			if(zoneComponents[i].IsActivated)
			{
				return;
			}
				
			// Only a zone whose trigger has an enter or stay this frame can activate.
			var enterCount = goComponents[i].proxyBehaivour.triggersEnter.Total;
			var stayCount = goComponents[i].proxyBehaivour.triggersStay.Total;
			
			if(enterCount <= 0 && stayCount <= 0)
			{
				return;
			}
			
			// While another zone is active this zone waits, unless both ignoreActive and
			// ForceShowArrow are set.
			if(ZoneManager.Instance.IsZoneActive() 
			   && (!zoneComponents[i].ignoreActive || !ZoneManager.Instance.ForceShowArrow))
			{
				return;
			}
			
			// Every listed prerequisite must be completed; a missing one keeps the zone waiting
			// until a later frame.
			var completedZones = zoneComponents[i].completedZones;
			if(completedZones != null && completedZones.Length > 0)
			{
				for(int j = 0; j < zoneComponents[i].completedZones.Length; j++)
				{
				    var completedZone = zoneComponents[i].completedZones[j];
					if(!ZoneManager.Instance.WasZoneCompleted(completedZone))
					{
						return;
					}
				}
			}
			
            AudioManager.Instance.PlaySound("EnterZone", goComponents[i].transform.position);
			
			ZoneManager.Instance.ClearActiveZone(null == zoneComponents[i].completedZones
			                                     || zoneComponents[i].completedZones.Length <= 0);
			
			// IsCutsceneActivated is not set here; DeactivateEntity clears it. The game pauses
			// during the cutscene unless notPauseGame is set.
			if(!zoneComponents[i].IsCutsceneActivated && null != zoneComponents[i].cutscene && zoneComponents[i].cutscene.Length > 0)
			{
					BattleHelper.StartCutscene(entityWorld, zoneComponents[i].cutscene, !zoneComponents[i].notPauseGame);
					SoundHelper.StartVODialogue(entityWorld);
			}
			
			var playerIndex = entityWorld.PlayerIndex;
			if(zoneComponents[i].resetPlayer)
			{
				// Update(0) applies the Reset trigger now rather than on the next animator step,
				// and the player's velocity is zeroed.
				goComponents[playerIndex].animator.SetTrigger("Reset");
				goComponents[playerIndex].animator.Update(0);
				goComponents[playerIndex].rigidBody.velocity = Vector3.zero;
			}
			
			
			if(null != zoneComponents[i].waves)
			{
				// Unknown wave names are skipped; each found wave is bound to this zone, counted
				// in WavesCount and activated.
				foreach(var waveName in zoneComponents[i].waves)
				{
					var waveIndex = entityWorld.GetIndex(waveName);
					if(waveIndex < 0)
					{
						continue;
					}
					
					waveComponents = entityWorld.ComponentsManager.GetComponentsMapByType<WaveComponent>();
					var wc = waveComponents[waveIndex];
					wc.ZoneIndex = i;
					waveComponents.SetElement(waveIndex, wc);
					
					ZoneManager.Instance.WavesCount++;
					
					entityWorld.ActivateEntity(waveIndex);
				}
			}
			
			// IsActivated stops this method from running again for the zone and lets
			// DeactivateZone act on it.
			var c = zoneComponents[i];
			c.IsActivated = true;
			zoneComponents.SetElement(i, c);
			
			// LastZoneId selects the zone ZoneSpawnSystem spawns for; checkpoint zones also become
			// the restart point.
			ZoneManager.Instance.LastZoneId = i;
			if (c.checkpoint) {
				ZoneManager.Instance.RestartZoneId = i;
			}
			ZoneManager.Instance.LastPlayerId = playerIndex;
			ZoneManager.Instance.LastPlayerX = zoneComponents[i].cameraTargetX;
			ZoneManager.Instance.IsFinisherDisable = zoneComponents[i].finisherDisable;
			
			var zoneName = entityComponents[i].entityName;
			// Active enemies of the "enemy" group that are placed in this zone (zoneName equals
			// the zone's entity name), are not yet wave enemies and have animator Armed 0 become
			// wave enemies and move to the enemies layer.
			var enemies = LevelManager.Instance.Groups["enemy"];
			for(var j = 0; j < enemies.Count; j++)
			{
				var enemyIndex = enemies[j];
				if(!entityWorld.IsEntityActive(enemyIndex))
				{
					continue;
				}
				var actor = actorComponents[enemyIndex];
				if(actor.IsWaveEnemy || actor.zoneName != zoneName)
				{
					continue;
				}
				if(goComponents[enemyIndex].animator.GetInteger("Armed") != 0)
				{
					continue;
				}
				
				actor.IsWaveEnemy = true;
				actorComponents.SetElement(enemyIndex, actor);
				ZoneManager.Instance.AddWaveEnemy(enemyIndex);
				goComponents[enemyIndex].gameObject.layer = SFConstants.LAYER_ENEMIES;
			}
			
			if(!string.IsNullOrEmpty(c.movie))
			{
				ShaqFuGame.Instance.SessionHud.ShowMovieHUD(c.movie);
			}
			
			// Tutorial data is read at the zone's index. Inputs are ';'-separated names, and
			// unlocks are applied before locks. The final SetElement stores cc even when only
			// expectedInput changed.
			var cc = characterControllerComponents[playerIndex];
            if(null != tutorialComponents)
            {
                if(!string.IsNullOrEmpty(tutorialComponents[i].unlockInput))
				{
					foreach(var inputName in tutorialComponents[i].unlockInput.Split(";".ToCharArray()))
					{
						cc.UnlockInput(inputName);
					}
					characterControllerComponents.SetElement(playerIndex, cc);
				}
            }
			
			if(null != tutorialComponents)
            {
				if(!string.IsNullOrEmpty(tutorialComponents[i].lockInput))
				{
					foreach(var inputName in tutorialComponents[i].lockInput.Split(";".ToCharArray()))
					{
						cc.LockInput(inputName);
					}
					characterControllerComponents.SetElement(playerIndex, cc);
				}
			}
			
			if(null != tutorialComponents)
            {
				if(!string.IsNullOrEmpty(tutorialComponents[i].expectedInput))
				{
				    cc.ExpectedInput = tutorialComponents[i].expectedInput;
				}
			}
			
		    characterControllerComponents.SetElement(playerIndex, cc);
			
			ModHelper.ApplyModGroup(entityWorld, playerIndex, "playerMods", i);
			
			// A positive killCount sets the zone's kill target and shows the HUD counter starting
			// from 0.
			if(c.killCount > 0)
			{
				ZoneManager.Instance.KillCount = c.killCount;
				ShaqFuGame.Instance.SessionHud.UpdateKillEvent(0, ZoneManager.Instance.KillCount, false, true);
			}
			
			if(!string.IsNullOrEmpty(c.unlockNames))
			{
				foreach(var characterName in c.unlockNames.Split(";".ToCharArray()))
				{
                    ShaqFuGame.Instance.Profile.UnlockCharacter(characterName);
				}
			}
			
			// The exclamation entity is found by the name "exclamationIndex"; a zone without an
			// exclamation passes null to Setup.
			var exclamationComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ExclamationComponent>();
			var exclamationIndex = entityWorld.GetIndex("exclamationIndex");
			var exclamation = exclamationComponents[exclamationIndex];
			exclamation.Setup(!string.IsNullOrEmpty(c.exclamation) ? ShaqFuGame.Instance.ExclamationDatas[c.exclamation] : null);
			exclamationComponents.SetElement(exclamationIndex, exclamation);
		}
		
		public override void DeactivateEntity(int entityIndex)
		{
			base.DeactivateEntity(entityIndex);
				
			// Clearing both flags lets the zone activate and play its cutscene again once it is
			// active again.
			var c = zoneComponents[entityIndex];
			c.IsActivated = false;
			c.IsCutsceneActivated = false;
			zoneComponents.SetElement(entityIndex, c);
		}
	}
}
