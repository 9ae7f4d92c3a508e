/*
 * Kills living wave enemies on the frame a cheat input is pressed. CheckProcessing limits the
 * whole system to that frame. ProcessEntity decides whether bosses are spared, and ApplyCheat
 * kills the entity and queues the default death mod.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Managers.Commands;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
    public class KillCheatSystem : EntitySystem
    {
        EventedList<HealthComponent> healthComponents;
        EventedList<ModComponent> modComponents;
        EventedList<ActorComponent> actorComponents;

        public KillCheatSystem()
            : base(typeof(KillCheatComponent))
        {
        }

        public KillCheatSystem(params Type[] types)
            : base(types)
        {

        }

        protected override void Begin()
        {
            base.Begin();
            this.healthComponents = this.entityWorld.ComponentsManager.GetComponentsMapByType<HealthComponent>();
            modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
            actorComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ActorComponent>();
        }

        /// <summary>
        /// Processing runs only on a frame where CheatKillAll or Cheat2 goes down, or Y goes down
        /// while RB and LB are both held.
        /// </summary>
        public override bool CheckProcessing()
        {
            bool pad = Input.GetButton("RB Button") && Input.GetButton("LB Button") && Input.GetButtonDown("Y Button");
            return base.CheckProcessing() && (InputManager.Instance.GetKeyboardButtonDown("CheatKillAll") || InputManager.Instance.GetKeyboardButtonDown("Cheat2") || pad);
        }

        public override void ProcessEntity(int i)
        {
            bool pad = Input.GetButton("RB Button") && Input.GetButton("LB Button") && Input.GetButtonDown("Y Button");
            // Only Cheat2 spares bosses; CheatKillAll and the pad chord kill them too.
            bool ignoreBoss = !InputManager.Instance.GetKeyboardButtonDown("CheatKillAll") && !pad;
            ApplyCheat(i, ignoreBoss);
        }

        protected void ApplyCheat(int i, bool ignoreBoss = true)
        {
            if (!entityWorld.IsEntityActive(i, false))
            {
                return;
            }

            // Inactive, already dead and non-wave entities are left alone, so a repeated press
            // kills nothing twice.
            if (healthComponents[i].IsDead)
            {
                return;
            }

            if (!actorComponents[i].IsWaveEnemy)
            {
                return;
            }

            if (ignoreBoss)
            {
                // A non-empty bossName marks a boss.
                if (!string.IsNullOrEmpty(actorComponents[i].bossName))
                {
                    return;
                }
            }

            var healthComponent = healthComponents[i];
            healthComponent.Kill();

            healthComponents.SetElement(i, healthComponent);

            // The death mod is queued after the killed health state has been stored.
            modComponents[i].AddModifier(ModHelper.CreateDefaultDeathMod(), 0f);
        }
    }
}
