/*
 * Turns a trigger volume into a dialogue and ambient-sound zone. SetupEntity makes sure the
 * GameObject has a ProxyBehaviour and sizes its BoxCollider from the component's width, height and
 * length. ProcessEntity reads the proxy's staying triggers to know whether something is inside. It
 * acts only on the frame that inside/outside state changes: entering may start the dialogue and
 * adds the ambient themes, and leaving removes them.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Geometry.V2;
using com.lordazo.DRAROLOR.Geometry.V3;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.Extensions;
using com.lordazo.DRAROLOR.Utils.Pooling;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Helpers;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Managers;
using JsonFx.Json;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
    public class InteractiveZoneSystem : EntitySystem
    {
        EventedList<GameObjectComponent> goComponents;

        EventedList<ModInventoryComponent> modInventoryComponents;
        EventedList<ModComponent> modComponents;

        EventedList<HitComponent> hitComponents;

        EventedList<InteractiveZoneComponent> interactiveComponents;

        public InteractiveZoneSystem()
            : base(typeof(InteractiveZoneComponent))
        {
        }

        public InteractiveZoneSystem(params Type[] types)
            : base(types)
        {

        }

        protected override void Begin()
        {
            base.Begin();

            this.goComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();

            modInventoryComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModInventoryComponent>();
            modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();

            hitComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HitComponent>();

            this.interactiveComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<InteractiveZoneComponent>();
        }

        public override void SetupEntity(int entityIndex)
        {
            base.SetupEntity(entityIndex);

            // The maps are fetched again here instead of relying on the fields set in Begin.
            this.goComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            this.interactiveComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<InteractiveZoneComponent>();

            var goComponent = this.goComponents[entityIndex];

            // A ProxyBehaviour is added and cleared only when the GameObject has none; otherwise
            // proxyBehaivour is left as the component already had it.
            if (null == goComponent.gameObject.GetComponent<ProxyBehaviour>())
            {
                goComponent.proxyBehaivour = goComponent.gameObject.AddComponent<ProxyBehaviour>();
                goComponent.proxyBehaivour.Clear();
            }

            var interactiveComponent = this.interactiveComponents[entityIndex];

            var boxCollider = goComponent.collider as BoxCollider;

            var colliderSize = new Vector3(interactiveComponent.colliderWidth, interactiveComponent.colliderHeight, interactiveComponent.colliderLength);

            // Each axis whose configured size exceeds 0.001 in magnitude overrides the collider;
            // smaller ones keep the collider's own size. For example, width 2, height 0 and length
            // 3 on a collider of (1, 4, 1) gives (2, 4, 3). All three at zero leaves the collider
            // untouched.
            if (null != boxCollider && Vector3.zero != colliderSize)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(colliderSize[i]) > 0.001f)
                    {
                        continue;
                    }
                    colliderSize[i] = boxCollider.size[i];
                }
                boxCollider.size = colliderSize;
            }

            this.goComponents.SetElement(entityIndex, goComponent);
            this.goComponents.SetElement(entityIndex, goComponent);
        }

        public override void ProcessEntity(int i)
        {
            if (!entityWorld.IsEntityActive(i, false))
            {
                return;
            }

            // Inside means at least one trigger is staying in the proxy. Comparing with the stored
            // InZone lets the rest run only on the frame of entering or leaving.
            bool inZone = goComponents[i].proxyBehaivour.triggersStay.Total > 0;

            var interactiveComponent = this.interactiveComponents[i];

            if (inZone == interactiveComponent.InZone)
            {
                return;
            }

            interactiveComponent.InZone = inZone;

            int playerIndex = entityWorld.PlayerIndex;

            if (inZone)
            {
                // The dialogue plays once. A zone without ambient themes is deactivated; one with
                // themes keeps running but drops its dialogue, so re-entering only restores the
                // sound. releaseTargetMods is applied to the player, with this zone as argument,
                // before the dialogue starts.
                if (!string.IsNullOrEmpty(interactiveComponent.dialogue))
                {
                    ModHelper.ApplyModGroup(entityWorld, playerIndex, "releaseTargetMods", i);
                    SoundHelper.StartVODialogue(entityWorld, interactiveComponent.dialogue);

                    if (interactiveComponent.ambientThemes == null || interactiveComponent.ambientThemes.Length <= 0)
                    {
                        entityWorld.DeactivateEntity(i);
                    }
                    else
                    {
                        interactiveComponent.dialogue = null;
                    }
                }

                // Runs on every entry, including the one that just deactivated the zone.
                AudioManager.Instance.AddAmbientThemes(interactiveComponent.ambientThemes);
            }
            else
            {
                AudioManager.Instance.RemoveAmbientThemes(interactiveComponent.ambientThemes);
            }

            // InZone is stored even for a zone deactivated above.
            interactiveComponents.SetElement(i, interactiveComponent);
        }
    }

}
