/*
 * Handles checkpoint entities. Each checkpoint that is not yet activated is checked until its own
 * GameObject's trigger proxy reports a contact. On contact it applies mod groups to the current
 * player and to the checkpoint, marks the checkpoint activated, tries the save animation and
 * unlocks a chapter. A checkpoint that names a completed-zone requirement stays inert until that
 * zone is completed, and plays its show animation once. SetupEntity attaches the ProxyBehaviour
 * that collects trigger contacts, and Begin caches the component maps that processing reads.
 */
using UnityEngine;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Events;
using System;
using com.lordazo.shaqfu.Managers;

namespace com.lordazo.shaqfu.CES.Systems
{
    public class CheckPointSystem : EntitySystem
    {
        EventedList<GameObjectComponent> goComponents;
        EventedList<ModComponent> modComponents;
        EventedList<ModInventoryComponent> modInventoryComponents;
        EventedList<CheckPointComponent> checkPointComponents;

        public CheckPointSystem() : base(typeof(CheckPointComponent)) { }
        public CheckPointSystem(params Type[] types) : base(types) { }

		/// <summary>
		/// Adds and clears a ProxyBehaviour only when the GameObject has none; if one already
		/// exists, proxyBehaivour is not reassigned here. The component is then stored back with
		/// SetElement so the map holds the updated value.
		/// </summary>
		public override void SetupEntity(int entityIndex){
			base.SetupEntity(entityIndex);

			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			GameObjectComponent goComponent = goComponents[entityIndex];
			
			if (null == goComponent.gameObject.GetComponent<com.lordazo.DRAROLOR.CES.Systems.ProxyBehaviour>()) {
				goComponent.proxyBehaivour = goComponent.gameObject.
					AddComponent<com.lordazo.DRAROLOR.CES.Systems.ProxyBehaviour>();
				goComponent.proxyBehaivour.Clear();
			}
			goComponents.SetElement(entityIndex, goComponent);
		}
        protected override void Begin()
        {
            base.Begin();
            goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
            modInventoryComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModInventoryComponent>();
            checkPointComponents = entityWorld.ComponentsManager.GetComponentsMapByType<CheckPointComponent>();
        }
		public override void ProcessEntities(int entitiesCount){
			if(CachedEntities != null){
				for(int i = 0; i < CachedEntities.Count; i++){
					int entityIndex = CachedEntities[i];
					// Activated checkpoints are skipped, so activation, the mod application and
					// the chapter unlock happen at most once per checkpoint.
					if(checkPointComponents[entityIndex].Activated){
						continue;
					}
					ProcessEntity(entityIndex);
				}
			}
		}
		public override void ProcessEntity(int entityIndex){
            // A non-empty CompletedZone gates the checkpoint: it is ignored entirely until
            // ZoneManager reports that zone as completed.
            if(!string.IsNullOrEmpty(checkPointComponents[entityIndex].CompletedZone)){
                if(!ZoneManager.Instance.WasZoneCompleted(checkPointComponents[entityIndex].CompletedZone)){
                    return;
                }
                else {
                    // WasShowed is written back with the flag set, so "ShowTrigger" fires only on
                    // the first frame the zone counts as completed.
                    if(!checkPointComponents[entityIndex].WasShowed){
                        goComponents[entityIndex].animator.SetTrigger("ShowTrigger");
                        CheckPointComponent cpComponent = checkPointComponents[entityIndex];
                        cpComponent.WasShowed = true;
                        checkPointComponents.SetElement(entityIndex, cpComponent);
                    }
                }
            }

			// Activation needs at least one collider recorded in either the enter or the stay list
			// of this checkpoint's proxy.
			if(goComponents[entityIndex].proxyBehaivour.triggersEnter.Total + 
				goComponents[entityIndex].proxyBehaivour.triggersStay.Total <= 0) {
				return;
			}

			int playerIndex = ModHelper.GetCurrentPlayerIndex(entityWorld);
			// The "targetMods" group goes to the current player and "selfMods" to the checkpoint
			// itself; both calls pass the checkpoint index as the last argument.
			ModHelper.ApplyModGroup(entityWorld, playerIndex, "targetMods", entityIndex);
			ModHelper.ApplyModGroup(entityWorld, entityIndex, "selfMods", entityIndex);

			// Activated is stored before the chapter unlock, so the next ProcessEntities pass
			// skips this entity.
			CheckPointComponent component = checkPointComponents[entityIndex];
			component.Activated = true;
			checkPointComponents.SetElement(entityIndex, component);

			PS4SaveIndicator.TryPlayAnim();
			LevelManager.Instance.UnlockChapter(component.Index);
		}
    }
}
