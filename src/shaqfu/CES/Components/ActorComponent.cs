/*
 * Per-actor settings plus runtime life state. Restore clears the death and removal flags, and
 * ApplyDefault only marks the component as created.
 */
using com.lordazo.DRAROLOR.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct ActorComponent : IDefaultValueComponent
    {
        public string statsAPI;
        public bool isDestroyable;
        public string zoneName;
        public string lookupName;
        public bool lookupAutoIncrement;
        public string lookupGroup;
        public int armed;
        public string bossName;
        public string finisherOrder;
        public string actorType;
        public bool hellEffectAvailable;

        public bool IsDead { get; set; }
        public bool IsInteractiveDead { get; set; }
        public bool DontStayInScene { get; set; }
        public bool IsWaveEnemy { get; set; }
        public bool ShouldNotIncreaseDeadCount { get; set; }
        public float RemoveTimer { get; set; }
        public string DeathTrigger { get; set; }
        public float ChangeLayerZ { get; set; }
        public float DamageScale { get; set; }
        public bool IsBakerEffect { get; set; }
        public bool IsHellEffect { get; set; }
        public bool IsCreated { get; set; }
        public bool StatsUpdated { get; set; }

        /// <summary>
        /// Resets per-life flags and timers. ChangeLayerZ goes to positive infinity. DeathTrigger,
        /// DamageScale and IsCreated are left as they are.
        /// </summary>
        public void Restore()
        {
            RemoveTimer = 0f;
            IsDead = false;
            IsWaveEnemy = false;
            IsInteractiveDead = false;
            DontStayInScene = false;
            ChangeLayerZ = Mathf.Infinity;
            ShouldNotIncreaseDeadCount = false;
            IsBakerEffect = false;
            IsHellEffect = false;
            StatsUpdated = false;
        }

        /// <summary>
        /// Leaves all other state untouched, and entityIndex is not used.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1)
        {
            IsCreated = true;
        }
    }
}
