/*
 * Runs lasers that stay inert for a start delay, then have their attack collision enabled and are
 * drawn from the laser entity to its first child. SetupEntity picks a line or arc renderer from
 * renderType and turns the attack collision off. ProcessEntity counts StartTimer down while
 * keeping the collision off, then enables it and updates the renderer's end points every frame.
 * DeactivateEntity turns the collision off again.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
    public class LaserSystem : EntitySystem
    {
        EventedList<GameObjectComponent> goComponents;
        EventedList<LaserComponent> laserComponents;
        EventedList<DependComponent> dependComponents;
        EventedList<AttackCollisionComponent> attackCollisionComponents;

        public LaserSystem()
            : base(typeof(LaserComponent), typeof(GameObjectComponent))
        {
        }

        public LaserSystem(params Type[] types)
            : base(types)
        {

        }

        protected override void Begin()
        {
            base.Begin();
            this.goComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            this.laserComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<LaserComponent>();
            this.dependComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<DependComponent>();
            this.attackCollisionComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<AttackCollisionComponent>();
        }

        public override void SetupEntity(int entityIndex)
        {
            base.SetupEntity(entityIndex);

            this.goComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            this.laserComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<LaserComponent>();
            this.attackCollisionComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<AttackCollisionComponent>();

            var laserComponent = this.laserComponents[entityIndex];
            // An empty renderType or "line" uses the GameObject's LineRenderer, and "arc" uses its
            // ArcReactor_Arc. Any other value leaves LaserRender as it was, and ProcessEntity
            // skips drawing while it is null.
            if (string.IsNullOrEmpty(laserComponent.renderType) || laserComponent.renderType == "line")
            {
                laserComponent.LaserRender = new LaserLineRender() { LineRenderer = this.goComponents[entityIndex].gameObject.GetComponent<LineRenderer>() };
            }
            else if (laserComponent.renderType == "arc")
            {
                laserComponent.LaserRender = new LaserArcRender() { ArcRenderer = this.goComponents[entityIndex].gameObject.GetComponent<ArcReactor_Arc>() };
            }
           
            this.laserComponents.SetElement(entityIndex, laserComponent);

            var attackCollisionComponent = this.attackCollisionComponents[entityIndex];
            // The laser starts with its collision off so it cannot hit before StartTimer runs out.
            attackCollisionComponent.IsEnabled = false;
            this.attackCollisionComponents.SetElement(entityIndex, attackCollisionComponent);
        }

        public override void ProcessEntity(int entityIndex)
        {
            // While StartTimer is positive the collision is forced off. On the frame the timer
            // reaches zero it is still off, and it switches on the next frame. For example,
            // StartTimer 0.5 at 60 fps gives about 30 frames without collision.
            if (this.laserComponents[entityIndex].StartTimer > 0.0f)
            {
                var laserComponent = this.laserComponents[entityIndex];
                laserComponent.StartTimer -= Time.deltaTime;
                this.laserComponents.SetElement(entityIndex, laserComponent);

                if (attackCollisionComponents[entityIndex].IsEnabled)
                {
                    var attackCollisionComponent = this.attackCollisionComponents[entityIndex];
                    attackCollisionComponent.IsEnabled = false;
                    this.attackCollisionComponents.SetElement(entityIndex, attackCollisionComponent);
                }
            }
            else
            {
                // Writes the component only when the flag actually changes.
                if (!attackCollisionComponents[entityIndex].IsEnabled)
                {
                    var attackCollisionComponent = this.attackCollisionComponents[entityIndex];
                    attackCollisionComponent.IsEnabled = true;
                    this.attackCollisionComponents.SetElement(entityIndex, attackCollisionComponent);
                }

                // The collision stays on even with no renderer or no child; only the drawing is
                // skipped.
                if (this.laserComponents[entityIndex].LaserRender == null)
                {
                    return;
                }

                // The beam ends at the first child listed in DependComponent; a negative index
                // means there is none.
                int childIndex = dependComponents[entityIndex].GetFirstChild();
                if (childIndex < 0)
                {
                    return;
                }

                Vector3 startPoint = goComponents[entityIndex].transform.position;
                Vector3 endPoint = goComponents[childIndex].transform.position;

                // Both ends are world positions re-read every frame, so the beam follows either
                // entity as it moves.
                laserComponents[entityIndex].LaserRender.SetPosition(startPoint, endPoint);
            }
        }

        /// <summary>
        /// Inactive entities are skipped, and a null CachedEntities ends the frame with no work.
        /// </summary>
        public override void ProcessEntities(int entitiesCount)
        {
            if (this.CachedEntities == null)
            {
                return;
            }

            for (int i = 0; i < this.CachedEntities.Count; i++)
            {
                int entityIndex = this.CachedEntities[i];
                if (!entityWorld.IsEntityActive(entityIndex, false))
                {
                    continue;
                }

                this.ProcessEntity(entityIndex);
            }
        }

        /// <summary>
        /// Disables the collision when the entity is deactivated.
        /// </summary>
        public override void DeactivateEntity(int entityIndex)
        {
            var attackCollisionComponent = this.attackCollisionComponents[entityIndex];
            attackCollisionComponent.IsEnabled = false;
            this.attackCollisionComponents.SetElement(entityIndex, attackCollisionComponent);
        }
    }
}
