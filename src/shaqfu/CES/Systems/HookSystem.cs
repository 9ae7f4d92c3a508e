/*
 * Drives a hook attack's extend-and-retract motion as one float, CurrentFloatValue, which it
 * writes each frame into the animator of the actor that owns the attack (AttackComponent.ActorId).
 * The value moves by Velocity per second between minFloatValue and maxFloatValue. Reaching the
 * maximum, or colliding while extending, turns Velocity to -speed, optionally pausing for
 * reverseDelay and clearing the attack drag. Dropping under the minimum clamps the value and
 * applies the hook's selfModsGroup to the owner. While WaitDelay is positive the whole update,
 * including the animator write, is skipped.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using UnityEngine;
using UnityEngine.Assertions;

namespace com.lordazo.shaqfu.CES.Systems
{
    public class HookSystem : EntitySystem
    {
        EventedList<GameObjectComponent> goComponents;
        EventedList<HookComponent> hookComponents;
        EventedList<AttackComponent> attackComponents;
        EventedList<AttackCollisionComponent> attackCollisionComponents;
        EventedList<AttackDragComponent> attackDragComponents;
        EventedList<ModComponent> modComponents;
        EventedList<HackModComponent> hackModComponents;

        public HookSystem() : base(typeof(HookComponent)) { }

        protected override void Begin()
        {
            base.Begin();
            this.goComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            this.hookComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<HookComponent>();
            this.attackComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<AttackComponent>();
            this.attackCollisionComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<AttackCollisionComponent>();
            this.attackDragComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<AttackDragComponent>();
            this.modComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
            this.hackModComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<HackModComponent>();
        }

        public override void ProcessEntities(int entitiesCount)
        {
            if (this.CachedEntities == null)
            {
                return;
            }

            for (int i = 0; i < this.CachedEntities.Count; i++)
            {
                int entityIndex = this.CachedEntities[i];
                if (!this.entityWorld.IsEntityActiveStrict(entityIndex))
                {
                    continue;
                }

                this.ProcessEntity(entityIndex);
            }
        }

        public override void ProcessEntity(int entityIndex)
        {
            // The owner's animator and mods are driven; the hook entity itself only stores the
            // motion state.
            int senderIndex = this.attackComponents[entityIndex].ActorId;
            var component = this.hookComponents[entityIndex];

            // The delay is counted down and then tested again, so a delay that expires this frame
            // lets the rest of the update run at once.
            if (component.WaitDelay > 0.0f)
            {
                component.WaitDelay -= Time.deltaTime;
                this.hookComponents.SetElement(entityIndex, component);
            }

            if (component.WaitDelay > 0.0f)
            {
                return;
            }


            // Example: with speed 4 and maxFloatValue 1, a hook extending at Velocity 4 from 0
            // reaches the maximum after 0.25 s. It is then clamped and set to move back at -4.
            component.CurrentFloatValue += component.Velocity * Time.deltaTime;

            if (component.CurrentFloatValue >= component.maxFloatValue)
            {
                component.Velocity = -component.speed;
                component.CurrentFloatValue = component.maxFloatValue;

                // reverseDelayOnlyCollision limits the pause to collision reversals, so reaching
                // the maximum then reverses with no wait.
                if (!component.reverseDelayOnlyCollision && component.reverseDelay > 0)
                {
                    component.WaitDelay = component.reverseDelay;
                }

                if (component.stopDragOnReverse)
                {
                    var dragComponent = this.attackDragComponents[entityIndex];
                    dragComponent.DirtyClear = true;
                    this.attackDragComponents.SetElement(entityIndex, dragComponent);
                }
            }
            else
            {
                // A collision reverses the hook only while it extends and ignoreCollision is off.
                // The value is not clamped here, so it turns back from where the hit happened.
                if (!component.ignoreCollision && this.attackCollisionComponents[entityIndex].IsDirty && component.Velocity > 0.0f)
                {
                    component.Velocity = -component.speed;
                    if (component.reverseDelay > 0)
                    {
                        component.WaitDelay = component.reverseDelay;
                    }

                    if (component.stopDragOnReverse)
                    {
                        var dragComponent = this.attackDragComponents[entityIndex];
                        dragComponent.DirtyClear = true;
                        this.attackDragComponents.SetElement(entityIndex, dragComponent);
                    }
                }
                else if (component.CurrentFloatValue < component.minFloatValue)
                {
                    // Clamps at the minimum and applies selfModsGroup to the owner, passing the
                    // hook entity as the last argument.
                    component.CurrentFloatValue = component.minFloatValue;
                    ModHelper.ApplyModGroup(this.entityWorld, senderIndex, component.selfModsGroup, entityIndex);
                }
                else if (this.attackCollisionComponents[entityIndex].IsDirty)
                {
                    // Reached on a collision while retracting, or with ignoreCollision set. The
                    // direction is kept and the hook only pauses for reverseDelay.
                    if (component.reverseDelay > 0)
                    {
                        component.WaitDelay = component.reverseDelay;
                    }
                }
            }

            this.hookComponents.SetElement(entityIndex, component);

            // The float is written to the owner's animator, not the hook's, under the parameter
            // name mecanimFloatName.
            var animator = this.goComponents[senderIndex].animator;

            animator.SetFloat(component.mecanimFloatName, component.CurrentFloatValue);

            if (this.hackModComponents != null)
            {
                // When the hook entity's HackModComponent exists, the owner's animator gets a
                // Reset trigger on each frame the value is 0.01 or less.
                if (this.hackModComponents[entityIndex].IsCreated && component.CurrentFloatValue <= 0.01)
                {
                    animator.SetTrigger("Reset");
                }
            }
        }

        /// <summary>
        /// Clears the hook state when the entity is deactivated.
        /// </summary>
        public override void DeactivateEntity(int entityIndex)
        {
            var hookComponent = this.hookComponents[entityIndex];
            hookComponent.Reset();
            this.hookComponents.SetElement(entityIndex, hookComponent);
        }
    }
}
