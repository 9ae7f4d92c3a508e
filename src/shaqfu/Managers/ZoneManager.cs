/*
 * Tracks the combat zone currently in play: live enemy indexes and counts, pending waves, time
 * spent in the zone, the shared mana pool and cooldowns, and the names of zones already completed.
 * A zone counts as active while waves are pending, enemies remain, or the zone entity at
 * LastZoneId is still active. RemoveWaveEnemy records the zone as completed and shows its dialogue
 * once it stops being active. Dead actors are kept in two capped queues that deactivate their
 * oldest entity when full. ClearActiveZone resets per-zone state, and FullClear also forgets
 * completed zones.
 */
namespace com.lordazo.shaqfu.Managers
{
    using com.lordazo.DRAROLOR.CES.Components;
    using com.lordazo.DRAROLOR.CES.Core;
    using com.lordazo.DRAROLOR.CES.Model;
    using com.lordazo.DRAROLOR.Core;
    using com.lordazo.DRAROLOR.RMS;
    using com.lordazo.DRAROLOR.Utils.Collections;
    using com.lordazo.DRAROLOR.Utils.Vectors;
    using com.lordazo.shaqfu.CES.Components;
    using com.lordazo.shaqfu.Core;
    using com.lordazo.shaqfu.Model;
    using com.lordazo.shaqfu.Utils.Collections;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class ZoneManager
    {
        private static ZoneManager _instance;
        public int KillCount;
        public int ActiveAIEnemies;
        public int WavesCount;
        public float zoneTime;
        /// <summary>
        /// Both start at -1, and ClearActiveZone does not reset them or LastPlayerId.
        /// </summary>
        public float LastPlayerX = -1f;
        public float SpawnOffset = -1f;
        public ScaleCoeff HpScales;
        public ScaleCoeff DamageScales;
        public bool ForceShowArrow;
        /// <summary>
        /// FIFO of dead actor entity indexes, capped at deadMax (5). Adding to a full queue
        /// deactivates the oldest entry first.
        /// </summary>
        private Queue<int> deadActorsQueue;
        /// <summary>
        /// Same scheme as deadActorsQueue, capped at interactiveMax (6). ClearActiveZone always
        /// empties it.
        /// </summary>
        private Queue<int> interactiveDeadActors;
        private List<string> completedZoneNames;
        public ManaPool GlobalMana;
        public CooldownDict GlobalCooldowns;
        private int deadMax = 5;
        private int interactiveMax = 6;

        public ZoneManager()
        {
            this.LiveIndexes = new com.lordazo.shaqfu.Utils.Collections.ReuseList<int>(0x80, 0x80);
            // -1 means no zone; every lookup by these ids first checks for a value of at least 0.
            this.LastZoneId = -1;
            this.RestartZoneId = -1;
            this.deadActorsQueue = new Queue<int>(this.deadMax);
            this.interactiveDeadActors = new Queue<int>(this.interactiveMax);
            this.completedZoneNames = new List<string>(0x20);
            this.GlobalMana = new ManaPool();
            this.GlobalCooldowns = new CooldownDict();
            this.HpScales = new ScaleCoeff();
            this.DamageScales = new ScaleCoeff();
            this.spawnDatas = new Dictionary<string, SpawnData>();
            // Spawn definitions load once, when the singleton is first created. Each entry's
            // parameters are copied onto a new SpawnData keyed by the entry's Name, and
            // Dictionary.Add throws if two entries share a name.
            ResourceObject resource = ResourceManager.Instance.LazyLoadResource(new ResourceObject(ResourceTypes.XML, ResourceLocationTypes.Internal, "spawn.paramobj"));
            ParamObjectsSL spawnObjects = resource.DeserializedObject as ParamObjectsSL;
            foreach (ParamObjectSL spawnObject in spawnObjects.data)
            {
                SpawnData data = new SpawnData();
                ParamObjectSL.SetObjectParameters(typeof(SpawnData), data, spawnObject);
                this.spawnDatas.Add(spawnObject.Name, data);
            }
        }

        public static ZoneManager Instance
        {
            get
            {
                return (_instance ?? (_instance = new ZoneManager()));
            }
        }

        public int EnemiesDeadCount { get; private set; }

        public int EnemiesCount { get; private set; }

        public com.lordazo.shaqfu.Utils.Collections.ReuseList<int> LiveIndexes { get; private set; }

        public int MaxLive { get; set; }

        public bool? IsCutsceneActive { get; set; }

        public bool IsDialogueActive { get; set; }

        public bool IsLastActor()
        {
            if (!this.IsZoneActive())
            {
                return false;
            }
            // True only for an active zone with no waves pending and exactly one enemy counted.
            // For example, waves 0 and enemies 1 gives true, while waves 1 and enemies 1 gives
            // false.
            if (this.WavesCount > 0)
            {
                return false;
            }
            return (this.EnemiesCount == 1);
        }

        public bool IsFinisherDisable { get; set; }

        public bool WasZoneCompleted(string name)
        {
            return this.completedZoneNames.Contains(name);
        }

        public void AddZoneCompleted(string name)
        {
            // Duplicates are not checked, so a name can appear more than once; WasZoneCompleted is
            // unaffected.
            this.completedZoneNames.Add(name);
        }

        public void FullClear()
        {
            this.ClearActiveZone(true);
            this.completedZoneNames.Clear();
        }

        public void ClearActiveZone(bool needDeactivateDeadActors = true)
        {
            this.LiveIndexes.ClearIndexes();
            this.EnemiesDeadCount = 0;
            this.EnemiesCount = 0;
            this.WavesCount = 0;
            this.zoneTime = 0f;
            this.ActiveAIEnemies = 0;
            // Reset to null rather than false, returning the three-state flag to its unset value.
            this.IsCutsceneActive = null;
            this.IsDialogueActive = false;
            this.GlobalMana.Clear();
            this.GlobalCooldowns.Clear();
            this.LastZoneId = -1;
            this.IsFinisherDisable = false;
            this.RestartZoneId = -1;
            this.ForceShowArrow = false;
            this.KillCount = 0;
            // Passing false leaves the regular dead actors queued and active. The interactive dead
            // actors below are deactivated and cleared either way.
            if (needDeactivateDeadActors)
            {
                foreach (int actorIndex in this.deadActorsQueue)
                {
                    this.DeactivateEntity(actorIndex);
                }
                this.deadActorsQueue.Clear();
            }
            foreach (int actorIndex in this.interactiveDeadActors)
            {
                this.DeactivateEntity(actorIndex);
            }
            this.interactiveDeadActors.Clear();
        }

        public void AddWaveEnemy(int index)
        {
            // A duplicate index is logged and not stored again, but EnemiesCount still rises, so
            // the count can exceed the number of live indexes.
            if (this.LiveIndexes.FindIndex(index) >= 0)
            {
                Debug.LogError("dublicate live index: " + index);
            }
            else
            {
                int slot = this.LiveIndexes.AddNewIndex();
                this.LiveIndexes.InnerList[slot] = index;
            }
            this.EnemiesCount++;
        }

        public void DeadEnemiesSet(int newCount)
        {
            this.EnemiesDeadCount = newCount;
        }

        public void RemoveWaveEnemy(int index, bool shouldNotIncreaseDeadCount = false)
        {
            int ind = this.LiveIndexes.FindIndex(index);
            if (ind >= 0)
            {
                this.LiveIndexes.RemoveIndexAt(ind);
            }
            // An index missing from LiveIndexes still lowers EnemiesCount.
            this.EnemiesCount--;
            // Passing true removes the enemy without raising EnemiesDeadCount.
            if (!shouldNotIncreaseDeadCount)
            {
                this.EnemiesDeadCount++;
            }
            // Checked after the counters change, so the removal that empties the zone completes
            // that zone and shows its dialogue. The zone component is looked up by LastZoneId, so
            // with no zone set (-1) there is nothing to complete.
            if (!this.IsZoneActive() && this.LastZoneId >= 0)
            {
                GameMode sessionMode = Game.Instance.Modes.GetState("SessionGameMode") as GameMode;
                EventedList<ZoneComponent> zoneComponents = sessionMode.EntityWorld.ComponentsManager.GetComponentsMapByType<ZoneComponent>();
                // Component maps are indexed by entity id. Because LastZoneId is at least 0 here,
                // reaching this point also means the zone entity itself is inactive. Each later
                // removal while the zone stays inactive records its name again.
                ZoneComponent zone = zoneComponents[this.LastZoneId];
                this.AddZoneCompleted(sessionMode.EntityWorld.ComponentsManager.GetComponentsMapByType<EntityComponent>()[this.LastZoneId].entityName);
                if (!string.IsNullOrEmpty(zone.dialogue))
                {
                    ShaqFuGame.Instance.SessionHud.ShowDialogueHUD(zone.dialogue);
                }
            }
        }

        public bool IsZoneActive()
        {
            EntityWorld entityWorld = ShaqFuGame.Instance.GetGameModeByName("SessionGameMode").EntityWorld;
            bool zoneEntityActive = (this.LastZoneId >= 0) && entityWorld.IsEntityActive(this.LastZoneId, false);
            // Active if any wave is pending, any enemy is counted, or the zone entity is active.
            // For example, waves 0, enemies 0 and LastZoneId 3 with entity 3 still active gives
            // true. A zero or negative EnemiesCount counts as none.
            return (((this.WavesCount > 0) || (this.EnemiesCount > 0)) || ((this.LastZoneId >= 0) && zoneEntityActive));
        }

        public bool IsDownArrowDirection()
        {
            // With no zone set, the arrow never points down.
            if (this.LastZoneId < 0)
            {
                return false;
            }
            GameMode sessionMode = Game.Instance.Modes.GetState("SessionGameMode") as GameMode;
            EventedList<ZoneComponent> zoneComponents = sessionMode.EntityWorld.ComponentsManager.GetComponentsMapByType<ZoneComponent>();
            return zoneComponents[this.LastZoneId].downArrow;
        }

        public Vector3? GetArrowPosition()
        {
            if (this.LastZoneId < 0)
            {
                return null;
            }
            GameMode sessionMode = Game.Instance.Modes.GetState("SessionGameMode") as GameMode;
            EventedList<ZoneComponent> zoneComponents = sessionMode.EntityWorld.ComponentsManager.GetComponentsMapByType<ZoneComponent>();
            // A null or empty arrowPosition means no arrow position; otherwise the string is
            // parsed into a Vector3 using ';' as the separator.
            if (string.IsNullOrEmpty(zoneComponents[this.LastZoneId].arrowPosition))
            {
                return null;
            }
            return new Vector3?(VectorUtils.ParseStrToVec3(zoneComponents[this.LastZoneId].arrowPosition, ';'));
        }

        /// <summary>
        /// Returns true only when the index is newly queued. A repeated index is ignored and
        /// returns false. With deadMax 5 and five actors queued, a sixth distinct actor first
        /// deactivates the oldest, then joins the queue. A cap of zero or less deactivates the
        /// actor at once.
        /// </summary>
        public bool AddDeadActor(int index)
        {
            if (this.deadMax <= 0)
            {
                this.DeactivateEntity(index);
                return false;
            }
            if (this.deadActorsQueue.Contains(index))
            {
                return false;
            }
            if (this.deadActorsQueue.Count >= this.deadMax)
            {
                this.DeactivateEntity(this.deadActorsQueue.Dequeue());
            }
            this.deadActorsQueue.Enqueue(index);
            return true;
        }

        /// <summary>
        /// Same rules as AddDeadActor, using interactiveMax. For example, the seventh distinct
        /// actor evicts and deactivates the oldest of six.
        /// </summary>
        public bool AddInteractiveDeadActor(int index)
        {
            if (this.interactiveMax <= 0)
            {
                this.DeactivateEntity(index);
                return false;
            }
            if (this.interactiveDeadActors.Contains(index))
            {
                return false;
            }
            if (this.interactiveDeadActors.Count >= this.interactiveMax)
            {
                this.DeactivateEntity(this.interactiveDeadActors.Dequeue());
            }
            this.interactiveDeadActors.Enqueue(index);
            return true;
        }

        private void DeactivateEntity(int index)
        {
            GameMode sessionMode = Game.Instance.Modes.GetState("SessionGameMode") as GameMode;
            sessionMode.EntityWorld.DeactivateEntity(index, true);
        }

        public int LastZoneId { get; set; }

        public int RestartZoneId { get; set; }

        public int LastPlayerId { get; set; }

        private Dictionary<string, SpawnData> spawnDatas { get; set; }

        public SpawnData GetSpawnData(string spawnName)
        {
            // Null or empty names give null. A non-empty name absent from the dictionary makes the
            // indexer throw KeyNotFoundException.
            if (string.IsNullOrEmpty(spawnName) || (this.spawnDatas == null))
            {
                return null;
            }
            return this.spawnDatas[spawnName];
        }

        public void Update()
        {
            // Zone time advances before the global cooldowns are updated.
            this.UpdateZoneTime();
            this.GlobalCooldowns.Update();
        }

        public void UpdateZoneTime()
        {
            if (this.IsZoneActive())
            {
                // Time.deltaTime is the last frame's duration, so zoneTime builds up only while
                // the zone is active. ClearActiveZone sets it back to 0.
                this.zoneTime += Time.deltaTime;
            }
        }
    }
}
