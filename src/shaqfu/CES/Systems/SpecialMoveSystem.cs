/*
 * Runs a directional input sequence while the "SpecialMove" modifier is active. When it starts,
 * the move key is taken from the modifier config, a queue of directions and a fail timer are set
 * up, and the HUD prompt is shown. On later frames, after any WaitDelay, keyboard and gamepad axes
 * are combined and tested against the front direction. A match dequeues it, a wrong push applies
 * fail mods and waits for release, and timer expiry dequeues it as a timeout. Once the queue
 * empties or the holder dies, completion mods are applied and state, hold and prompt are cleared.
 */
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using com.lordazo.shaqfu.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems {

    public class SpecialMoveSystem : PlayerSystem {

        protected EventedList<SpecialMoveComponent> specialMoveComponents;
        protected EventedList<ModComponent> modComponents;
        protected EventedList<ModInventoryComponent> modInventoryComponents;
        protected EventedList<GameObjectComponent> goComponents;
        protected EventedList<HoldComponent> holdComponents;
        protected EventedList<AttackCollisionComponent> attackCollisionComponents;
        protected EventedList<AttackComponent> attackComponents;
        protected EventedList<AttackTimeComponent> attackTimeComponents;
        protected EventedList<HealthComponent> healthComponents;
        /// <summary>
        /// An axis must go beyond 0.25 in size to count as a press, for both a match and a wrong
        /// direction.
        /// </summary>
        private float inputTreshold = 0.25f;
        /// <summary>
        /// Both axes must drop below 0.1 to count as released; values between 0.1 and 0.25 are
        /// neither a press nor a release.
        /// </summary>
        private float inputReleaseTreshold = 0.1f;

        public SpecialMoveSystem() : base(typeof(SpecialMoveComponent)) {
        }

        protected override void Begin() {
            base.Begin();
            specialMoveComponents = entityWorld.ComponentsManager.GetComponentsMapByType<SpecialMoveComponent>();
            modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
            modInventoryComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModInventoryComponent>();
            goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            holdComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HoldComponent>();
            attackCollisionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackCollisionComponent>();
            attackComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackComponent>();
            attackTimeComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackTimeComponent>();
            healthComponents = entityWorld.ComponentsManager.GetComponentsMapByType<HealthComponent>();
        }

        public override void ProcessEntity(int entityIndex) {
            int activeModIndex = modComponents[entityIndex].IsActiveAndGetIndex("SpecialMove");
            if (activeModIndex >= 0) {
                // ProcessStarted runs and then this same call continues into the delay and queue
                // logic below.
                if (modComponents[entityIndex].CurrentModifiers.InnerList[activeModIndex].IsStarted())
                    ProcessStarted(entityIndex, activeModIndex);

                // While WaitDelay is positive, input is not read and the fail timer is frozen. A
                // 0.5 s delay at 60 frames per second lasts about 30 frames.
                if (specialMoveComponents[entityIndex].WaitDelay > 0f) {
                    SpecialMoveComponent specialComponent = specialMoveComponents[entityIndex];
                    specialComponent.WaitDelay -= Time.deltaTime;
                    specialMoveComponents.SetElement(entityIndex, specialComponent);
                }
                else if (specialMoveComponents[entityIndex].WaitDelay <= 0f) {
                    if (specialMoveComponents[entityIndex].MovesQueue != null) {
                        if (specialMoveComponents[entityIndex].MovesQueue.Count > 0) {
                            SessionHUDManager sessionManager = ShaqFuGame.Instance.SessionHud;
                            float hRaw = InputManager.Instance.GetKeyboardAxis("Horizontal");
                            float hStick = InputManager.Instance.GetGamepadAxisRaw("Left Stick Horizontal");
                            float hDpad = InputManager.Instance.GetGamepadAxisRaw("D-Pad Horizontal");
                            // The three sources are summed and then clamped. Keyboard 1 plus stick
                            // 0.8 gives 1.8, which clamps to 1; keyboard -1 plus D-pad 1 gives 0,
                            // so opposite inputs cancel.
                            hRaw += hStick + hDpad;
                            hRaw = Mathf.Clamp(hRaw, -1f, 1f);

                            float vRaw = InputManager.Instance.GetKeyboardAxis("Vertical");
                            float vStick = InputManager.Instance.GetGamepadAxisRaw("Left Stick Vertical");
                            float vDpad = InputManager.Instance.GetGamepadAxisRaw("D-Pad Vertical");
                            vRaw += vStick + vDpad;
                            vRaw = Mathf.Clamp(vRaw, -1f, 1f);

                            SpecialMoveComponent specialMove = specialMoveComponents[entityIndex];
                            // The reduced timer is stored and then read back before the timeout
                            // test.
                            specialMove.FailTimer -= Time.deltaTime;
                            specialMoveComponents.SetElement(entityIndex, specialMove);

                            specialMove = specialMoveComponents[entityIndex];
                            // Peeked before the timeout check. If the timeout dequeues,
                            // WaitForRelease is set, so this stale direction is never compared on
                            // that frame.
                            string moveAction = specialMove.MovesQueue.Peek();
                            // A timeout counts as a miss: it waits for release, delays by
                            // timeAnimationDelay, restarts the timer, drops the direction and
                            // applies the TimeMove groups.
                            if (specialMove.FailTimer < 0f) {
                                specialMove.WaitForRelease = true;
                                specialMove.WaitDelay = specialMove.timeAnimationDelay;
                                specialMove.SetFailTimer();
                                specialMove.MovesQueue.Dequeue();
                                specialMoveComponents.SetElement(entityIndex, specialMove);

                                sessionManager.SpecialMoveUiProxy.TimeFail();
                                if (specialMove.MovesQueue.Count > 0)
                                    sessionManager.SpecialMoveUiProxy.UpdateIcon(specialMove.MovesQueue.Peek());

                                SpecialMoveObject specialMoveObject = specialMove.GetCurrentMoveObject();
                                ModHelper.ApplyModGroup(entityWorld, entityIndex, specialMoveObject.TimeMoveSelfModsGroup);
                                // A negative HolderIndex means no holder. Otherwise the holder
                                // gets the target group, and this entity's index is passed along.
                                if (holdComponents[entityIndex].HolderIndex >= 0) {
                                    int holderIndex = holdComponents[entityIndex].HolderIndex;
                                    ModHelper.ApplyModGroup(entityWorld, holderIndex, specialMoveObject.TimeMoveTargetModsGroup, entityIndex);
                                }
                            }

                            if (specialMove.WaitForRelease) {
                                // Needs both axes below 0.1. With h 0.05 and v 0.2 it keeps
                                // waiting; once released, a direction can only count on the next
                                // frame.
                                if (Mathf.Abs(hRaw) < inputReleaseTreshold && Mathf.Abs(vRaw) < inputReleaseTreshold) {
                                    specialMove.WaitForRelease = false;
                                    specialMoveComponents.SetElement(entityIndex, specialMove);
                                }
                            }
                            else {
                                // A success does not set WaitForRelease. After the delay, a stick
                                // that is still held already counts if the next direction matches.
                                if (CheckSuccessMove(moveAction, hRaw, vRaw)) {
                                    specialMove.WaitDelay = specialMove.successAnimationDelay;
                                    specialMove.SetFailTimer();
                                    specialMove.MovesQueue.Dequeue();
                                    specialMoveComponents.SetElement(entityIndex, specialMove);

                                    // A non-final hit shows the next icon; the last hit clears the
                                    // prompt.
                                    if (specialMove.MovesQueue.Count > 0) {
                                        sessionManager.SpecialMoveUiProxy.SuccessHit();
                                        sessionManager.SpecialMoveUiProxy.UpdateIcon(specialMove.MovesQueue.Peek());
                                    }
                                    else
                                        sessionManager.SpecialMoveUiProxy.Clear();

                                    SpecialMoveObject specialMoveObject = specialMove.GetCurrentMoveObject();
                                    ModHelper.ApplyModGroup(entityWorld, entityIndex, specialMoveObject.SuccessMoveSelfModsGroup);
                                    // Besides the shared success group, each direction can add its
                                    // own group.
                                    ModHelper.ApplyModGroup(entityWorld, entityIndex, specialMoveObject.GetMoveActionModGroup(moveAction));
                                    if (holdComponents[entityIndex].HolderIndex >= 0) {
                                        int holderIndex = holdComponents[entityIndex].HolderIndex;
                                        ModHelper.ApplyModGroup(entityWorld, holderIndex, specialMoveObject.SuccessMoveTargetModsGroup, entityIndex);
                                    }

                                    // DropDotSuccessMove names an entity looked up with GetIndex.
                                    // If found, its attack timer is reset to 0; if missing, it is
                                    // skipped.
                                    if (!string.IsNullOrEmpty(specialMoveObject.DropDotSuccessMove)) {
                                        int attackIndex = entityWorld.GetIndex(specialMoveObject.DropDotSuccessMove);
                                        if (attackIndex >= 0) {
                                            AttackTimeComponent attackTimeComp = attackTimeComponents[attackIndex];
                                            attackTimeComp.TimeCounter = 0f;
                                            attackTimeComponents.SetElement(attackIndex, attackTimeComp);
                                        }
                                    }
                                }
                                else if (Mathf.Abs(hRaw) > inputTreshold || Mathf.Abs(vRaw) > inputTreshold) {
                                    SpecialMoveObject specialMoveObject = specialMove.GetCurrentMoveObject();
                                    ModHelper.ApplyModGroup(entityWorld, entityIndex, specialMoveObject.FailMoveSelfModsGroup);
                                    if (holdComponents[entityIndex].HolderIndex >= 0) {
                                        int holderIndex = holdComponents[entityIndex].HolderIndex;
                                        ModHelper.ApplyModGroup(entityWorld, holderIndex, specialMoveObject.FailMoveTargetModsGroup, entityIndex);
                                    }
                                    // ShowFailAnim only controls the HUD feedback; the fail mods
                                    // have already been applied.
                                    if (specialMoveObject.ShowFailAnim)
                                        sessionManager.SpecialMoveUiProxy.FailHit();
                                    specialMove.WaitForRelease = true;
                                    specialMoveComponents.SetElement(entityIndex, specialMove);
                                }
                            }

                            //Se alguém morreu, ignora o final do special move
                            if (holdComponents[entityIndex].HolderIndex >= 0) {
                                // A dead holder empties the queue, so the completion block below
                                // runs on this frame.
                                if (healthComponents[holdComponents[entityIndex].HolderIndex].IsDead) {
                                    while (specialMove.MovesQueue.Count > 0)
                                        specialMove.MovesQueue.Dequeue();
                                }
                            }
                            // Runs whenever the queue is empty. Timeouts also dequeue, so a
                            // sequence made only of timeouts still reaches this block and its
                            // success groups.
                            if (specialMove.MovesQueue.Count <= 0) {
                                SpecialMoveObject specialMoveObject = specialMove.GetCurrentMoveObject();
                                ModHelper.ApplyModGroup(entityWorld, entityIndex, specialMoveObject.SuccessSelfModsGroup);
                                ApplySuccessLookupMods(entityIndex, specialMoveObject);
                                if (holdComponents[entityIndex].HolderIndex >= 0) {
                                    // The holder's target group is skipped if the holder is dead.
                                    if (!healthComponents[holdComponents[entityIndex].HolderIndex].IsDead) {
                                        int holderIndex = holdComponents[entityIndex].HolderIndex;
                                        ModHelper.ApplyModGroup(entityWorld, holderIndex, specialMoveObject.SuccessTargetModsGroup, entityIndex);
                                    }
                                }
                                specialMove.Clear();
                                specialMoveComponents.SetElement(entityIndex, specialMove);
                                // Clear runs first and then the holder's hold ends, so the entity
                                // is released as the sequence finishes.
                                ClearHold(entityIndex);
                                sessionManager.SpecialMoveUiProxy.Clear();
                            }
                        }
                    }
                }
                // Returns while active, so the finish handling below only runs after the modifier
                // ends.
                return;
            }

            int finishedModIndex = modComponents[entityIndex].IsFinishedAndGetIndex("SpecialMove");
            int interruptedModIndex = modComponents[entityIndex].IsInterruptedAndGetIndex("SpecialMove");
            if (finishedModIndex >= 0 || interruptedModIndex >= 0)
                ProcessFinished(entityIndex);
        }

        /// <summary>
        /// Each direction checks only one axis sign and ignores the other axis. With "left" and
        /// hRaw -0.3 this is true; with h -0.6 and v 0.6 it is true for both "left" and "up".
        /// </summary>
        protected bool CheckSuccessMove(string moveAction, float hRaw, float vRaw) {
            bool successLeft = moveAction == "left" && hRaw < -inputTreshold;
            bool successRight = moveAction == "right" && hRaw > inputTreshold;
            bool successUp = moveAction == "up" && vRaw > inputTreshold;
            bool successDown = moveAction == "down" && vRaw < -inputTreshold;

            return successLeft || successRight || successUp || successDown;
        }

        protected Vector3 GetPosition(int entityIndex) {
            // The prompt is placed one unit below the entity's transform position.
            return goComponents[entityIndex].transform.position - (Vector3.up * 1f);
        }


        /// <summary>
        /// Acts on the holder's HoldComponent, not the entity's own. It zeroes the timer only if
        /// the hold is active, but writes the component back either way.
        /// </summary>
        protected void ClearHold(int entityIndex) {
            if (holdComponents[entityIndex].HolderIndex < 0) return;
            int holderIndex = holdComponents[entityIndex].HolderIndex;
            HoldComponent holdComponent = holdComponents[holderIndex];
            if (holdComponent.IsActive())
                holdComponent.Timer = 0f;
            holdComponents.SetElement(holderIndex, holdComponent);
        }

        /// <summary>
        /// Keys are entity names resolved with GetIndex, and values are group names in this
        /// entity's mod inventory. Names not found are skipped. LookupDisableAttack also turns off
        /// the target's attack collision and attack.
        /// </summary>
        protected void ApplySuccessLookupMods(int entityIndex, SpecialMoveObject specialMoveObject) {
            if (specialMoveObject.SuccessLookupModGroup == null) return;
            foreach (KeyValuePair<string, string> group in specialMoveObject.SuccessLookupModGroup) {
                int specialMoveLookupIndex = entityWorld.GetIndex(group.Key);
                if (specialMoveLookupIndex < 0)
                    continue;

                IMod[] mods = modInventoryComponents[entityIndex].GetGroup(group.Value);
                ModHelper.ApplyModList(entityWorld, specialMoveLookupIndex, mods);

                if (specialMoveObject.LookupDisableAttack) {
                    AttackCollisionComponent attackCollisionComponent = attackCollisionComponents[specialMoveLookupIndex];
                    attackCollisionComponent.IsEnabled = false;
                    attackCollisionComponents.SetElement(specialMoveLookupIndex, attackCollisionComponent);
                    AttackComponent attackComponent = attackComponents[specialMoveLookupIndex];
                    attackComponent.IsDisabled = true;
                    attackComponents.SetElement(specialMoveLookupIndex, attackComponent);
                }
            }
        }

        protected void ProcessStarted(int entityIndex, int activeModIndex) {
            SpecialMoveComponent specialMove = specialMoveComponents[entityIndex];
            // The move key comes from the starting modifier's config value and decides which queue
            // SetMoveQueue builds.
            specialMove.CurrentSpecialMoveKey = modComponents[entityIndex].CurrentModifiers.InnerList[activeModIndex].mod.GetConfigValue();
            specialMove.SetMoveQueue();
            specialMove.SetFailTimer();
            // Starting in the waiting-for-release state keeps a direction that was already held
            // from counting as the first input.
            specialMove.WaitForRelease = true;

            SessionHUDManager sessionManager = ShaqFuGame.Instance.SessionHud;
            sessionManager.SpecialMoveUiProxy.Show(GetPosition(entityIndex));
            // Expects SetMoveQueue to leave at least one direction queued, because the first one
            // is peeked for the icon.
            sessionManager.SpecialMoveUiProxy.UpdateIcon(specialMove.MovesQueue.Peek());

            specialMoveComponents.SetElement(entityIndex, specialMove);
        }

        /// <summary>
        /// Runs when the modifier finishes or is interrupted. It clears the component and the
        /// prompt, but not the holder's hold.
        /// </summary>
        protected void ProcessFinished(int entityIndex) {
            SpecialMoveComponent specialMove = specialMoveComponents[entityIndex];
            specialMove.Clear();
            specialMoveComponents.SetElement(entityIndex, specialMove);

            SessionHUDManager sessionManager = ShaqFuGame.Instance.SessionHud;
            sessionManager.SpecialMoveUiProxy.Clear();
        }
    }
}
