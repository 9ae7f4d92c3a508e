/*
 * Builds a table of special moves from parameter groups and tracks the move in progress.
 * SetupParamGroups reads each group's parameters into a name-to-string map, with two names going
 * to a name-to-array map instead. It turns each group into a SpecialMoveObject and stores it under
 * that group's "key" value. CurrentSpecialMoveKey selects an entry. SetMoveQueue and SetFailTimer
 * copy that entry's move list and fail delay into the running state, and GetCurrentMoveObject
 * returns the entry. Clear, which ApplyDefault also runs, resets the running state but leaves the
 * table in place.
 */
#region using directives

using System.Collections.Generic;
using System.Globalization;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Interface;

#endregion

namespace com.lordazo.shaqfu.CES.Components {
    public struct SpecialMoveComponent : IParamGroupComponent, IDefaultValueComponent {
        public float successAnimationDelay;
        public float timeAnimationDelay;
        /// <summary>
        /// Created by SetupParamGroups when missing. The lookup methods below call ContainsKey on
        /// it, so they need SetupParamGroups to have run first, or they throw
        /// NullReferenceException.
        /// </summary>
        public Dictionary<string, SpecialMoveObject> moveDictionary;

        #region IParamGroupComponent implementation

        public void SetupParamGroups(ParametersGroupSL[] paramGroups) {
            // The table is only created when missing, so a second call adds to the same table. A
            // key that is already present makes Dictionary.Add throw when the entry is stored at
            // the end of the loop.
            if(moveDictionary == null) {
                moveDictionary = new Dictionary<string, SpecialMoveObject>();
            }
            foreach(ParametersGroupSL parametersGroup in paramGroups) {
                Dictionary<string, string> pDictionary =
                    new Dictionary<string, string>();
                // Both maps are new for each group. A parameter name repeated within one group
                // makes Add throw ArgumentException.
                Dictionary<string, string[]> pArrayDictionary = new Dictionary<string, string[]>();
                if(parametersGroup.parameters != null) {
                    foreach(ParameterValueSL value in parametersGroup.parameters) {
                        // These two names carry arrays of "group:priority" strings, which are
                        // split further down. Every other parameter is kept as one string.
                        if(value.name == "moveModGroup" || value.name == "successLookupModGroup") {
                            pArrayDictionary.Add(value.name,
                                value.GetStringArray);
                        } else {
                            pDictionary.Add(value.name,
                                value.GetString);
                        }
                    }
                }

                // "key" and "moves" are required. The indexer throws KeyNotFoundException when
                // either is missing from the group.
                var obj = new SpecialMoveObject {
                    Key = pDictionary["key"],
                    Moves = pDictionary["moves"]
                };

                if(pDictionary.ContainsKey("timeToFailDelay")) {
                    // Invariant culture makes "0.5" parse the same way whatever the machine's
                    // locale is. If the parameter is absent, the property is left as the
                    // initializer set it.
                    obj.TimeToFailDelay = float.Parse(pDictionary["timeToFailDelay"],
                        CultureInfo.InvariantCulture);
                }
                if(pDictionary.ContainsKey("showFailAnim")) {
                    // bool.Parse accepts "true" or "false" in any letter case and throws
                    // FormatException on any other text.
                    obj.ShowFailAnim = bool.Parse(pDictionary["showFailAnim"]);
                }
                if(pDictionary.ContainsKey("successMoveSelfModsGroup")) {
                    obj.SuccessMoveSelfModsGroup = pDictionary["successMoveSelfModsGroup"];
                }
                if(pDictionary.ContainsKey("successMoveTargetModsGroup")) {
                    obj.SuccessMoveTargetModsGroup = pDictionary["successMoveTargetModsGroup"];
                }

                if(pDictionary.ContainsKey("failMoveSelfModsGroup")) {
                    obj.FailMoveSelfModsGroup = pDictionary["failMoveSelfModsGroup"];
                }
                if(pDictionary.ContainsKey("failMoveTargetModsGroup")) {
                    obj.FailMoveTargetModsGroup = pDictionary["failMoveTargetModsGroup"];
                }

                if(pDictionary.ContainsKey("timeMoveSelfModsGroup")) {
                    obj.TimeMoveSelfModsGroup = pDictionary["timeMoveSelfModsGroup"];
                }
                if(pDictionary.ContainsKey("timeMoveTargetModsGroup")) {
                    obj.TimeMoveTargetModsGroup = pDictionary["timeMoveTargetModsGroup"];
                }

                if(pDictionary.ContainsKey("successSelfModsGroup")) {
                    obj.SuccessSelfModsGroup = pDictionary["successSelfModsGroup"];
                }
                if(pDictionary.ContainsKey("successTargetModsGroup")) {
                    obj.SuccessTargetModsGroup = pDictionary["successTargetModsGroup"];
                }
                // False when the parameter is absent, and the parsed value otherwise.
                obj.LookupDisableAttack = pDictionary.ContainsKey("lookupDisableAttack") &&
                                          bool.Parse(pDictionary["lookupDisableAttack"]);
                if(pArrayDictionary.ContainsKey("successLookupModGroup")) {
                    string[] modGroup = pArrayDictionary["successLookupModGroup"];
                    obj.SuccessLookupModGroup = new Dictionary<string, string>();
                    foreach(string s in modGroup) {
                        // "Jab:2" gives group "Jab" with priority "2". A string without a colon is
                        // skipped, and "a:b:c" keeps only "a" and "b". A repeated group name makes
                        // Add throw.
                        string[] parts = s.Split(':');
                        if(parts.Length < 2) {
                            continue;
                        }
                        string group = parts[0];
                        string priority = parts[1];
                        obj.SuccessLookupModGroup.Add(group, priority);
                    }
                }

                if(pArrayDictionary.ContainsKey("moveModGroup")) {
                    string[] modGroup = pArrayDictionary["moveModGroup"];
                    obj.MoveModGroup = new Dictionary<string, string>(modGroup.Length);
                    foreach(string s in modGroup) {
                        // Same "group:priority" splitting as for successLookupModGroup.
                        string[] parts = s.Split(':');
                        if(parts.Length < 2) {
                            continue;
                        }
                        string group = parts[0];
                        string priority = parts[1];
                        obj.MoveModGroup.Add(group, priority);
                    }
                }

                moveDictionary.Add(obj.Key, obj);

                pDictionary.Clear();
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Selects the table entry that SetMoveQueue, SetFailTimer and GetCurrentMoveObject read.
        /// </summary>
        public string CurrentSpecialMoveKey { get; set; }
        public Queue<string> MovesQueue { get; set; }

        public bool WaitForRelease { get; set; }

        public float FailTimer { get; set; }

        public float WaitDelay { get; set; }
        #endregion

        #region public methods

        public void SetMoveQueue() {
            // A null, empty or unknown key returns without touching MovesQueue, so any previous
            // queue stays as it was.
            if(string.IsNullOrEmpty(CurrentSpecialMoveKey)) {
                return;
            }
            if(!moveDictionary.ContainsKey(CurrentSpecialMoveKey)) {
                return;
            }
            // Steps are separated by ';'. "Left;Right;Punch" queues three steps in that order. A
            // trailing ';' adds an empty step.
            string[] moves = moveDictionary[CurrentSpecialMoveKey].Moves.Split(';');
            MovesQueue = new Queue<string>(moves.Length);
            foreach(string s in moves) {
                MovesQueue.Enqueue(s);
            }
        }

        public void SetFailTimer() {
            if(string.IsNullOrEmpty(CurrentSpecialMoveKey)) {
                return;
            }
            if(!moveDictionary.ContainsKey(CurrentSpecialMoveKey)) {
                return;
            }
            // Restarts the countdown from the entry's configured delay.
            FailTimer = moveDictionary[CurrentSpecialMoveKey].TimeToFailDelay;
        }

        public SpecialMoveObject GetCurrentMoveObject() {
            if(string.IsNullOrEmpty(CurrentSpecialMoveKey)) {
                // With no current entry, this returns the type's default value, and callers have
                // to check for that.
                return default(SpecialMoveObject);
            }
            if(!moveDictionary.ContainsKey(CurrentSpecialMoveKey)) {
                return default(SpecialMoveObject);
            }
            return moveDictionary[CurrentSpecialMoveKey];
        }
        #endregion

        /// <summary>
        /// entityIndex is not read; this just resets through Clear.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1) {
            Clear();
        }

        /// <summary>
        /// Only the per-move state is reset. moveDictionary and WaitForRelease keep their values.
        /// </summary>
        public void Clear() {
            CurrentSpecialMoveKey = null;
            MovesQueue = null;
            WaitDelay = 0;
            FailTimer = 0;
        }
    }
}
