/*
 * One attack order's configuration. It holds resource cost text that ParseResources turns into a
 * name-to-amount map, and min/max delays that the GetRandom methods scale by difficulty before
 * picking a random value. The four delay bounds can be set from outside but are read only inside
 * this struct.
 */
using System.Collections.Generic;
using System.Text;
using com.lordazo.shaqfu.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components.Ai
{
    public struct AIAttackOrderObject
    {
        public string OrderName { get; set; }
        public float EasyTimeScale { get; set; }
        public float HardTimeScale { get; set; }
        /// <summary>
        /// Readable only inside the struct, through the GetRandom methods and ToString.
        /// </summary>
        public float InitialDelayMin { private get; set; }
        public float InitialDelayMax { private get; set; }
        public float DelayMin { private get; set; }
        public float DelayMax { private get; set; }
        public int MaxLive { get; set; }
        public float PlayerKnockdownDelay { get; set; }
        public float StunDelay { get; set; }
        public bool AnyPoint { get; set; }
        public bool ReleaseSlot { get; set; }
        public bool CloseAttack { get; set; }
        public string ResourceCost { get; set; }
        public string ResourcePool { get; set; }
        public float RangeMin { get; set; }
        public float RangeMax { get; set; }
        public bool IgnoreTimer { get; set; }
        public string[] DenyPlayerMods { get; set; }
        public string UniqueOrderGroup { get; set; }
        public float UniqueOrderDelay { get; set; }
        public bool InterruptAttack { get; set; }

        /// <summary>
        /// Null until ParseResources finds a valid pair. Once created, the dictionary is a
        /// reference shared by copies of the struct made afterwards.
        /// </summary>
        private Dictionary<string, int> parsedResources;

        /// <summary>
        /// Returns null when ResourceCost is empty or holds no "name=amount" pair.
        /// </summary>
        public Dictionary<string, int> GetParsedResources()
        {
            return parsedResources;
        }

        /// <summary>
        /// "ammo=2;mana=1" gives {ammo: 2, mana: 1}. The first entry without '=' (including the
        /// empty one after a trailing ';') stops parsing and keeps the earlier pairs. Repeated
        /// names, or calling this twice, make Add throw because the map persists.
        /// </summary>
        public void ParseResources()
        {
            if ( string.IsNullOrEmpty( ResourceCost ) )
                return;

            var resources = ResourceCost.Split( ';' );
            foreach (var resource in resources)
            {
                var resourceData = resource.Split( '=' );
                if ( resourceData.Length <= 1 )
                    return;

                if (parsedResources == null)
                    parsedResources = new Dictionary<string, int>();
                parsedResources.Add( resourceData[0], int.Parse( resourceData[1] ) );
            }
        }

        /// <summary>
        /// Lists only the name, the four delay bounds and the resource cost.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder().Append("OrderName: ").Append(OrderName).Append(", ")
                                      .Append("InitialDelayMin: ").Append(InitialDelayMin).Append(", ")
                                      .Append("InitialDelayMax: ").Append(InitialDelayMax).Append(", ")
                                      .Append("DelayMin: ").Append(DelayMin).Append(", ")
                                      .Append("DelayMax: ").Append(DelayMax).Append(", ")
                                      .Append("ResourceCost: ").Append(ResourceCost)
                                      .ToString();
        }

        /// <summary>
        /// A scale of 0 or less leaves the delays unscaled, and Easy is checked before Hard. For
        /// example, on Easy with EasyTimeScale 0.5, bounds 2..4 become 1..2. Requires
        /// ShaqFuGame.Instance and its Profile to exist.
        /// </summary>
        public float GetRandomInitialDelay()
        {
            var initialDelayMin = InitialDelayMin;
            var initialDelayMax = InitialDelayMax;

            if ( EasyTimeScale > 0.0f && ShaqFuGame.Instance.Profile.Difficulty == Difficulty.Easy )
            {
                initialDelayMin *= EasyTimeScale;
                initialDelayMax *= EasyTimeScale;
            }
            else if ( HardTimeScale > 0.0f && ShaqFuGame.Instance.Profile.Difficulty == Difficulty.Hard )
            {
                initialDelayMin *= HardTimeScale;
                initialDelayMax *= HardTimeScale;
            }

            return UnityEngine.Random.Range(initialDelayMin, initialDelayMax);
        }

        /// <summary>
        /// Same difficulty scaling as GetRandomInitialDelay, applied to the repeating delay bounds.
        /// </summary>
        public float GetRandomDelay()
        {
            var delayMin = DelayMin;
            var delayMax = DelayMax;

            if (EasyTimeScale > 0.0f && ShaqFuGame.Instance.Profile.Difficulty == Difficulty.Easy)
            {
                delayMin *= EasyTimeScale;
                delayMax *= EasyTimeScale;
            }
            else if (HardTimeScale > 0.0f && ShaqFuGame.Instance.Profile.Difficulty == Difficulty.Hard)
            {
                delayMin *= HardTimeScale;
                delayMax *= HardTimeScale;
            }

            return UnityEngine.Random.Range(delayMin, delayMax);
        }
    }
}
