/*
 * Picks a replacement attack order at random and exposes the entities queued for context actions.
 * SetupParamGroups reads every replaceFastAttack group into a weight per attack order, then scales
 * the weights so they sum to 1. GetOrder first passes a replaceChance roll and then picks an order
 * by those cumulative weights. The properties at the end read only the first entry of each entity
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;

using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Utils.Vectors;
using com.lordazo.shaqfu.CES.Structs;
using com.lordazo.shaqfu.Utils.Collections;

using System.Linq;
using System.Globalization;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct ContextActionComponent : IParamGroupComponent
    {
        public float replaceHealthThreshold;
        public float replaceChance;
        public string[] targetNames;
        public string collectorName;

        public Dictionary<string, float> ReplaceOrders { get; set; }
        public ReuseList<SimpleKeyValue<int, string>> Entities { get; set; }
        public ReuseList<SimpleKeyValue<int, string>> FinisherEntities { get; set; }
        public string ReplaceOrder { get; set; }

        /// <summary>
        /// Each replaceFastAttack group must have attackOrder. A missing key throws, and so does a
        /// repeated order, because Dictionary.Add rejects duplicates. attackWeight defaults to 0.
        /// The dictionary is not cleared here, so a second call adds to the first.
        /// </summary>
        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            var capture = new Dictionary<string, string>();
            foreach (var groupParam in paramGroups)
            {
                if (groupParam.name == "replaceFastAttack")
                {
                    capture.Clear();
                    if (groupParam.parameters != null)
                    {
                        foreach (var param in groupParam.parameters)
                        {
                            capture.Add(param.name, param.GetString);
                        }
                        if (ReplaceOrders == null)
                        {
                            ReplaceOrders = new Dictionary<string, float>();
                        }
                        ReplaceOrders.Add(capture["attackOrder"], capture.ContainsKey("attackWeight") ? float.Parse(capture["attackWeight"], CultureInfo.InvariantCulture) : 0f);
                        capture.Clear();
                    }
                }
            }
            // The weights are normalised to fractions of their sum. For example, weights 1 and 3
            // become 0.25 and 0.75.
            if (ReplaceOrders != null)
            {
                var total = 0f;
                foreach (var pair in ReplaceOrders)
                {
                    total += pair.Value;
                }
                var keys = ReplaceOrders.Keys;
                for (var i = 0; i < keys.Count; i++)
                {
                    ReplaceOrders[keys.ElementAt(i)] /= total;
                }
            }
        }

        public string GetOrder()
        {
            // The first roll gates the whole pick. With replaceChance 0.3, a roll above 0.3
            // returns null.
            if (ReplaceOrders == null || ReplaceOrders.Count <= 0 || UnityEngine.Random.value > replaceChance)
                return null;
            var roll = UnityEngine.Random.value;
            var value = 0f;
            // Weights are summed in dictionary order. With 0.25 and 0.75, a roll of 0.6 passes the
            // first entry and stops at the second, whose sum is 1.0.
            foreach (var pair in ReplaceOrders)
            {
                value += pair.Value;
                if (roll <= value)
                {
                    return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Each of these reads only index 0 and falls back to -1 or null when its list is missing
        /// or empty.
        /// </summary>
        public bool HasEntities => Entities != null && Entities.Total > 0;
        public int TargetEntityIndex => HasEntities ? Entities[0].Key : -1;
        public string BattleOrder => HasEntities ? Entities[0].Value : null;
        public bool HasFinisherEntities => FinisherEntities != null && FinisherEntities.Total > 0;
        public int TargetFinisherEntityIndex => HasFinisherEntities ? FinisherEntities[0].Key : -1;
        public string FinisherBattleOrder => HasFinisherEntities ? FinisherEntities[0].Value : null;
    }
}
