/*
 * Gathers, each frame, the world positions where context-action labels should appear and passes
 * them to the session HUD in End. ProcessActiveOnly prunes inactive entities from ActiveEntities.
 * It then records hold-context entities and entities carrying a "Context" mod into contextActions,
 * keyed by entity index, each with a position and an active flag. ProcessPlayer then marks the
 * player's current target as active. While "ShaqDiesel" or "Shaqtus" is active on the player, only
 * the pruning runs. Begin caches the maps and resets contextActions and contextActionPosition.
 */
using System.Collections.Generic;
using UnityEngine;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Events;
using com.lordazo.DRAROLOR.Utils.Extensions;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.CES.Utils;
using com.lordazo.shaqfu.Utils.Extensions;
using com.lordazo.shaqfu.Core;
using System;
using com.lordazo.shaqfu.Utils;

namespace com.lordazo.shaqfu.CES.Systems
{
    public class ContextActionUISystem : ActiveSystem
    {
        EventedList<GameObjectComponent> goComponents;
        EventedList<ContextActionComponent> contextActionComponents;
        EventedList<ModComponent> modComponents;
        EventedList<HoldComponent> holdComponents;
        EventedList<HoldContextComponent> holdContextComponents;
        EventedList<RaycastComponent> raycastComponents;
        EventedList<ShaqCharacterControllerComponent> controllerComponents;
        EventedList<ContextSocketComponent> contextSocketComponents;

        /// <summary>
        /// Mods of these types are ignored when deciding whether the player's attack is blocked.
        /// </summary>
        private string[] _ignoreMods = new string[]{"Attack"};

        /// <summary>
        /// Set only while the player is holding with a KickCount above zero; otherwise it keeps its
        /// value from Begin.
        /// </summary>
        private Vector3? contextActionPosition;
        /// <summary>
        /// Keyed by entity index; each value holds the label's world position and whether the label
        /// is shown as active.
        /// </summary>
        private Dictionary<int, KeyValuePair<Vector3, bool>> contextActions = new Dictionary<int, KeyValuePair<Vector3, bool>>();

        public ContextActionUISystem() : base(typeof(ModComponent)) { }
        public ContextActionUISystem(params Type[] types) : base(types) { }

        /// <summary>
        /// Default height of a label above an entity whose controller has no positive
        /// contextLabelOffset.
        /// </summary>
        private static float LABEL_OFFSET = 2.65f;

        protected override void Begin()
        {
            base.Begin();
            goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            contextActionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ContextActionComponent>();
            modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
            holdComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HoldComponent>();
            holdContextComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HoldContextComponent>();
            raycastComponents = entityWorld.ComponentsManager.GetComponentsMapByType<RaycastComponent>();
            controllerComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqCharacterControllerComponent>();
            contextSocketComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ContextSocketComponent>();

            contextActions.Clear();
            contextActionPosition = null;
        }

		/// <summary>
		/// The socket transform is looked up once here by name, and GetContextPosition uses it
		/// later.
		/// </summary>
		public override void SetupEntity(int entityIndex){
			base.SetupEntity(entityIndex);

			contextSocketComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ContextSocketComponent>();
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            if(contextSocketComponents != null){
			if(!string.IsNullOrEmpty(contextSocketComponents[entityIndex].socketName)){
				var socketComponent = contextSocketComponents[entityIndex];
                socketComponent.SocketTransform =
			        goComponents[entityIndex].transform.FindInChildrenRecursively(socketComponent.socketName);
				contextSocketComponents.SetElement(entityIndex, socketComponent);
			}
			}
		}

        public override void ProcessActiveOnly()
        {
            int playerIndex = entityWorld.PlayerIndex;
			bool isShaqDieselActive = modComponents[playerIndex].IsActive("ShaqDiesel");
			bool isShaqtusActive = modComponents[playerIndex].IsActive("Shaqtus");
            
			if(isShaqDieselActive || isShaqtusActive){
				// Iterating backward keeps RemoveIndexAt from skipping the element that shifts
				// into the removed slot.
				for(int i = ActiveEntities.Total - 1; i >= 0; i--){
					if(!entityWorld.IsEntityActive(ActiveEntities.InnerList[i], true)){
						ActiveEntities.RemoveIndexAt(i);
					}
				}
				return;
			}

            for (int i = ActiveEntities.Total - 1; i >= 0; i--){
				if(!entityWorld.IsEntityActive(ActiveEntities.InnerList[i], true)){
					ActiveEntities.RemoveIndexAt(i);
					continue;
				}
                int index = ActiveEntities.InnerList[i];

				if(holdContextComponents != null){
                    if(holdContextComponents[index].Counter > 0){
                        // Because && binds tighter than ||, this reads as (no hold target and
                        // Timer below 0) or (this entity is the hold target). The label is active
                        // when the entity is the target or appears in the player's raycast hits.
                        if(holdContextComponents[playerIndex].TargetIndex < 0 && holdContextComponents[playerIndex].Timer < 0.0f || holdContextComponents[playerIndex].TargetIndex == index){
                            if (!contextActions.ContainsKey(index)) {
                                contextActions.Add(index, GetKVP(index, holdContextComponents[playerIndex].TargetIndex == index || raycastComponents[playerIndex].Entities.FindIndex(index) >= 0));
                            }
                            continue;
                        }
					}
				}

                // Remaining entities get a label only if they have current modifiers that include
                // a "Context" mod.
                if(modComponents[index].CurrentModifiers == null){
                    continue;
                }
                if(modComponents[index].CurrentModifiers.Total <= 0){
					continue;
				}
                if(modComponents[index].GetModByType("Context") == null){
                    continue;
                }
                ProcessContextEntity(index);
            }

            // The player's own entry is skipped when the player is inactive or attacks are
            // blocked, ignoring "Attack" mods.
            if(!entityWorld.IsEntityActive(playerIndex)){
                return;
            }

            if (ModHelper.IsAttackBlocked(modComponents[playerIndex], _ignoreMods)){
                return;
            }
            ProcessPlayer(playerIndex);
        }

        public void ProcessContextEntity(int entityIndex)
        {
            KeyValuePair<Vector3, bool> kvp = GetKVP(entityIndex, false);
            if(!contextActions.ContainsKey(entityIndex)){
                contextActions.Add(entityIndex, kvp);
			}
        }

        public void ProcessPlayer(int entityIndex)
        {
			// While holding with kicks, only contextActionPosition is updated, at the player's
			// label position, and no target entry is made.
			if(holdComponents[entityIndex].IsActive()){
			if(holdComponents[entityIndex].KickCount > 0){
                contextActionPosition = GetContextPosition(entityIndex);
                return;
			}
			}
			
			if(!contextActionComponents[entityIndex].HasEntities){
				return;
			}
			
            int index = contextActionComponents[entityIndex].TargetEntityIndex;

            // An existing entry for the target is made active at the target's position. A new
            // entry is keyed by the target but placed at the player's label position.
            if (contextActions.ContainsKey(index)){
                contextActions[index] = GetKVP(index, true);
            } else {
                KeyValuePair<Vector3, bool> kvp = GetKVP(entityIndex, true);
                contextActions.Add(index, kvp);
                contextActions[index] = kvp;
            }
        }

        /// <summary>
        /// Without a socket name, the label goes above the transform by contextLabelOffset, or 2.65
        /// when that is not positive; a player at y 0 with offset 0 gets y 2.65. With a socket, it
        /// uses the socket's position when found, else the entity's, plus Offset.
        /// </summary>
        private Vector3 GetContextPosition(int entityIndex){
            Vector3 pos = goComponents[entityIndex].transform.position;

            if(string.IsNullOrEmpty(contextSocketComponents[entityIndex].socketName)){
			    float labelOffset = controllerComponents[entityIndex].contextLabelOffset;
                if(labelOffset <= 0.0f){
                    labelOffset = LABEL_OFFSET;
                }
                pos += Vector3.up * labelOffset;
            } else {
                if(null != contextSocketComponents[entityIndex].SocketTransform){
                    pos = contextSocketComponents[entityIndex].SocketTransform.position;
                }
                pos += contextSocketComponents[entityIndex].Offset;
            }
            return pos;
        }

        private KeyValuePair<Vector3, bool> GetKVP(int entityIndex, bool isActive){
            return new KeyValuePair<Vector3, bool>(GetContextPosition(entityIndex), isActive);

        }

        /// <summary>
        /// Hands the collected labels, the hold position and the player's label position, using the
        /// default offset, to the session HUD after all entities are processed.
        /// </summary>
        protected override void End()
        {
            base.End();
            SessionHUDManager sessionHudManager = ShaqFuGame.Instance.SessionHud;
            sessionHudManager.UpdateContextAction(contextActions, contextActionPosition);
            sessionHudManager.UpdatePlayerPosition(goComponents[entityWorld.PlayerIndex].transform.position + 
                Vector3.up * LABEL_OFFSET);
        }

    }
}
