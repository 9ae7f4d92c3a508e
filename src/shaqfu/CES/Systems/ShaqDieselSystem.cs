/*
 * Drives the "ShaqDiesel" modifier for a player entity every frame. While the modifier is active,
 * it refreshes a pressure key from the entity's energy percent, sends a matching effect index to
 * the animator, and updates the HUD avatar, alert icon and energy bar. On the frame the modifier
 * starts, it also zeroes energy and switches the avatar. Once the modifier is finished or
 * interrupted, the HUD is reset and energy is zeroed again. At 100 percent energy the overheat
 * mods are applied; otherwise a running dieselDash takes its energy cost and cuts three other
 * modifiers to 0.1 seconds.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.Extensions.GameObjectEx;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.CES.Helpers;
using com.lordazo.shaqfu.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems {
    public class ShaqDieselSystem : PlayerSystem {

        /// <summary>
        /// Animator integer parameter that SetSpecialEffectIndex writes each active frame.
        /// </summary>
        public const string SPECIAL_EFFECT_PARAM = "SpecialEffectIndex";

        /// <summary>
        /// Component lists indexed by entity index, fetched in Begin; every method changes a
        /// component and then stores it back with SetElement so the change persists.
        /// </summary>
        protected EventedList<ShaqDieselComponent> dieselComponents;
        protected EventedList<ModComponent> modComponents;
        protected EventedList<ModInventoryComponent> modInventoryComponents;
        protected EventedList<GameObjectComponent> goComponents;
        protected EventedList<BattleSpawnComponent> battleSpawnComponents;
        protected EventedList<EnergyComponent> energyComponents;
        protected EventedList<BattleComponent> battleComponents;
        protected EventedList<AttackComponent> attackComponents;

        public ShaqDieselSystem() : base(typeof(ShaqDieselComponent), typeof(ModComponent)) {
        }

        public ShaqDieselSystem(params Type[] types) : base(types) {
        }

        /// <summary>
        /// Begin must run before ProcessEntity, since every list stays unassigned until here.
        /// </summary>
        protected override void Begin() {
            base.Begin();
            modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
            dieselComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqDieselComponent>();
            modInventoryComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModInventoryComponent>();
            goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            battleSpawnComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleSpawnComponent>();
            energyComponents = entityWorld.ComponentsManager.GetComponentsMapByType<EnergyComponent>();
            battleComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleComponent>();
            attackComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackComponent>();
        }

        /// <summary>
        /// The active branch returns early, so the finish cleanup only runs once the modifier has
        /// left the active state. On the start frame, ProcessStarted runs and then ProcessDuration
        /// runs in the same call.
        /// </summary>
        public override void ProcessEntity(int entityIndex) {
            int activeModIndex = modComponents[entityIndex].IsActiveAndGetIndex("ShaqDiesel");
            if (activeModIndex >= 0) {
                if (modComponents[entityIndex].CurrentModifiers.InnerList[activeModIndex].IsStarted())
                    ProcessStarted(entityIndex);
                ProcessDuration(entityIndex);

                return;
            }

            // concluido
            int finishedModIndex = modComponents[entityIndex].IsFinishedAndGetIndex("ShaqDiesel");
            // A finished or an interrupted modifier both lead to the same cleanup; a negative
            // index means no match.
            int interruptedModIndex = modComponents[entityIndex].IsInterruptedAndGetIndex("ShaqDiesel");
            if (finishedModIndex >= 0 || interruptedModIndex >= 0)
                ProcessFinish(entityIndex);
        }

        private void ProcessStarted(int entityIndex) {
            SessionHUDManager sessionHud = ShaqFuGame.Instance.SessionHud;
            // Avatar 2 marks diesel mode; ShaqtusSystem uses 1, and both reset it to 0 when they
            // finish.
            sessionHud.AvatarIndex = 2f;

            // Energy is zeroed first, so the pressure key and effect index on the start frame come
            // from empty energy.
            ResetEnergy(entityIndex);
            CalculatePressureKey(entityIndex);
            SetSpecialEffectIndex(entityIndex);
        }

        private void ProcessDuration(int entityIndex) {
            CalculatePressureKey(entityIndex);
            SetSpecialEffectIndex(entityIndex);
            SessionHUDManager sessionHud = ShaqFuGame.Instance.SessionHud;
            // The alert icon lights at or above alertPercent: with alertPercent 80 and Percent 85
            // the index is 1, and at 79 it is 0.
            sessionHud.IconAlertIndex = energyComponents[entityIndex].Percent >= dieselComponents[entityIndex].alertPercent ? 1f : 0f;
            sessionHud.UpdateDieselEnergyBar(energyComponents[entityIndex].energy, energyComponents[entityIndex].maxEnergy);
            // Overheat is checked first, so at full energy the dash branch is skipped for that
            // frame.
            if (energyComponents[entityIndex].Percent >= 100f) {
                ModHelper.ApplyMods(entityWorld, entityIndex, dieselComponents[entityIndex].overheatMods, dieselComponents[entityIndex].modsGroupName);
            }
            else if (dieselComponents[entityIndex].IsDashing && BattleHelper.GetCurrentAttackType(entityWorld, entityIndex) == "dieselDash") {
                // Resolves the dash's attack entity through the attack order stored under
                // "dieselDash"; that index then reads attackComponents.
                int attackIndex = battleComponents[entityIndex].GetAttackIndex(battleComponents[entityIndex].attackOrdersDict["dieselDash"]);
                // The dash only pays when energy covers the cost. With cost 10 and energy 8,
                // nothing is spent and the three modifiers keep their times.
                bool hasEnoughEnergy = attackComponents[attackIndex].energyCost <= energyComponents[entityIndex].energy;
                if (hasEnoughEnergy) {
                    // The cost is passed negated, so AddEnergy lowers the energy by it.
                    UpdateEnergy(entityIndex, -attackComponents[attackIndex].energyCost);
                    // Each frame that a paid dash continues, this resets the remaining time of
                    // these modifiers to 0.1 s; UpdateModTime ignores any that are not active.
                    UpdateModTime(entityIndex, "Attack", 0.1f);
                    UpdateModTime(entityIndex, "BlockMove", 0.1f);
                    UpdateModTime(entityIndex, "IgnoreDamage", 0.1f);
                }
            }
        }

        private void ProcessFinish(int entityIndex) {
            SessionHUDManager sessionHud = ShaqFuGame.Instance.SessionHud;
            sessionHud.AvatarIndex = 0f;
            sessionHud.IconAlertIndex = 0f;
            ResetEnergy(entityIndex);
        }

        protected void CalculatePressureKey(int entityIndex) {
            ShaqDieselComponent dieselComponent = dieselComponents[entityIndex];
            // The key is computed from the rounded-up percent from GetCurrentPressurePercent.
            dieselComponent.CalculateCurrentPressureKey(GetCurrentPressurePercent(entityIndex));
            dieselComponents.SetElement(entityIndex, dieselComponent);
        }

        protected void SetSpecialEffectIndex(int entityIndex) {
            int specialEffectIndex = dieselComponents[entityIndex].GetSpecialEffectIndex();
            goComponents[entityIndex].animator.SetInteger(SPECIAL_EFFECT_PARAM, specialEffectIndex);
        }

        protected void ResetEnergy(int entityIndex) {
            EnergyComponent energyComponent = energyComponents[entityIndex];
            energyComponent.energy = 0f;
            energyComponents.SetElement(entityIndex, energyComponent);
        }

        /// <summary>
        /// The amount can be negative; ProcessDuration uses this to spend dash energy.
        /// </summary>
        protected void UpdateEnergy(int entityIndex, float amount) {
            EnergyComponent energyComponent = energyComponents[entityIndex];
            energyComponent.AddEnergy(amount);
            energyComponents.SetElement(entityIndex, energyComponent);
        }

        protected void UpdateModTime(int entityIndex, string modName, float newTime) {
            int modIndex = modComponents[entityIndex].IsActiveAndGetIndex(modName);

            // If the named modifier is missing or not active, nothing changes.
            if (modIndex < 0) return;
            // Writes the time directly into the modifier list entry, with no SetElement call.
            modComponents[entityIndex].CurrentModifiers.InnerList[modIndex].TimeRemain = newTime;
        }

        protected int GetCurrentPressurePercent(int entityIndex) {
            // Rounds the percent up: 42.1 becomes 43, 0 stays 0, and 99.01 becomes 100.
            return (int) Mathf.Ceil(energyComponents[entityIndex].Percent);
        }
    }
}
