/*
 * Holds the data for one special move. This covers its key, a move string, fail timing and the
 * names of modifier groups for success, fail and timed outcomes on self and target. It also holds
 * per-action and lookup maps.
 */
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct SpecialMoveObject
    {
        public string Key { get; set; }
        public string Moves { get; set; }
        public bool ShowFailAnim { get; set; }
        public float TimeToFailDelay { get; set; }
        public string SuccessMoveSelfModsGroup { get; set; }
        public string SuccessMoveTargetModsGroup { get; set; }
        public string FailMoveSelfModsGroup { get; set; }
        public string FailMoveTargetModsGroup { get; set; }
        public string TimeMoveSelfModsGroup { get; set; }
        public string TimeMoveTargetModsGroup { get; set; }

        public string SuccessSelfModsGroup { get; set; }
        public string SuccessTargetModsGroup { get; set; }
        /// <summary>
        /// Dictionary fields, so copies of this struct share the same dictionaries.
        /// </summary>
        public Dictionary<string, string> MoveModGroup;
        public Dictionary<string, string> SuccessLookupModGroup;
        public bool LookupDisableAttack { get; set; }
        public string DropDotSuccessMove { get; set; }

        /// <summary>
        /// Returns null both when there is no map and when the action is absent, so a null result
        /// does not tell the two apart.
        /// </summary>
        public string GetMoveActionModGroup(string moveAction)
        {
            if (MoveModGroup == null)
                return null;

            if (!MoveModGroup.ContainsKey(moveAction))
                return null;

            return MoveModGroup[moveAction];
        }

        public override string ToString()
        {
            return "Key: " + Key + ", " + "TimeDelay: " + TimeToFailDelay + ", " + "Moves: " + Moves;
        }
    }
}
