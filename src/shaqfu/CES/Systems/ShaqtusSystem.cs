/*
 * Tracks the "Shaqtus" modifier on entities that have input and modifier components, and only
 * drives the HUD avatar. The avatar index is set to 1 on the frame the modifier starts. It is
 * reset to 0, along with the alert icon, once the modifier is finished or interrupted.
 * ProcessDuration is called on every active frame but has no body.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.CES.Helpers;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems {
    public class ShaqtusSystem : PlayerSystem {
        /// <summary>
        /// Component lists indexed by entity index; they stay unassigned until Begin runs.
        /// </summary>
        protected EventedList<ModComponent> modComponents;
        protected EventedList<ModInventoryComponent> modInventoryComponents;
        protected EventedList<GameObjectComponent> goComponents;

        /// <summary>
        /// The default constructor hands InputComponent and ModComponent to the base.
        /// </summary>
        public ShaqtusSystem() : base(typeof(InputComponent), typeof(ModComponent)) {
        }

        public ShaqtusSystem(params Type[] types) : base(types) {
        }

        protected override void Begin() {
            base.Begin();
            modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
            modInventoryComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModInventoryComponent>();
            goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
        }

        /// <summary>
        /// The early return while active means finish handling only runs after the modifier leaves
        /// the active state.
        /// </summary>
        public override void ProcessEntity(int entityIndex) {
            int activeModIndex = modComponents[entityIndex].IsActiveAndGetIndex("Shaqtus");
            if (activeModIndex >= 0) {
                if (modComponents[entityIndex].CurrentModifiers.InnerList[activeModIndex].IsStarted())
                    ProcessStarted(entityIndex);
                ProcessDuration(entityIndex);

                return;
            }

            // A negative index from either lookup means no such modifier; either a finished or an
            // interrupted one triggers cleanup.
            int finishedModIndex = modComponents[entityIndex].IsFinishedAndGetIndex("Shaqtus");
            int interruptedModIndex = modComponents[entityIndex].IsInterruptedAndGetIndex("Shaqtus");
            if (finishedModIndex >= 0 || interruptedModIndex >= 0)
                ProcessFinish(entityIndex);
        }

        private void ProcessStarted(int entityIndex) {
            SessionHUDManager sessionHud = ShaqFuGame.Instance.SessionHud;
            // Avatar 1 marks Shaqtus mode; ShaqDieselSystem uses 2.
            sessionHud.AvatarIndex = 1f;

        }

        private void ProcessDuration(int entityIndex) {

        }

        private void ProcessFinish(int entityIndex) {
            SessionHUDManager sessionHud = ShaqFuGame.Instance.SessionHud;
            sessionHud.AvatarIndex = 0f;
            // Also clears the alert icon that ShaqDieselSystem raises during its duration.
            sessionHud.IconAlertIndex = 0f;
        }
    }
}
