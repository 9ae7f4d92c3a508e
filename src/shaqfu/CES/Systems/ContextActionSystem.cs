/*
 * Rebuilds, each frame, the context actions and finisher candidates offered to an entity that has
 * raycast and context-action components. While that entity is grounded, candidates come from its
 * raycast hits and from colliders in its trigger proxy. These candidates are sorted into
 * interactive objects, actors reached through a hit component's ActorId, and other entities. Each
 * group then adds pairs of entity index and order string to component.Entities or
 * component.FinisherEntities, and low-health targets can set ReplaceOrder. After the component is
 * written back, a finished "MoveTo" modifier deactivates the target entity, either directly or
 * through its spawn component. Begin caches the component maps, and SetupEntity attaches the
 * trigger proxy.
 */
using UnityEngine;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Events;
using com.lordazo.shaqfu.Utils.Collections;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Managers;
using com.lordazo.DRAROLOR.Memory;
using System;
using com.lordazo.shaqfu.CES.Structs;

namespace com.lordazo.shaqfu.CES.Systems
{
    public class ContextActionSystem : PlayerSystem
    {
        EventedList<RaycastComponent> raycastComponents;
        EventedList<ContextActionComponent> contextActionComponents;
        EventedList<ModComponent> modComponents;
        EventedList<BattleComponent> battleComponents;
        EventedList<ModInventoryComponent> modInventoryComponents;
        EventedList<GameObjectComponent> goComponents;
        EventedList<HealthComponent> healthComponents;
        EventedList<BattleSpawnComponent> spawnComponents;
        EventedList<ShaqCharacterControllerComponent> characterControllerComponents;
        EventedList<EntityComponent> entityControllerComponents;
        EventedList<ActorComponent> actorComponents;
        EventedList<InteractiveComponent> interactiveComponents;
        EventedList<StringsComponent> stringsComponents;
		EventedList<HitComponent> hitComponents;
        EventedList<EntityComponent> entityComponents;
        EventedList<AttackCollisionComponent> attackCollisionComponents;

        /// <summary>
        /// Scratch lists reused across calls to avoid allocation. Each is cleared before it is
        /// filled inside the grounded branch, the only place they are read.
        /// </summary>
        private ReuseList<int> entities = new ReuseList<int>(256, 256);
        private ReuseList<int> raycastEntities = new ReuseList<int>(256, 256);
		private ReuseList<int> interactiveEntities = new ReuseList<int>(256, 256);

        public ContextActionSystem() : base(typeof(RaycastComponent), typeof(ContextActionComponent)) { }
        public ContextActionSystem(params Type[] types) : base(types) { }

        protected override void Begin()
        {
            base.Begin();
            raycastComponents = entityWorld.ComponentsManager.GetComponentsMapByType<RaycastComponent>();
            contextActionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ContextActionComponent>();
            modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
            battleComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleComponent>();
            modInventoryComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModInventoryComponent>();
            goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            healthComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HealthComponent>();
            spawnComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleSpawnComponent>();
            characterControllerComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqCharacterControllerComponent>();
            entityControllerComponents = entityWorld.ComponentsManager.GetComponentsMapByType<EntityComponent>();
            actorComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ActorComponent>();
            interactiveComponents = entityWorld.ComponentsManager.GetComponentsMapByType<InteractiveComponent>();
            stringsComponents = entityWorld.ComponentsManager.GetComponentsMapByType<StringsComponent>();
            hitComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HitComponent>();
            entityComponents = entityWorld.ComponentsManager.GetComponentsMapByType<EntityComponent>();
            attackCollisionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackCollisionComponent>();
        }

        public override void ProcessEntity(int entityIndex)
        {
            // Inactive entities and an active "Shaqtus" mod on the player both return before
            // anything is cleared, so the previous frame's lists and ReplaceOrder stay as they
            // were.
            if (!entityWorld.IsEntityActive(entityIndex)){
                return;
            }
			
            int playerIndex = entityWorld.PlayerIndex;
			
            if(modComponents[playerIndex].IsActive("Shaqtus")){
                return;
            }

            ContextActionComponent component = contextActionComponents[entityIndex];

            // The lists are allocated on first use and afterwards only cleared with ClearIndexes,
            // so their storage is reused frame to frame.
            if(component.Entities != null)
                component.Entities.ClearIndexes();
            else {
                component.Entities = new ReuseList<SimpleKeyValue<int, string>>(256, 256);
            }

            if(component.FinisherEntities != null)
                component.FinisherEntities.ClearIndexes();
            else {
                component.FinisherEntities = new ReuseList<SimpleKeyValue<int, string>>(256, 256);
            }

            // Reset every call, so ReplaceOrder is non-null only if some target qualifies in this
            // frame.
            component.ReplaceOrder = null;

            // When not grounded, the lists stay empty and ReplaceOrder stays null, but the
            // component is still written back and the MoveTo handling below still runs.
            if (characterControllerComponents[entityIndex].IsGrounded){
                RaycastComponent raycastComponent = raycastComponents[entityIndex];
                entities.ClearIndexes();
                raycastEntities.ClearIndexes();
                // The raycast hits are copied in reverse, and the loop below walks raycastEntities
                // from its end. For example, hits [A,B] become [B,A]; if a trigger then adds actor
                // C, giving [B,A,C], targets are processed in the order C, A, B.
                for (int i = raycastComponent.Entities.Total - 1; i >= 0; i--){
                    raycastEntities.Add(raycastComponent.Entities[i]);
                }
				interactiveEntities.ClearIndexes();
                // This guard covers only the stay loop; the enter loop below runs regardless.
                if (goComponents[entityIndex].proxyBehaivour.triggersStay.Total > 0){
                    for (int i = 0; i < goComponents[entityIndex].proxyBehaivour.triggersStay.Total; i++){
						Collider other = goComponents[entityIndex].proxyBehaivour.triggersStay.InnerList[i];
                        // Colliders are mapped to entity indexes; a negative index means the
                        // collider belongs to no entity and is skipped.
                        int index = LevelManager.Instance.MaskMapping.GetIndexByCollider(other);
                        if (index < 0){
							continue;
						}

						// An interactive object with contextCount above zero and ContextCounter
						// still above zero goes to interactiveEntities and is not classified
						// further.
						if(interactiveComponents != null){
						    if(interactiveComponents[index].contextCount > 0){
						    if(interactiveComponents[index].ContextCounter > 0 && !interactiveEntities.Contains(index)){
							    interactiveEntities.Add(index);
								continue;
							}
						    }
						}

						// A hitbox collider is resolved to its owning actor. That actor joins
						// raycastEntities so it is handled exactly like a raycast hit.
						if(hitComponents[index].ActorId >= 0){
							if(!raycastEntities.Contains(hitComponents[index].ActorId)){
								raycastEntities.Add(hitComponents[index].ActorId);
								continue;
							}
						}
						if(!entities.Contains(index)){
				            entities.Add(index);
						}
                    }
                }
					// The same classification as the stay loop, applied to colliders that entered
					// this frame.
					for(int i = 0; i < goComponents[entityIndex].proxyBehaivour.triggersEnter.Total; i++){
					    Collider other =
					    goComponents[entityIndex].proxyBehaivour.triggersEnter.InnerList[i];
					    int index = LevelManager.Instance.MaskMapping.GetIndexByCollider(other);
                        if (index < 0){
							continue;
						}

						if(interactiveComponents != null){
						    if(interactiveComponents[index].contextCount > 0){
						    if(interactiveComponents[index].ContextCounter > 0 && !interactiveEntities.Contains(index)){
							    interactiveEntities.Add(index);
								continue;
							}
						    }
						}

						if(hitComponents[index].ActorId >= 0){
						    if(!raycastEntities.Contains(hitComponents[index].ActorId)){
								raycastEntities.Add(hitComponents[index].ActorId);
								continue;
					    	}
						}
				        if(!entities.Contains(index)){
				    	    entities.Add(index);
						}
                    }
                for (int i = raycastEntities.Total - 1; i >= 0; i--){
                    int index = raycastEntities[i];
                    if(modComponents[index].CurrentModifiers != null){
                        // Context mods on the target are offered only while the animator's "Armed"
                        // integer is 0.
                        if (goComponents[entityIndex].animator.GetInteger("Armed") == 0){
                            
                            if (modComponents[index].CurrentModifiers.Total > 0){
                                IMod mod = modComponents[index].GetModByType("Context");
                                if (mod != null){
                                    // The mod's float config, truncated to int, is the minimum
                                    // series index; a config of 2.9 gives 2, so CurrentSeriesIndex
                                    // must be at least 2.
                                    if (battleComponents[entityIndex].CurrentSeriesIndex >= 
										(int) mod.GetConfigFloatValue()){
                                        // At most one entry per target key is kept, and the first
                                        // one added wins.
                                        if (!ReuseListContainsKey(component.Entities, index)){
                                            int innerIndex = component.Entities.AddNewIndex();
                                            component.Entities.InnerList[innerIndex].Key = index;
                                            component.Entities.InnerList[innerIndex].Value = mod.GetConfigValue();
                                        }
                                    }
                                }
							}
                        }
                    }
                    // For a living target at or below replaceHealthThreshold, the actor's own
                    // finisherOrder always overwrites ReplaceOrder. Otherwise GetOrder() is used,
                    // but only if nothing is set yet and the target name is listed in targetNames
                    // or that array is null or empty.
                    if (!healthComponents[index].IsDead) {
						if(healthComponents[index].health <= component.replaceHealthThreshold){
							if(!string.IsNullOrEmpty(actorComponents[index].finisherOrder)){
								component.ReplaceOrder = actorComponents[index].finisherOrder;
							} else{
							if(string.IsNullOrEmpty(component.ReplaceOrder)){
							    if(component.targetNames == null || component.targetNames.Length <= 0 ||
				                    Array.IndexOf(component.targetNames, entityControllerComponents[index].entityName) >= 0){
							        component.ReplaceOrder = component.GetOrder();
								}
							}
							}
						}
                    }

					// This check comes after the Context-mod entry and ReplaceOrder above, so
					// "NoContext" here suppresses only the finisher and selfMods entries for this
					// target.
					if(modComponents[index].isCreated){
						if(modComponents[index].IsActive("NoContext")){
							continue;
						}
					}

                    // Looks up the hitbox registered under collectorName and counts valid targets
                    // in its proxy's stay list.
                    ProxyBehaviour proxy = attackCollisionComponents[battleComponents[entityIndex].hitboxIndexes[component.collectorName]].Proxy;
					int validTargetsCount = 0;
					for(int j = 0; j < proxy.triggersStay.Total; j++){
						Collider other = proxy.triggersStay.InnerList[j];
						int hitboxIndex = LevelManager.Instance.MaskMapping.GetIndexByCollider(other);
						// Colliders with no mapped entity, and those that are no actor's hitbox,
						// are ignored.
						if(hitboxIndex < 0 || hitComponents[hitboxIndex].ActorId < 0){
							continue;
						}
						int actorEntity = hitComponents[hitboxIndex].ActorId;
						if(actorComponents[actorEntity].IsDead){
							continue;
						}
						// Only living "BaseActor" targets without a "Fatality" resist are counted.
						if(stringsComponents[actorEntity].stringName != "BaseActor") {
							continue;
						}
						if(modComponents[actorEntity].ResistDictionary != null){
						    if(modComponents[actorEntity].ResistDictionary.ContainsKey("Fatality")){
						        continue;
						    }
						}
						validTargetsCount++;
						// Counting stops at 2, because below only the case of exactly one valid
						// target matters.
						if(validTargetsCount > 1){
							break;
						}
					}

                    // A finisher is offered only if finishers are not disabled for the zone and
                    // the entity is unarmed with no "FatalityCountdown". There must also be either
                    // the zone's last actor or exactly one valid collector target. The target
                    // itself must be a living wave enemy that does not ignore damage.
                    if (!ZoneManager.Instance.IsFinisherDisable) {
                        if (goComponents[entityIndex].animator.GetInteger("Armed") == 0){
                            if(!modComponents[entityIndex].IsActive("FatalityCountdown")){
						        if(ZoneManager.Instance.IsLastActor() || validTargetsCount == 1){
						            if(actorComponents[index].IsWaveEnemy && !ModHelper.IsIgnoreDamage(modComponents[index],
							            false, false)){
							    	        if(!healthComponents[index].IsDead){
			                                    BattleComponent battleComponent = battleComponents[entityIndex];
			                                    string finisher =
							                        battleComponent.GetFinisherOrder(entityComponents[index].entityName,
							                            healthComponents[index].health, modComponents[entityIndex]);
			                                    // A target already in Entities never gets a finisher
			                                    // entry, so a context action takes precedence over a
			                                    // finisher for the same target.
			                                    if(!string.IsNullOrEmpty(finisher) && !ReuseListContainsKey(component.Entities,
							                        index) && !ReuseListContainsKey(component.FinisherEntities, index)){
			                                            int innerIndex = component.FinisherEntities.AddNewIndex();
					                                    component.FinisherEntities.InnerList[innerIndex].Key = index;
			                                            component.FinisherEntities.InnerList[innerIndex].Value = finisher;
					                                }
							    	        }
						            }
						        }
                            }
                        }
                    }

                    // Targets without a "selfMods" group contribute nothing more. Otherwise, the
                    // first "Context" mod in that group supplies the order string.
                    if(!modInventoryComponents[index].HasGroup("selfMods")){
                       continue;
                    }
                    foreach(IMod mod in modInventoryComponents[index].groupDictionary["selfMods"]){
                        if(mod.ModType == "Context" && !ReuseListContainsKey(component.Entities, index)){
                            int innerIndex = component.Entities.AddNewIndex();
                            component.Entities.InnerList[innerIndex].Key = index;
                            component.Entities.InnerList[innerIndex].Value = mod.GetConfigValue();
						}
                    }
                }
                // Other entities from the triggers need to be created, have no "NoContext" mod,
                // have a "selfMods" group and be "BaseActor". The first "Context" mod in that
                // group is used.
                for (int i = entities.Total - 1; i >= 0; i--){
				    int index = entities[i];
					if(!modComponents[index].isCreated) {
						continue;
					}
					if(modComponents[index].IsActive("NoContext")){
						continue;
					}
                    if(!modInventoryComponents[index].HasGroup("selfMods") || stringsComponents[index].stringName != "BaseActor") {
                        continue;
                    }
                    foreach(IMod mod in modInventoryComponents[index].groupDictionary["selfMods"]){
                        if(mod.ModType == "Context" && !ReuseListContainsKey(component.Entities, index)){
                            int innerIndex = component.Entities.AddNewIndex();
                            component.Entities.InnerList[innerIndex].Key = index;
                            component.Entities.InnerList[innerIndex].Value = mod.GetConfigValue();
						}
                    }
                }
				// For interactive objects, the entry uses contextOrder while ContextCounter is
				// above 1, and finalContextOrder when it is 1. For example, a counter of 3 gives
				// contextOrder, and a counter of 1 gives finalContextOrder.
				for(int i = interactiveEntities.Total - 1; i >= 0; i--){
					int index = interactiveEntities[i];
					if(modComponents[index].IsActive("NoContext")){
						continue;
					}
						int innerIndex = component.Entities.AddNewIndex();
						component.Entities.InnerList[innerIndex].Key = index;
						component.Entities.InnerList[innerIndex].Value = 
							interactiveComponents[index].ContextCounter > 1 ? interactiveComponents[index].contextOrder :
							interactiveComponents[index].finalContextOrder;
				}
			}
			// Written back before the MoveTo handling, which reads only TargetEntityIndex from
			// this local copy.
			contextActionComponents.SetElement(entityIndex, component);
			
			// MoveTo handling needs a finished "MoveTo" modifier and a non-negative target. A
			// created spawn component gets a "deactivated" event, with AutoDeactivate set unless
			// the mod is interactive. Without one, the target is deactivated at once unless the
			// mod is interactive.
			int moveToIndex = modComponents[entityIndex].IsFinishedAndGetIndex("MoveTo");
			if(moveToIndex >= 0 && component.TargetEntityIndex >= 0){
				if(spawnComponents[component.TargetEntityIndex].IsCreated){
                    var spawnComponent = spawnComponents[component.TargetEntityIndex];
                    spawnComponent.AddEvent("deactivated");
				    spawnComponent.AutoDeactivate = 
                        !modComponents[entityIndex].FinishedModifiers.InnerList[moveToIndex].mod.GetIsInteractive();
                    spawnComponents.SetElement(component.TargetEntityIndex, spawnComponent);
				}
				else {
				    if(!modComponents[entityIndex].FinishedModifiers.InnerList[moveToIndex].mod.GetIsInteractive()){
				        entityWorld.DeactivateEntity(component.TargetEntityIndex);
				    }
                }
			}
        }

        /// <summary>
        /// Same proxy setup as in CheckPointSystem: a ProxyBehaviour is added and cleared only when
        /// missing, and the component is stored back.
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

        /// <summary>
        /// Linear scan over the first Total items comparing keys; used to keep one entry per target
        /// index.
        /// </summary>
        public static bool ReuseListContainsKey(ReuseList<SimpleKeyValue<int, string>> reuseList, int key){
            for (int i = 0; i < reuseList.Total; i++){
                if (reuseList[i].Key == key){
                    return true;
                }
            }
            return false;
        }
    }
}
