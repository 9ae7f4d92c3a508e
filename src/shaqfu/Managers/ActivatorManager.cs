/*
 * Spawns pooled entities near the session camera and returns them to the pool as the camera moves
 * away along the x axis. It keeps two sets of records. Plain activators live in a fixed array of
 * up to 256 and are walked by Process. AI activators live in a reusable list walked by
 * ProcessAiActivators, which also tracks spawned ids in AiAttackList and can fix delays on an AI
 * attack order. A record spawns below one x distance and despawns above a larger one. Init must
 * run first, because both process methods use the entity world and camera it fetches. Clear resets
 * the records and drops those references.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Structs;
using com.lordazo.shaqfu.CES.Components.Ai;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Utils.Collections;
using UnityEngine;

namespace com.lordazo.shaqfu.Managers
{
    public class ActivatorManager
    {
        #region Core

        /// <summary>
        /// Created on first access to Instance and never replaced, so the same object, and its
        /// records, serves every session.
        /// </summary>
        private static ActivatorManager _instance;

        public static ActivatorManager Instance
        {
            get { return _instance ?? (_instance = new ActivatorManager()); }
        }

        public bool IsInited { get; set; }

        #endregion
        #region Fields
        /// <summary>
        /// Capacity of both the activator array and the AI list; AddActivator writes
        /// activators[total] directly, so callers must stay below it.
        /// </summary>
        protected const int max = 256;
        protected ActivatorStruct[] activators = new ActivatorStruct[max];
        /// <summary>
        /// Count of used slots in activators; Process and Clear ignore slots at or above it.
        /// </summary>
        protected int total;
        private EntityWorld ew;
        private SessionCameraManager sessionCamera;
        private Vector3 cameraPosition;
        /// <summary>
        /// X distances read from config in Init: records spawn closer than activatorMin and despawn
        /// farther than activatorMax.
        /// </summary>
        private float activatorMin, activatorMax;
        #endregion
        #region AI System

        public ReuseList<AiAttackActivatorStruct> AiActivators = new ReuseList<AiAttackActivatorStruct>(max, max);
        /// <summary>
        /// Ids of entities currently spawned from AI activators, added on spawn and removed on
        /// despawn.
        /// </summary>
        public ReuseList<int> AiAttackList = new ReuseList<int>(64,64);

        public void ProcessAiActivators()
        {
            var gameObjComponents = ew.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            var aiComponents = ew.ComponentsManager.GetComponentsMapByType<AIBattleHelperComponent>();
            // Only the x of this position is used below.
            cameraPosition = sessionCamera.realCameraPosition;
            for (var i = 0; i < AiActivators.Total; i++)
            {
                // Horizontal gap only; an activator at x=20 with the camera at x=12 gives 8.
                float distance = Mathf.Abs(AiActivators.InnerList[i].Position.x - cameraPosition.x);
                // ActivatedEntity of 0 or less means nothing is spawned; AI records have no
                // destroyed flag, so they can respawn each time the camera returns.
                if (distance < activatorMin && AiActivators.InnerList[i].ActivatedEntity <= 0)
                {
                    var idx = ew.EntityPool.GetFreeEntity(AiActivators.InnerList[i].EntityName);
                    // No free pooled entity under that name; the record stays unspawned and is
                    // retried on the next call.
                    if (idx <= 0)
                    {
                        continue;
                    }
                    AiActivators.InnerList[i].ActivatedEntity = idx;
                    AiAttackList.Add(idx);
                    ew.ActivateEntity(idx, false);
                    gameObjComponents[idx].transform.position = AiActivators.InnerList[i].Position;
                    gameObjComponents[idx].transform.localScale = AiActivators.InnerList[i].Scale;
                    // With IsRotateChild the rotation goes to the first child, leaving the root's
                    // rotation as it was.
                    if (AiActivators.InnerList[i].IsRotateChild)
                    {
                        gameObjComponents[idx].transform.GetChild(0).rotation = AiActivators.InnerList[i].Rotation;
                    }
                    else
                    {
                        gameObjComponents[idx].transform.rotation = AiActivators.InnerList[i].Rotation;
                    }

                    // Sets both InitialDelayMin and InitialDelayMax of the named attack order to
                    // one value, so that delay is fixed. The order is read out, changed, written
                    // back to the list, and the helper is then stored again with SetElement.
                    if (!string.IsNullOrEmpty(AiActivators.InnerList[i].InitialDelayParam))
                    {
                        AIBattleHelperComponent battleHelper = aiComponents[idx];
                        int attackIndex = battleHelper.GetAiOrderIndex(AiActivators.InnerList[i].InitialDelayParam);
                        // A negative index means no order matched the name; the helper is still
                        // stored back, unchanged.
                        if (attackIndex >= 0)
                        {
                            AIAttackOrderObject aiOrder = battleHelper.attackOrderList[attackIndex];
                            aiOrder.InitialDelayMin = AiActivators.InnerList[i].InitialDelayValue;
                            aiOrder.InitialDelayMax = AiActivators.InnerList[i].InitialDelayValue;
                            battleHelper.attackOrderList[attackIndex] = aiOrder;
                        }
                        aiComponents.SetElement(idx, battleHelper);
                    }
                    // Same steps as above, but for the repeat delay instead of the initial one.
                    if (!string.IsNullOrEmpty(AiActivators.InnerList[i].DelayParam))
                    {
                        AIBattleHelperComponent battleHelper = aiComponents[idx];
                        int attackIndex = battleHelper.GetAiOrderIndex(AiActivators.InnerList[i].DelayParam);
                        if (attackIndex >= 0)
                        {
                            AIAttackOrderObject aiOrder = battleHelper.attackOrderList[attackIndex];
                            aiOrder.DelayMin = AiActivators.InnerList[i].DelayValue;
                            aiOrder.DelayMax = AiActivators.InnerList[i].DelayValue;
                            battleHelper.attackOrderList[attackIndex] = aiOrder;
                        }
                        aiComponents.SetElement(idx, battleHelper);
                    }
                }
                else if (distance > activatorMax && AiActivators.InnerList[i].ActivatedEntity > 0)
                {
                    // The id is dropped from the attack list before deactivation, and the record
                    // is reset to -1 so the next approach spawns a new entity.
                    AiAttackList.Remove(AiActivators.InnerList[i].ActivatedEntity);
                    ew.DeactivateEntity(AiActivators.InnerList[i].ActivatedEntity, true);
                    AiActivators.InnerList[i].ActivatedEntity = -1;
                }
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Same spawn and despawn pass as for AI activators, plus a per-record gap and a destroyed
        /// flag that blocks respawning.
        /// </summary>
        public void Process()
        {
            var gameObjComponents = ew.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            var actorComponents = ew.ComponentsManager.GetComponentsMapByType<ActorComponent>();
            cameraPosition = sessionCamera.realCameraPosition;
            for (var i = 0; i < total; i++)
            {
                float distance = Mathf.Abs(activators[i].Position.x - cameraPosition.x);

                float distanceActivation = activatorMin;
                float distanceDesactivation = activatorMax;

                // Once a spawned actor is dead and destroyable, WasDestroyed latches true and
                // blocks respawn until Clear. Its entity is still despawned when the camera moves
                // away.
                if (activators[i].ActivatedEntity > 0 && !activators[i].WasDestroyed)
                {
                    if (actorComponents[activators[i].ActivatedEntity].IsDead)
                    {
                        if(actorComponents[activators[i].ActivatedEntity].isDestroyable)
                        {
                        activators[i].WasDestroyed = true;
                        }
                    }
                }

                // A positive CustomGap replaces both thresholds. With a gap of 5, the record
                // spawns under 5 and despawns beyond 8.
                if (activators[i].CustomGap > 0)
                {
                    distanceActivation = activators[i].CustomGap;
                    distanceDesactivation = distanceActivation + 3;
                }

                if (distance < distanceActivation && activators[i].ActivatedEntity <= 0 && !activators[i].WasDestroyed)
                {
                    var idx = ew.EntityPool.GetFreeEntity(activators[i].EntityName);
                    if (idx <= 0)
                    {
                        continue;
                    }
                    activators[i].ActivatedEntity = idx;
                    ew.ActivateEntity(idx, false);
                    gameObjComponents[idx].transform.position = activators[i].Position;
                    gameObjComponents[idx].transform.localScale = activators[i].Scale;
                    if (activators[i].IsRotateChild)
                    {
                        gameObjComponents[idx].transform.GetChild(0).rotation = activators[i].Rotation;
                    }
                    else
                    {
                        gameObjComponents[idx].transform.rotation = activators[i].Rotation;
                    }
                }
                else if (distance > distanceDesactivation && activators[i].ActivatedEntity > 0)
                {
                    ew.DeactivateEntity(activators[i].ActivatedEntity, true);
                    activators[i].ActivatedEntity = -1;
                }
            }
        }

        /// <summary>
        /// Each reference is fetched only when missing, so repeated calls keep earlier values. The
        /// thresholds are re-read only when activatorMax is NaN or not positive.
        /// </summary>
        public void Init()
        {
            if (ew == null)
            {
                // Expects a "SessionGameMode" state that can be cast to GameMode.
                var sessionGm = (GameMode)Game.Instance.Modes.GetState("SessionGameMode");
                ew = sessionGm.EntityWorld;
            }
            if (sessionCamera == null)
            {
                sessionCamera = ShaqFuGame.Instance.SessionCamera;
            }
            if (float.IsNaN( activatorMax) || activatorMax <= 0)
            {
                activatorMax = ShaqFuGame.Instance.GetConfigFloat("activatorMax");
                activatorMin = ShaqFuGame.Instance.GetConfigFloat("activatorMin");
            }
            IsInited = true;
        }

        /// <summary>
        /// Returns the record's index in AiActivators. Delay params and ActivatedEntity are not set
        /// here, so they keep whatever the slot holds, which after Clear is null and -1.
        /// </summary>
        public int AddAiActivator (string entityName, bool isRotateChild, Vector3 position, Vector3 scale, Quaternion rotation)
        {
            var idx = AiActivators.AddNewIndex();
            AiActivators.InnerList[idx].EntityName = entityName;
            AiActivators.InnerList[idx].Position = position;
            AiActivators.InnerList[idx].Scale = scale;
            AiActivators.InnerList[idx].Rotation = rotation;
            AiActivators.InnerList[idx].IsRotateChild = isRotateChild;
            return idx;
        }

        /// <summary>
        /// Always returns -1, not an index. ActivatedEntity is not set and relies on the slot
        /// holding 0 or -1.
        /// </summary>
        public int AddActivator(string entityName, bool isRotateChild, float customGap, Vector3 position, Vector3 scale, Quaternion rotation)
        {
            activators[total].EntityName = entityName;
            activators[total].Position = position;
            activators[total].Scale = scale;
            activators[total].Rotation = rotation;
            activators[total].IsRotateChild = isRotateChild;
            activators[total].CustomGap = customGap;
            activators[total].WasDestroyed = false;
            ++total;
            return -1;
        }

        /// <summary>
        /// Resets records and counts only; any entity still spawned is not deactivated here.
        /// </summary>
        public void Clear()
        {
            for (var i = 0; i < total; i++)
            {
                activators[i].ActivatedEntity = -1;
                activators[i].WasDestroyed = false;
                activators[i].IsRotateChild = false;
                activators[i].CustomGap = 0;
            }
            total = 0;
            for (var i = 0; i < AiActivators.Total; i++)
            {
                AiActivators.InnerList[i].ActivatedEntity = -1;
                // -1 and null mark the delay overrides as unset; ProcessAiActivators skips a delay
                // only when its param is null or empty.
                AiActivators.InnerList[i].DelayValue = -1;
                AiActivators.InnerList[i].InitialDelayValue = -1;
                AiActivators.InnerList[i].DelayParam = null;
                AiActivators.InnerList[i].InitialDelayParam = null;
                AiActivators.InnerList[i].IsRotateChild = false;

            }
            AiActivators.ClearIndexes();
            AiAttackList.ClearIndexes();
            IsInited = false;
            // Nulled so the next Init fetches fresh ones. The thresholds are kept, so Init does
            // not re-read config.
            ew = null;
            sessionCamera = null;
        }
        #endregion
    }
}
