/*
 * Spawns item entities from named loot groups. This happens each time the owner's health drops
 * past another step, or once when a group name is put in DirtyGroup. SetupEntity sets the first
 * health threshold and resolves each spawn object's socket transform. ProcessEntity picks the
 * group to spawn, and GenerateAllLoot rolls each object's chance. It then takes a free pooled
 * entity of that name and launches it from the socket or the owner.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.Extensions;
using com.lordazo.shaqfu.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
    public class LootGenerationSystem : ActiveSystem
    {
        EventedList<GameObjectComponent> goComponents;
        EventedList<LootGenerationComponent> lootGenerationComponents;
        EventedList<HealthComponent> healthComponents;

        public LootGenerationSystem()
            : base(typeof(LootGenerationComponent))
        {
        }

        protected override void Begin()
        {
            base.Begin();
            this.goComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            this.lootGenerationComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<LootGenerationComponent>();
            this.healthComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<HealthComponent>();
        }

        public override void SetupEntity(int entityIndex)
        {
            base.SetupEntity(entityIndex);

            this.goComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            this.lootGenerationComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<LootGenerationComponent>();
            this.healthComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<HealthComponent>();

            var lootComponent = this.lootGenerationComponents[entityIndex];
            // The first threshold sits one step under full health. For example, MaxHealth 100 and
            // healthStep 25 gives 75.
            if(healthComponents != null)
            {
                lootComponent.NextHealth = healthComponents[entityIndex].MaxHealth - lootComponent.healthStep;
            }            

            // Socket names are looked up recursively under the owner once, and each resolved
            // element is written back into its group array.
            foreach(var pair in lootComponent.lootGroups)
            {
                for(int i = 0; i < pair.Value.Length; i++)
                {
                    var spawnObject = pair.Value[i];
                    spawnObject.SocketTransform = string.IsNullOrEmpty(spawnObject.Socket) ? null : goComponents[entityIndex].transform.FindInChildrenRecursively(spawnObject.Socket);
                    pair.Value[i] = spawnObject;
                }
            }

            this.lootGenerationComponents.SetElement(entityIndex, lootComponent);
        }

        public override void ProcessEntity(int i)
        {            
            LootGenerationComponent component = lootGenerationComponents[i];
            
            // Health steps take precedence: while healthStep is positive and a HealthComponent
            // exists, DirtyGroup is not handled. For example, with threshold 75, step 25 and
            // health falling to 40, the loop drops "loot" at 75 and at 50 and leaves the next
            // threshold at 25.
            if(component.healthStep > 0f && healthComponents[i].IsCreated)
            {                         
                while(healthComponents[i].health < component.NextHealth)
                {
                    GenerateAllLoot(i, "loot");
                    component.NextHealth -= component.healthStep;
                    lootGenerationComponents.SetElement(i, component);
                }
                
            }
            else if(!string.IsNullOrEmpty(component.DirtyGroup))
            {
                // The requested group is spawned once and the request is cleared.
                GenerateAllLoot(i, component.DirtyGroup);
                component.DirtyGroup = null;
                lootGenerationComponents.SetElement(i, component);
            }
        }

        private void GenerateAllLoot(int entityIndex, string groupKey)
        {
            // An unknown group key spawns nothing.
            if(!lootGenerationComponents[entityIndex].lootGroups.ContainsKey(groupKey))
            {
                return;
            }

            var spawnObjects = lootGenerationComponents[entityIndex].lootGroups[groupKey];

            foreach(var spawnObject in spawnObjects)
            {

                // An object spawns when its Chance is at least the roll in [0, 1]. Chance 1 always
                // spawns, and 0.3 spawns about three times in ten.
                var rand = UnityEngine.Random.Range(0f, 1f);

                if(spawnObject.Chance < rand)
                {
                    continue;
                }

                // The object is skipped when the pool has no free entity under its name.
                int spawnIndex = entityWorld.EntityPool.GetFreeEntity(spawnObject.Name);

                if(spawnIndex < 0)
                {
                    continue;
                }

                this.entityWorld.ActivateEntity(spawnIndex, false);

                var itemComponent = goComponents[spawnIndex];

                Vector3 spawnPosition = goComponents[entityIndex].transform.position;
                if (null != spawnObject.SocketTransform)
                {
                    spawnPosition = spawnObject.SocketTransform.position;
                }

                // The start point is the socket if it resolved, else the owner's position, raised
                // by dy.
                itemComponent.transform.position = spawnPosition + new Vector3(0, lootGenerationComponents[entityIndex].dy, 0);
                itemComponent.rigidBody.velocity = new Vector3(0, 0, 0);
                // The launch direction is a random angle in the horizontal XZ plane, scaled by
                // horizontalSpeed, plus verticalSpeed upward. For example, angle π/2 with
                // horizontalSpeed 3 and verticalSpeed 5 gives velocity (0, 5, 3).
                float angle = UnityEngine.Random.Range(0, Mathf.PI*2);
                float z = Mathf.Sin(angle) * lootGenerationComponents[entityIndex].horizontalSpeed;
                float x = Mathf.Cos(angle) * lootGenerationComponents[entityIndex].horizontalSpeed;

                Vector3 velocity = new Vector3(x, lootGenerationComponents[entityIndex].verticalSpeed, z);

                itemComponent.rigidBody.velocity = velocity;
                goComponents.SetElement(spawnIndex, itemComponent);
            }

         }
    }
}
