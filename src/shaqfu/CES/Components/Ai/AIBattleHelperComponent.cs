/*
 * Battle AI state for an enemy. SetupParamGroups reads named parameter groups: "healthOrder"
 * becomes a float-keyed map, "attackOrder" groups build attackOrderList, and any other group name
 * collects orders into actionsGroup under that name. It also makes one AttackTimers entry per
 * attack order and rolls AttackRange. ApplyDefault resets the timers and picks the starting
 * health-order index. GetAiOrderIndex maps an order name to the index shared by attackOrderList
 * and AttackTimers.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;

namespace com.lordazo.shaqfu.CES.Components.Ai
{
    public struct AIBattleHelperComponent : IParamGroupComponent, IDefaultValueComponent
    {
        /// <summary>
        /// Смещение от границы камеры
        /// </summary>
        public float cameraBoundOffsetMin;
        /// <summary>
        /// Upper bound paired with cameraBoundOffsetMin.
        /// </summary>
        public float cameraBoundOffsetMax;

        /// <summary>
        /// Через какое время случайно сместиться
        /// </summary>
        public float idleMoveDelayMin;
        /// <summary>
        /// Upper bound paired with idleMoveDelayMin.
        /// </summary>
        public float idleMoveDelayMax;
        /// <summary>
        /// На какую максимальную дистанцию сместиться
        /// </summary>
        public float idleMoveDistanceMin;
        /// <summary>
        /// Upper bound paired with idleMoveDistanceMin.
        /// </summary>
        public float idleMoveDistanceMax;

        public float slotMoveDelayMin;
        public float slotMoveDelayMax;
        public float slotMoveKnockdownDelay;
        public float slotReleaseDelay;
        public float slotReleaseDistance;
        
        public float escapeAfterKickTime;
        public float escapeAfterKickDistance;

        public float attackRange;
        /// <summary>
        /// Full width of the random spread applied to attackRange when AttackRange is rolled.
        /// </summary>
        public float attackRangeGap;
        
        /// <summary>
        /// Шаг для слотов, для определения когда освоюождается слот
        /// Его можно увеличить,например до бесконечности, чтобы враг ждал пока освбожиться слот перл ним (если нет других)
        /// </summary>
        public int slotStep;
        public bool nonDeactivate;
        /// <summary>
        /// Orders from groups named "attackOrder", in config order. After setup it always holds at
        /// least one entry.
        /// </summary>
        public AIAttackOrderObject[] attackOrderList;
        /// <summary>
        /// Orders from groups with any other name except "healthOrder", keyed by that name. Null
        /// when there are none.
        /// </summary>
        public Dictionary<string, AIAttackOrderObject[]> actionsGroup;
        /// <summary>
        /// Keys are parsed from parameter names and kept in ascending order.
        /// </summary>
        public SortedDictionary<float,string> healthOrderGroup;
        /// <summary>
        /// Starts at the last index, the highest key, or at -1 when there are no health orders.
        /// </summary>
        public int NextHealthOrderIndex { get; set; }
        /// <summary>
        /// Set once per SetupParamGroups call and not rerolled by ApplyDefault.
        /// </summary>
        public float AttackRange { get; set; }
        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            List<AIAttackOrderObject> aiAttackOrderList = new List<AIAttackOrderObject>();
            Dictionary<string, List<AIAttackOrderObject>> actionAttackOrderList = new Dictionary<string, List<AIAttackOrderObject>>();
            Dictionary<string, string> grpDict = new Dictionary<string, string>();

            foreach (var paramGroup in paramGroups)
            {
                // Cleared before each group, so a group without parameters sees an empty map
                // rather than the previous group's values.
                grpDict.Clear();
                if (paramGroup.parameters != null)
                {
                    foreach (var param in paramGroup.parameters)
                    {
                        // Add throws if a group repeats a parameter name.
                        grpDict.Add(param.name, param.GetString);
                    }
                }

                switch ( paramGroup.name )
                {
                    case "healthOrder":
                        // A later healthOrder group replaces an earlier one. Every parameter name
                        // must parse as a float; for example, "0.5" becomes the key 0.5.
                        healthOrderGroup = new SortedDictionary<float, string>();
                        foreach (var pair in grpDict)
                        {
                            healthOrderGroup.Add( float.Parse(pair.Key, CultureInfo.InvariantCulture), pair.Value );
                        }
                        break;
                    default:
                        // Every group except healthOrder becomes an attack order and must contain
                        // "orderName", or the lookup throws.
                        var attackOrder = new AIAttackOrderObject();
                        attackOrder.OrderName = grpDict["orderName"];
                        // Missing keys fall back to defaults: time scales 0 (no difficulty
                        // scaling), delays 0, RangeMin 0, RangeMax infinity and MaxLive -1.
                        // ReleaseSlot and InterruptAttack default to true.
                        attackOrder.EasyTimeScale = grpDict.ContainsKey("easyTimeScale") ? float.Parse(grpDict["easyTimeScale"], CultureInfo.InvariantCulture) : 0.0f;
                        attackOrder.HardTimeScale = grpDict.ContainsKey("hardTimeScale") ? float.Parse(grpDict["hardTimeScale"], CultureInfo.InvariantCulture) : 0.0f;
                        attackOrder.InitialDelayMin = grpDict.ContainsKey("initialDelayMin") ? float.Parse(grpDict["initialDelayMin"], CultureInfo.InvariantCulture) : 0;
                        attackOrder.InitialDelayMax = grpDict.ContainsKey("initialDelayMax") ? float.Parse(grpDict["initialDelayMax"], CultureInfo.InvariantCulture) : 0;
                        attackOrder.DelayMin = grpDict.ContainsKey("delayMin") ? float.Parse(grpDict["delayMin"], CultureInfo.InvariantCulture) : 0;
                        attackOrder.DelayMax = grpDict.ContainsKey("delayMax") ? float.Parse(grpDict["delayMax"], CultureInfo.InvariantCulture) : 0;
                        attackOrder.AnyPoint = grpDict.ContainsKey("anyPoint") && bool.Parse(grpDict["anyPoint"]);
                        attackOrder.ReleaseSlot = !grpDict.ContainsKey("releaseSlot") || bool.Parse(grpDict["releaseSlot"]);
                        attackOrder.CloseAttack = grpDict.ContainsKey("closeAttack") && bool.Parse(grpDict["closeAttack"]);
                        attackOrder.PlayerKnockdownDelay = grpDict.ContainsKey("playerKnockdownDelay") ? float.Parse(grpDict["playerKnockdownDelay"], CultureInfo.InvariantCulture) : 0;
                        attackOrder.StunDelay = grpDict.ContainsKey("stunDelay") ? float.Parse(grpDict["stunDelay"], CultureInfo.InvariantCulture) : 0;

                        attackOrder.ResourceCost = grpDict.ContainsKey( "resourceCost" ) ? grpDict["resourceCost"] : null;
                        attackOrder.ResourcePool = grpDict.ContainsKey("resourcePool") ? grpDict["resourcePool"] : null;
                        attackOrder.RangeMin = grpDict.ContainsKey( "rangeMin" ) ? float.Parse(grpDict["rangeMin"], CultureInfo.InvariantCulture) : 0;
                        attackOrder.RangeMax = grpDict.ContainsKey( "rangeMax" ) ? float.Parse(grpDict["rangeMax"], CultureInfo.InvariantCulture) : Mathf.Infinity;
                        attackOrder.IgnoreTimer = grpDict.ContainsKey( "ignoreTimer" ) && bool.Parse(grpDict["ignoreTimer"]);
                        attackOrder.InterruptAttack = !grpDict.ContainsKey("interruptAttack") || bool.Parse(grpDict["interruptAttack"]);
                        attackOrder.MaxLive = grpDict.ContainsKey("maxLive") ? int.Parse(grpDict["maxLive"]) : -1;
                        // Must run after ResourceCost is set above, since it parses that string.
                        attackOrder.ParseResources();

                        if (grpDict.ContainsKey( "denyPlayerMods" ) )
                        {
                            attackOrder.DenyPlayerMods = grpDict["denyPlayerMods"].Split( ';' );
                        }

                        if (grpDict.ContainsKey("uniqueOrderGroup"))
                        {
                            // "melee=2.5" gives group "melee" with delay 2.5. "melee" alone, or
                            // text with more than one '=', gives delay 1.0.
                            var data = grpDict["uniqueOrderGroup"].Split('=');
                            attackOrder.UniqueOrderGroup = data[0];
                            attackOrder.UniqueOrderDelay = data.Length == 2 ? float.Parse(data[1], CultureInfo.InvariantCulture) : 1.0f;
                        }

                        if ( paramGroup.name == "attackOrder" )
                        {
                            // For main attack orders, InterruptAttack defaults to false, which
                            // overrides the true default set above. Action-group orders keep that
                            // true default.
                            attackOrder.InterruptAttack = grpDict.ContainsKey("interruptAttack") && bool.Parse(grpDict["interruptAttack"]);
                            aiAttackOrderList.Add(attackOrder);
                        }
                        else
                        {
                            if (!actionAttackOrderList.ContainsKey(paramGroup.name))
                            {
                                actionAttackOrderList.Add(paramGroup.name, new List<AIAttackOrderObject>());
                            }
                            actionAttackOrderList[paramGroup.name].Add(attackOrder);
                        }
                        break;
                }
            }

            // When no "attackOrder" group exists, a default-valued order is added: null name, zero
            // delays and ranges, MaxLive 0. This keeps attackOrderList and AttackTimers non-empty.
            if (aiAttackOrderList.Count == 0)
            {
                aiAttackOrderList.Add(new AIAttackOrderObject());
            }

            attackOrderList = aiAttackOrderList.ToArray();

            if (actionAttackOrderList.Count > 0)
            {
                actionsGroup = new Dictionary<string, AIAttackOrderObject[]>();
                foreach (var orderList in actionAttackOrderList)
                {
                    actionsGroup.Add(orderList.Key, orderList.Value.ToArray());
                }
            }

            // One timer per main attack order, indexed the same as attackOrderList and starting at
            // negative infinity.
            AttackTimers = new float[aiAttackOrderList.Count];
            for ( int i = 0 ; i < AttackTimers.Length ; i++ )
            {
                AttackTimers[i] = Mathf.NegativeInfinity;
            }

            // Example: attackRange 3 and attackRangeGap 1 give a value between 2.5 and 3.5.
            AttackRange = attackRange + 0.5f * UnityEngine.Random.Range(-attackRangeGap, attackRangeGap);
        }

        /// <summary>
        /// Indexed in parallel with attackOrderList; GetAiOrderIndex gives the index.
        /// </summary>
        public float[] AttackTimers { get; set; }
        public float CameraBoundOffset { get; set; }
        public float IdleMoveTimer { get; set; }
        public float IdleMoveAngle { get; set; }
        public float IdleMoveDistance { get; set; }
        
        public float SlotMoveTimer { get; set; }
        public long? SlotMoveName { get; set; }
        /// <summary>
        /// Set to -1 by ApplyDefault.
        /// </summary>
        public float SlotReleaseTime { get; set; }//если >= 0, то отдельный враг разрешабщий слоты, если слот заблокирован, то можно сделать его снова доступным для других врагов
        
        public bool IsCreated { get; set; }

        /// <summary>
        /// Resets the runtime timers and offsets but keeps the configured orders and AttackRange.
        /// If SetupParamGroups has not run, AttackTimers is null and the timer reset is skipped.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1)
        {
            IdleMoveTimer = Mathf.NegativeInfinity;
            SlotMoveTimer = Mathf.NegativeInfinity;
            SlotReleaseTime = -1.0f;

            if ( AttackTimers != null )
            {
                for ( int i = 0 ; i < AttackTimers.Length ; i++ )
                {
                    AttackTimers[i] = Mathf.NegativeInfinity;
                }
            }

            CameraBoundOffset = 0;
            IdleMoveDistance = 0;

            // For example, three health orders give index 2, the highest key. An empty or null map
            // gives -1.
            NextHealthOrderIndex = healthOrderGroup != null && healthOrderGroup.Count > 0 ? healthOrderGroup.Count - 1 : -1;

            IsCreated = true;
        }

        public bool HasActionGroup( string groupName )
        {
            // False when there are no action groups, when the name is unknown, or when the group's
            // array is empty.
            if (actionsGroup == null) return false;
            if (!actionsGroup.ContainsKey(groupName)) return false;

            return actionsGroup[groupName].Length > 0;
        }

        /// <summary>
        /// Linear search returning the first matching index, or -1. A null name matches an order
        /// whose OrderName is null, such as the default placeholder order.
        /// </summary>
        public int GetAiOrderIndex( string name )
        {
            if ( attackOrderList == null || attackOrderList.Length < 0 ) return -1;

            for ( int i = 0 ; i < attackOrderList.Length ; i++ )
            {
                var attackOrder = attackOrderList[i];
                if ( attackOrder.OrderName == name )
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
