/*
 * Turns colon-separated configuration strings into lookups keyed by a pressure key. Ranges of
 * percentages map to key names, and each key maps to an effect index, attack order, power order
 * and speed multiplier. ApplyDefault parses whatever is not yet parsed.
 * CalculateCurrentPressureKey then picks the key for a percent, and the getters read their
 * dictionary with that key, so they rely on both having run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.shaqfu.Utils.Collections;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct ShaqDieselComponent : IDefaultValueComponent, IResetableComponent
    {
        public string[] pressureKeys;
        public string[] attackOrders;
        public string[] powerOrders;
        public string[] specialEffectsIndex;
        public string[] speed;
        public bool isDodgeAvailable;
        public string modsGroupName;
        public string overheatMods;
        public float alertPercent;

        public List<KeyRange<int>> PressureKeyRanges;
        public Dictionary<string, int> SpecialEffectsIndexDict;
        public Dictionary<string, string> AttackOrdersDict;
        public Dictionary<string, string> PowerOrdersDict;
        public Dictionary<string, float> SpeedDict;

        public string CurrentPressureKey;

        public bool IsDashing;

        public void ApplyDefault(int entityIndex = -1)
        {
            IsDashing = false;

            // Each table is parsed only while it is still null, so parsing happens once and later
            // defaults keep the results.
            if (PressureKeyRanges == null)
            {
                ParsePressureKeys();
            }

            if (SpecialEffectsIndexDict == null)
            {
                ParseSpecialEffectsIndex();
            }

            if (AttackOrdersDict == null)
            {
                ParseAttackOrders();
            }

            if (PowerOrdersDict == null)
            {
                ParsePowerOrders();
            }

            if (SpeedDict == null)
            {
                ParseSpeed();
            }
        }

        private void ParseSpecialEffectsIndex()
        {
            // With no source array the dictionary stays null and ApplyDefault tries again next
            // time; ParseSpeed behaves the same.
            if (specialEffectsIndex == null)
                return;

            SpecialEffectsIndexDict = new Dictionary<string, int>();
            foreach (string s in specialEffectsIndex)
            {
                var parts = s.Split(':');

                // Entries without a colon are skipped. "high:2" maps high to 2, and a repeated key
                // makes Add throw.
                if (parts.Length < 2) continue;

                SpecialEffectsIndexDict.Add(parts[0], Int32.Parse(parts[1]));
            }
        }

        private void ParseAttackOrders()
        {
            AttackOrdersDict = new Dictionary<string, string>();
            // attackOrders must be non-null because the loop reads it directly, and powerOrders
            // below likewise.
            foreach (string s in attackOrders)
            {
                var parts = s.Split(':');

                if (parts.Length < 2) continue;

                AttackOrdersDict.Add(parts[0], parts[1]);
            }
        }

        private void ParsePowerOrders()
        {
            PowerOrdersDict = new Dictionary<string, string>();
            foreach (string s in powerOrders)
            {
                var parts = s.Split(':');

                if (parts.Length < 2) continue;

                PowerOrdersDict.Add(parts[0], parts[1]);
            }
        }

        private void ParseSpeed()
        {
            if (speed == null)
                return;

            SpeedDict = new Dictionary<string, float>();
            foreach (string s in speed)
            {
                var parts = s.Split(':');

                if (parts.Length < 2) continue;

                // Invariant culture makes "1.5" parse the same whatever the device locale.
                SpeedDict.Add(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
            }
        }

        private void ParsePressureKeys()
        {
            PressureKeyRanges = new List<KeyRange<int>>();

            // Entries read as name:min or name:min:max. "low:0:30" covers 0 to 30, "full:100"
            // covers only 100, and four or more parts also give a single value.
            foreach (string pressureKey in pressureKeys)
            {
                string[] parts = pressureKey.Split(':');

                // A malformed entry ends parsing, keeping earlier ranges and dropping every later
                // one.
                if (parts.Length < 2)
                    return;

                string key = parts[0];
                int minValue = Int32.Parse(parts[1]);
                int maxValue = minValue;

                if (parts.Length == 3)
                {
                    maxValue = Int32.Parse(parts[2]);
                }

                KeyRange<int> keyRange = new KeyRange<int>(key, minValue, maxValue);
                PressureKeyRanges.Add(keyRange);
            }
        }

        public void CalculateCurrentPressureKey(int percent)
        {
            // The first range in list order that contains the percent wins, so overlapping ranges
            // resolve to whichever was listed first.
            foreach (var keyRange in PressureKeyRanges)
            {
                if (keyRange.ContainsValue(percent))
                {
                    CurrentPressureKey = keyRange.Key;
                    return;
                }
            }

            // With no match the first range's key is used; an empty range list makes this index
            // throw.
            CurrentPressureKey = PressureKeyRanges[0].Key;
        }

        /// <summary>
        /// Throws when the current key has no entry; the other three getters behave the same.
        /// </summary>
        public int GetSpecialEffectIndex()
        {
            return SpecialEffectsIndexDict[CurrentPressureKey];
        }

        public string GetAttackOrder()
        {
            return AttackOrdersDict[CurrentPressureKey];
        }

        public string GetPowerOrder()
        {
            return PowerOrdersDict[CurrentPressureKey];
        }

        public float GetSpeedMul()
        {
            return SpeedDict[CurrentPressureKey];
        }

        public void Reset()
        {

        }
    }
}
