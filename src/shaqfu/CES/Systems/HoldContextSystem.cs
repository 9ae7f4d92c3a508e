/*
 * Runs a timed hold-and-release grab. The holder is an entity with HoldContextComponent and
 * InputComponent. On the frame ContextAttack goes down, the holder takes the first raycast-hit
 * entity whose Counter is above zero. It keeps that target while the key stays held and the holder
 * stays grounded, until Timer runs out. Completing the hold costs the target one Counter and sends
 * a release or end attack order to the holder's BattleComponent. Breaking the hold early applies
 * the target's end-hold mod groups instead. The holder's HoldContextComponent holds the live
 * state, and the target's HoldContextComponent holds the settings and its remaining Counter.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.Extensions;
using com.lordazo.DRAROLOR.Utils.Pooling;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Utils;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
    public class HoldContextSystem : EntitySystem
    {
        EventedList<GameObjectComponent> goComponents;
        /// <summary>
        /// Used in two roles. The holder's entry keeps TargetIndex, Timer and MustReset. The
        /// target's entry supplies time, inactiveTime, the order values, the mod groups and
        /// Counter.
        /// </summary>
        EventedList<HoldContextComponent> holdContextComponents;
        EventedList<ShaqCharacterControllerComponent> characterControllerComponents;
        EventedList<RaycastComponent> raycastComponents;

        EventedList<ModInventoryComponent> modInventoryComponents;
        EventedList<ModComponent> modComponents;
        EventedList<BattleComponent> battleComponents;

        public HoldContextSystem()
            : base(typeof(HoldContextComponent), typeof(InputComponent))
        {
        }

        public HoldContextSystem(params Type[] types)
            : base(types)
        {

        }

        /// <summary>
        /// The maps are fetched once and later indexed directly with holder and target indices,
        /// without checks for a missing component.
        /// </summary>
        protected override void Begin()
        {
            base.Begin();
            goComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            holdContextComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<HoldContextComponent>();
            characterControllerComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<ShaqCharacterControllerComponent>();
            raycastComponents = entityWorld.ComponentsManager.GetComponentsMapByType<RaycastComponent>();

            modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
            modInventoryComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModInventoryComponent>();

            battleComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleComponent>();
        }

        public override void ProcessEntities(int entitiesCount)
        {
            if (CachedEntities == null)
            {
                return;
            }

            // Inactive entities are skipped, and a null CachedEntities ends the frame with no
            // work.
            for (int i = 0; i < CachedEntities.Count; i++)
            {
                int entityIndex = CachedEntities[i];
                if (!entityWorld.IsEntityActive(entityIndex, false))
                {
                    continue;
                }

                this.ProcessEntity(entityIndex);
            }
        }

        public override void ProcessEntity(int entityIndex)
        {
            var holdComponent = holdContextComponents[entityIndex];

            // Timer counts down every frame in both states. While holding, it is the time left
            // until the hold completes; otherwise it is the cooldown before a new grab.
            holdComponent.Timer -= Time.deltaTime;

            if (holdComponent.TargetIndex >= 0)
            {
                // The hold breaks on MustReset, on ContextAttack no longer held, or on leaving the
                // ground. The early return skips the timer check, so a broken hold never completes
                // and never lowers the target's Counter.
                if (holdComponent.MustReset || !InputManager.Instance.GetKeyboardButton("ContextAttack")
                    || !characterControllerComponents[entityIndex].IsGrounded)
                {
                    if (!holdComponent.MustReset)
                    {
                        // The target's endHoldMods go to the holder only on a normal break. The
                        // target's endHoldSelfMods are applied to the target in both cases.
                        ModHelper.ApplyModGroup(entityWorld, entityIndex, holdContextComponents[holdComponent.TargetIndex].endHoldMods, holdComponent.TargetIndex);
                    }
                    ModHelper.ApplyModGroup(entityWorld, holdComponent.TargetIndex, holdContextComponents[holdComponent.TargetIndex].endHoldSelfMods, holdComponent.TargetIndex);
                    holdComponent.Reset();
                    holdContextComponents.SetElement(entityIndex, holdComponent);
                    return;
                }
            }
            else
            {
                // MustReset only matters during a hold, so it is cleared whenever there is no
                // target.
                holdComponent.MustReset = false;
            }

            if (holdComponent.Timer <= 0.0f)
            {
                if (holdComponent.TargetIndex < 0)
                {
                    // A grab needs the key to go down on this exact frame with the cooldown
                    // expired. The loop breaks after the first usable hit, so only one target is
                    // taken.
                    if (InputManager.Instance.GetKeyboardButtonDown("ContextAttack"))
                    {
                        for (int i = 0; i < raycastComponents[entityIndex].Entities.Total; i++)
                        {
                            int targetIndex = raycastComponents[entityIndex].Entities.InnerList[i];

                            if (holdContextComponents[targetIndex].Counter <= 0)
                            {
                                continue;
                            }

                            ModHelper.DropArmed(entityWorld, entityIndex, false);
                            holdComponent.TargetIndex = targetIndex;
                            holdComponent.Timer = holdContextComponents[targetIndex].time;
                            holdContextComponents.SetElement(entityIndex, holdComponent);

                            // Only mods named MoveTo from the target's targetMods group are queued
                            // on the holder. Each is aimed at the ground point under the target's
                            // Right or Left child, chosen by the holder's LookAtRight.
                            if (modInventoryComponents[targetIndex].HasGroup("targetMods"))
                            {
                                var modComponent = modComponents[entityIndex];
                                foreach (var mod in modInventoryComponents[targetIndex].groupDictionary["targetMods"])
                                {
                                    if (mod.Name != "MoveTo")
                                    {
                                        continue;
                                    }

                                    Vector3 groundedPosition = PhysicsUtils.GetGroundPosition(targetIndex, goComponents[targetIndex].transform.FindChild(characterControllerComponents[entityIndex].LookAtRight ? "Right" : "Left").position);
                                    modComponent.AddModifierAuto(mod, 0.0f, null, groundedPosition);
                                }
                                modComponents.SetElement(entityIndex, modComponent);
                            }

                            // The holder's battle logic gets the target and its holdOrder for the
                            // duration of the hold.
                            var battleComponent = battleComponents[entityIndex];
                            battleComponent.InputAttackOrder = holdContextComponents[targetIndex].holdOrder;
                            battleComponent.TargetIndex = targetIndex;
                            battleComponents.SetElement(entityIndex, battleComponent);
                            break;
                        }
                    }
                }
                else
                {
                    // The hold ran its full time. With Counter 3, the target drops to 2 and the
                    // holder gets releaseOrder. At 0 the holder gets endOrder, and the Counter
                    // check above then refuses new grabs of that target.
                    var targetHoldComponent = holdContextComponents[holdComponent.TargetIndex];
                    targetHoldComponent.Counter--;
                    holdContextComponents.SetElement(holdComponent.TargetIndex, targetHoldComponent);

                    var battleComponent = battleComponents[entityIndex];
                    battleComponent.InputAttackOrder = (targetHoldComponent.Counter <= 0 ? targetHoldComponent.endOrder : targetHoldComponent.releaseOrder);
                    battleComponent.TargetIndex = holdComponent.TargetIndex;
                    battleComponents.SetElement(entityIndex, battleComponent);

                    // inactiveTime is read while TargetIndex still points at the target, and
                    // becomes the cooldown before the next grab.
                    holdComponent.Timer = holdContextComponents[holdComponent.TargetIndex].inactiveTime;
                    holdComponent.TargetIndex = -1;

                    if(targetHoldComponent.Counter <= 0)
                    {
                        ZoneManager.Instance.DeadEnemiesSet(10000);
                    }
                }
            }

            // Stores Timer and MustReset changes made on paths that do not return early.
            holdContextComponents.SetElement(entityIndex, holdComponent);
        }

        /// <summary>
        /// Clears the hold state when the entity is deactivated.
        /// </summary>
        public override void DeactivateEntity(int entityIndex)
        {
            var holdComponent = holdContextComponents[entityIndex];
            holdComponent.Reset();
            holdContextComponents.SetElement(entityIndex, holdComponent);
        }
    }
}
