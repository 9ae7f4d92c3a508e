/*
 * Tracks an entity's battle counters and turns them into a score. It also maps numeric values to
 * named power-attack ranges. SetupParamGroups builds the range arrays from parameter groups, and
 * the range lookups depend on it having run. AddFastAttacks and ReceiveKick raise counters and
 * restart their reset timers from configured delays. Clear zeroes most counters. The Get*Score
 * methods multiply totals by their coefficients, and GetTotalScore sums them rounded up.
 */
using System.Collections.Generic;
using System.Text;

using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;

using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
	/// <summary>
	/// Describes one named band of values with a color string. Both bounds are inclusive.
	/// </summary>
	public struct RangeObject
	{
		public string Name { get; set; }
		public int RangeMin { get; set; }
		public int RangeMax { get; set; }
		public string ColorStr { get; set; }

		public override string ToString()
		{
			return string.Concat("Name: ", Name, ", Min: ", RangeMin, ", Max: ", RangeMax, ", Color: ", ColorStr);
		}

		public bool InRange(int value)
		{
			// With RangeMin 0 and RangeMax 10, both 0 and 10 are in range and 11 is not.
			return value >= RangeMin && value <= RangeMax;
		}
	}

    public struct BattleStatsComponent : IParamGroupComponent, IDefaultValueComponent
    {
        /// <summary>
        /// These coefficients are the multipliers that the matching Get*Score methods apply to the
        /// running totals.
        /// </summary>
        public float killActorsCoefficient;
        public float pickupLootCoefficient;
        public float destructionCoefficient;
        public float comboPointsCoefficient;
        public float totalDamageCoefficient;
        public float totalEnergySpentCoefficient;
        public float longStrikeCoefficient;

        public int maxFastAttackPoints;
        public float fastAttackResetDelay;

        public int startKickCount;
        public int kickPointsMultiplier;
        public float kickResetDelay;
        public float receivedKickResetDelay;
        public float receivedKickDamageTreshold;

        public float postAttackCount;

        public int FastAttacksCount { get; set; }
        public float FastAttacksResetTimer { get; set; }

        public int KicksCount { get; set; }
        public float KicksResetTimer { get; set; }

        public int PostAttackCounter { get; set; }

        public int TotalKillActors { get; set; }
        public int TotalPickupLoot { get; set; }
        public int TotalDestruction { get; set; }
        public float TotalDamage { get; set; }

        public RangeObject[] powerAttackRanges;
        public RangeObject[] altPowerAttackRanges;
        public float TotalEnergySpent { get; set; }

        public int TotalKicks { get; set; }
        public int LongKickStrike { get; set; }
        public int TotalComboPoints { get; set; }

        public float TimeElapsed { get; set; }

        /// <summary>
        /// The count is clamped to maxFastAttackPoints. For example, count 8 plus 5 with a maximum
        /// of 10 gives 10. Each call also restarts the fast-attack timer and adds exactly one kick,
        /// whatever the generation amount.
        /// </summary>
        public void AddFastAttacks(int fastAttackPointsGeneration)
        {
            FastAttacksCount += fastAttackPointsGeneration;

            if(FastAttacksCount > maxFastAttackPoints)
            {
                FastAttacksCount = maxFastAttackPoints;
            }

            FastAttacksResetTimer = fastAttackResetDelay;

            KicksCount += 1;
            KicksResetTimer = kickResetDelay;
        }

        public int ReceivedKicksCount { get; set; }
        public float ReceivedKicksResetTimer { get; set; }

        public void ReceiveKick(float damage)
        {
            // A threshold of 0 makes every kick count. With a threshold of 20, a 15-damage kick is
            // ignored and a 20-damage kick counts.
            if(receivedKickDamageTreshold == 0 || damage >= receivedKickDamageTreshold)
            {
                ReceivedKicksCount += 1;
                ReceivedKicksResetTimer = receivedKickResetDelay;
            }
        }

        /// <summary>
        /// Returns the name of the first range containing the value, so overlapping ranges resolve
        /// in configuration order. It returns null when no range matches. SetupParamGroups must
        /// have run first, or the array is null.
        /// </summary>
        public string GetPowerAttackName(int value)
        {
            foreach(var powerRank in powerAttackRanges)
            {
                if(powerRank.InRange(value))
                {
                    return powerRank.Name;
                }
            }

            return null;
        }

        public string GetAltPowerAttackName(int value)
        {
            foreach (var powerRank in altPowerAttackRanges)
            {
                if (powerRank.InRange(value))
                {
                    return powerRank.Name;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the main ranges are searched. An unmatched value returns the fixed fallback string.
        /// </summary>
        public string GetPowerAttackColor(int value)
        {
            foreach (var powerRank in powerAttackRanges)
            {
                if (powerRank.InRange(value))
                {
                    return powerRank.ColorStr;
                }
            }

            return "255;255;255";
        }

        /// <summary>
        /// Groups named powerAttacksRange or altPowerAttacksRange must carry name, rangeMin,
        /// rangeMax and colorStr. A missing key throws KeyNotFoundException. Other groups are
        /// ignored. The arrays are replaced, not extended, on each call.
        /// </summary>
        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            var powerRanks = new List<RangeObject>();
            var altPowerRanks = new List<RangeObject>();

            foreach (var groupParam in paramGroups)
            {
                var raw = new Dictionary<string, string>();
                if (groupParam.parameters != null)
                {
                    foreach (var param in groupParam.parameters)
                    {
                        raw.Add(param.name, param.GetString);
                    }
                }

                if (groupParam.name == "powerAttacksRange" || groupParam.name == "altPowerAttacksRange")
                {
                    var powerAttackObj = new RangeObject
                    {
                        Name = raw["name"], RangeMin = int.Parse(raw["rangeMin"]), RangeMax = int.Parse(raw["rangeMax"]), ColorStr = raw["colorStr"]
                    };

                    if (groupParam.name == "powerAttacksRange")
                    {
                        powerRanks.Add(powerAttackObj);
                    }
                    else if (groupParam.name == "altPowerAttacksRange")
                    {
                        altPowerRanks.Add(powerAttackObj);
                    }
                }

                raw.Clear();
            }

            powerAttackRanges = powerRanks.ToArray();
            altPowerAttackRanges = altPowerRanks.ToArray();
        }

        /// <summary>
        /// TotalComboPoints, ReceivedKicksResetTimer, TimeElapsed and the configured fields keep
        /// their values.
        /// </summary>
        public void Clear()
        {
            FastAttacksCount = 0;
            FastAttacksResetTimer = 0f;

            KicksCount = 0;
            KicksResetTimer = 0f;

            PostAttackCounter = 0;

            ReceivedKicksCount = 0;

            TotalKillActors = 0;
            TotalPickupLoot = 0;
            TotalDestruction = 0;
            TotalDamage = 0f;
            TotalEnergySpent = 0f;
            TotalKicks = 0;
            LongKickStrike = 0;
        }

        /// <summary>
        /// Each part is rounded up before summing. For example, 3 kills at coefficient 1.5 give
        /// 4.5, which counts as 5.
        /// </summary>
        public int GetTotalScore()
        {
            var points = 0;
            points += Mathf.CeilToInt(GetKillActorsScore()) +
                    Mathf.CeilToInt(GetDestructionScore()) +
                    Mathf.CeilToInt(GetTotalPickupLootScore()) +
                    Mathf.CeilToInt(GetTotalComboScore()) +
                    Mathf.CeilToInt(GetTotalDamageScore()) +
                    Mathf.CeilToInt(GetTotalEnergyScore()) + 
                    Mathf.CeilToInt(GetTotalLongStrikeScore());

            return points;
        }
        
		/// <summary>
		/// This is rounded up here already, so CeilToInt in GetTotalScore only converts it. For
		/// example, 123.4 damage at 0.1 gives 12.34, which becomes 13.
		/// </summary>
		public float GetTotalEnergyScore()
		{
			return Mathf.Ceil(TotalEnergySpent * totalEnergySpentCoefficient);
		}

		public float GetTotalDamageScore()
		{
			return Mathf.Ceil(TotalDamage * totalDamageCoefficient);
		}

        public float GetKillActorsScore()
        {
            return TotalKillActors * killActorsCoefficient;
        }

        public float GetTotalPickupLootScore()
        {
            return TotalPickupLoot * pickupLootCoefficient;
        }

        public float GetDestructionScore()
        {
            return TotalDestruction * destructionCoefficient;
        }

        public float GetTotalComboScore()
        {
            return TotalComboPoints * comboPointsCoefficient;
        }

        public float GetTotalLongStrikeScore()
        {
            return LongKickStrike * longStrikeCoefficient;
        }

        public bool IsCreated { get; set; }

        public void ApplyDefault(int entityIndex = -1)
        {
            IsCreated = true;
        }
    }
}
