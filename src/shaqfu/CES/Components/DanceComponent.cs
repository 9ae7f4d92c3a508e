/*
 * Holds a dance sequence built from configured text. ApplyDefault resets the run state and parses
 * three raw string arrays, but only when their dictionaries are still null. Patterns map a key to
 * timed DanceActions, and the mod arrays map one name to another. GetActionsQueue then walks
 * danceSequence and copies each named pattern's actions into DanceActionQueue, each stamped with a
 * start time. The time counts up from startDelay by each action's delay.
 */
using System;
using System.Collections.Generic;

using com.lordazo.DRAROLOR.CES.Components;

using System.Globalization;

namespace com.lordazo.shaqfu.CES.Components
{
    public class DanceAction
    {
        public string Name { get; set; } // visual
        public string InputOrder { get; set; } // in raw
        public float Delay { get; set; } // in raw
        public float Timeline { get; set; }

        /// <summary>
        /// The copy restarts Timeline at 0. GetActionsQueue stamps its own times on copies, so the
        /// shared pattern lists are never changed.
        /// </summary>
        public DanceAction GetCopy()
        {
            return new DanceAction() { Delay = Delay, Name = Name, InputOrder = InputOrder, Timeline = 0 };
        }
    }

    public struct DanceComponent : IDefaultValueComponent, IResetableComponent
    {
        public float normalGap;
        public float perfectGap;

        public int normalScore;
        public int perfectScore;

        public float startDelay;

        public string[] dancePatterns;
        public string[] danceSequence;
        public string[] successMoveMods;
        public string[] failMoveMods;

        public float hudSpeed;
        public float visibleTime;

        public bool isEnemy;
        public string danceSphereLookupName;
        public string danceSphereEvent;

        public Dictionary<string, List<DanceAction>> DancePatternsDict { get; set; }
        public Queue<DanceAction> DanceActionQueue { get; set; }

        public float CurrentTime { get; set; }
        public string InputOrder { get; set; }
        public int CurrentScore { get; set; }

        public Dictionary<string, string> MapSuccessMods;
        public Dictionary<string, string> MapFailMods;

        /// <summary>
        /// Parsing happens only while the target dictionary is null. Repeated calls reuse what was
        /// parsed before, while the score, time and input are reset each time.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1)
        {
            CurrentTime = 0;
            CurrentScore = 0;
            InputOrder = null;

            if (DancePatternsDict == null)
            {
                ParseRawPatterns();
            }

            if (MapSuccessMods == null)
            {
                ParseRawSuccessMods();
            }

            if (MapFailMods == null)
            {
                ParseRawFailMods();
            }

            Reset();
        }

        private void ParseRawFailMods()
        {
            if (failMoveMods == null)
            {
                return;
            }

            MapFailMods = new Dictionary<string, string>();
            foreach (var mod in failMoveMods)
            {
                // Each entry is read as "from:to". Entries without a ':' are skipped, and a
                // repeated "from" makes Dictionary.Add throw.
                var parts = mod.Split(new char[] { ':' });
                if (parts.Length < 2)
                {
                    continue;
                }

                MapFailMods.Add(parts[0], parts[1]);
            }
        }

        private void ParseRawSuccessMods()
        {
            if (successMoveMods == null)
            {
                return;
            }

            MapSuccessMods = new Dictionary<string, string>();
            foreach (var mod in successMoveMods)
            {
                // As with the fail mods, "a:b:c" maps a to b and the part after the second ':' is
                // ignored.
                var parts = mod.Split(new char[] { ':' });
                if (parts.Length < 2)
                {
                    continue;
                }

                MapSuccessMods.Add(parts[0], parts[1]);
            }
        }

        /// <summary>
        /// Each pattern reads "key#Action:delay;Action:delay". For example,
        /// "intro#Attack:0.5;Dash:1" gives key intro with Attack (delay 0.5, name A) and Dash
        /// (delay 1, name Q). Entries without '#' and actions without ':' are skipped.
        /// dancePatterns must be non-null, and a repeated key throws.
        /// </summary>
        private void ParseRawPatterns(char keyDelim = '#', char actionDelim = ';')
        {
            DancePatternsDict = new Dictionary<string, List<DanceAction>>();
            foreach (var pattern in dancePatterns)
            {
                var keyValue = pattern.Split(new char[] { keyDelim });
                if (keyValue.Length < 2)
                {
                    continue;
                }

                var patternRaw = keyValue[1].Split(new char[] { actionDelim });

                var danceActionList = new List<DanceAction>(patternRaw.Length);
                foreach (var action in patternRaw)
                {
                    var actionValues = action.Split(new char[] { ':' });
                    if (actionValues.Length < 2)
                    {
                        continue;
                    }

                    var danceAction = new DanceAction
                    {
                        InputOrder = actionValues[0],
                        Delay = float.Parse(actionValues[1], CultureInfo.InvariantCulture)
                    };

                    // An input order outside these five leaves Name null.
                    if (danceAction.InputOrder == "Attack")
                    {
                        danceAction.Name = "A";
                    }
                    else if (danceAction.InputOrder == "PowerAttack")
                    {
                        danceAction.Name = "D";
                    }
                    else if (danceAction.InputOrder == "ContextAttack")
                    {
                        danceAction.Name = "W";
                    }
                    else if (danceAction.InputOrder == "SuperAttack")
                    {
                        danceAction.Name = "S";
                    }
                    else if (danceAction.InputOrder == "Dash")
                    {
                        danceAction.Name = "Q";
                    }

                    danceActionList.Add(danceAction);
                }

                DancePatternsDict.Add(keyValue[0], danceActionList);
            }
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Sequence keys with no matching pattern are skipped. For example, with startDelay 2 and
        /// delays 0.5 and 1, the timelines are 2 and 2.5, and the next pattern starts at 3.5.
        /// Nothing is built if the patterns were never parsed.
        /// </summary>
        public void GetActionsQueue()
        {
            if (DancePatternsDict == null)
            {
                return;
            }

            DanceActionQueue = new Queue<DanceAction>();
            var timeCount = startDelay;
            foreach(var dancePatternKey in danceSequence)
            {
                if(DancePatternsDict.ContainsKey(dancePatternKey) == false)
                {
                    continue;
                }

                var dancePattern = DancePatternsDict[dancePatternKey];
                foreach(var dancePattenActions in dancePattern)
                {
                    var newAction = dancePattenActions.GetCopy();
                    newAction.Timeline = timeCount;
                    timeCount += newAction.Delay;
                    DanceActionQueue.Enqueue(newAction);
                }
            }
        }
    }
}
