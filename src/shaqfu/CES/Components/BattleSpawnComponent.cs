/*
 * Holds an entity's spawn settings and the events waiting to trigger them. SetupParamGroups turns
 * parameter groups named spawnObjects or spawnObjectsAtTarget into SpawnObject records and files
 * them, as arrays, under each record's event name. AddEvent and AddEventAtTarget record event
 * names, the latter paired with a target entity index. They do so only once the matching
 * dictionary has entries, so SetupParamGroups must run first. ClearEvents resets both event lists.
 * ApplyDefault creates the lists and resets the flags, but leaves the spawn dictionaries as they
 * are.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Linq;

using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Collections;
using com.lordazo.DRAROLOR.Utils.Vectors;
using com.lordazo.shaqfu.CES.Structs;
using com.lordazo.shaqfu.Utils.Collections;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct BattleSpawnComponent : IParamGroupComponent, IDefaultValueComponent
    {
        /// <summary>
        /// These constants are matched against each parameter group's name in SetupParamGroups.
        /// Groups with any other name are parsed and then dropped.
        /// </summary>
        public const string SPAWN_OBJECTS_GROUP = "spawnObjects";
        public const string SPAWN_OBJECTS_AT_TARGET_GROUP = "spawnObjectsAtTarget";

        /// <summary>
        /// The key is the spawn object's event name. Objects that have no "event" parameter are
        /// filed under the empty string.
        /// </summary>
        public Dictionary<string, SpawnObject[]> SpawnObjects;
        public Dictionary<string, SpawnObject[]> SpawnObjectsAtTarget;

        /// <summary>
        /// ApplyDefault creates this list empty. Nothing in this struct adds to it.
        /// </summary>
        public List<SpawnObject> ActiveSpawnObjects;

        public bool IsDirty { get; set; }
        /// <summary>
        /// Event names are stored once each: AddEvent skips a name that is already present.
        /// </summary>
        public ReuseList<string> Events { get; set; }
        public ReuseList<SimpleKeyValue<string, int>> EventsAtTarget { get; set; }

        public bool AutoDeactivate { get; set; }
        public float GlobalDeltaX { get; set; }

        public int ParentIndex { get; set; }
        public bool IsCreated { get; set; }
        public ReuseList<SimpleKeyValue<string, int>> DestroyDict { get; set; }

        /// <summary>
        /// Capacities for the three ReuseLists are passed as shown. ParentIndex starts at -1.
        /// SpawnObjects and SpawnObjectsAtTarget are not reset here, so settings from an earlier
        /// SetupParamGroups call survive.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1)
        {
            Events = new ReuseList<string>(32, 32);
            EventsAtTarget = new ReuseList<SimpleKeyValue<string, int>>(32, 32);
            DestroyDict = new ReuseList<SimpleKeyValue<string, int>>(4, 4);
            ActiveSpawnObjects = new List<SpawnObject>();
            ParentIndex = -1;
            IsDirty = false;
            AutoDeactivate = false;
            IsCreated = true;
        }

        public void AddEvent(string name)
        {
            // With no spawn settings the event is dropped, not queued. An event added before
            // SetupParamGroups has produced at least one entry is therefore lost.
            if (SpawnObjects == null || SpawnObjects.Count <= 0) {
                return;
            }

            // The list is created on first use, so this still works when ApplyDefault has not run.
            if (Events == null) {
                Events = new ReuseList<string>(32, 32);
            }

            // Adding the same name twice before ClearEvents still leaves a single entry.
            if (Events.Contains(name)) {
                return;
            }
            
            Events.Add(name);
        }

        public void AddEventAtTarget(string name, int entityIndex)
        {
            // This uses the same guard as AddEvent, but checks the at-target settings. Nothing is
            // recorded until SpawnObjectsAtTarget has entries.
            if (SpawnObjectsAtTarget == null || SpawnObjectsAtTarget.Count <= 0) {
                return;
            }

            if (EventsAtTarget == null) {
                EventsAtTarget = new ReuseList<SimpleKeyValue<string, int>>(32, 32);
            }

            // Unlike AddEvent, there is no duplicate check. The same name with two entity indices,
            // or even the same pair twice, gives two entries.
            EventsAtTarget.Add(new SimpleKeyValue<string, int>
                            {Key = name, Value = entityIndex});
        }

        /// <summary>
        /// Each group's parameters are copied into a name-to-string map, parsed into one
        /// SpawnObject, and appended to a per-event list. When all groups are read, the lists are
        /// turned into arrays. Every call replaces both dictionaries outright.
        /// </summary>
        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            var spawnDict = new Dictionary<string, List<SpawnObject>>();
            var spawnAtTargetDict = new Dictionary<string, List<SpawnObject>>();

            foreach(var paramGroup in paramGroups)
            {
                // A fresh map is built for each group. A parameter name that repeats within one
                // group makes Dictionary.Add throw ArgumentException.
                var raw = new Dictionary<string, string>();
                if (paramGroup.parameters != null)
                {
                    foreach(var p in paramGroup.parameters)
                    {
                        raw.Add(p.name, p.GetString);
                    }
                }

                // Chance defaults to 1 and is overwritten only when a "chance" parameter exists.
                // EntityName stays null when "entityName" is absent.
                var spawnObject = new SpawnObject
                {
                    EntityName = raw.ContainsKey("entityName") ? raw["entityName"] : null,
                    Chance = 1f
                };

                if (raw.ContainsKey("sequence"))
                {
                    // A value such as "a;b;c" becomes the three names a, b and c, kept in order.
                    // Empty parts between doubled separators are kept as empty strings.
                    var entityNames = raw["sequence"].Split(new char[] { ';' });
                    spawnObject.EntitySequence = new ListWithCounter<string>();
                    spawnObject.EntitySequence.AddRange(entityNames);
                }

                // The empty string stands in for a missing event because this value later becomes
                // a dictionary key, and a null key would throw.
                if (raw.ContainsKey("event")) {
                    spawnObject.Event = raw["event"];
                } else {
                    spawnObject.Event = string.Empty;
                }

                if (raw.ContainsKey("eventDestroy")) {
                    spawnObject.EventDestroy = raw["eventDestroy"];
                } else {
                    spawnObject.EventDestroy = string.Empty;
                }

                if (raw.ContainsKey("startTimer"))
                {
                    // Invariant culture makes "0.5" parse the same on every system locale.
                    // Malformed text throws FormatException and aborts the whole setup.
                    spawnObject.StartTimer = float.Parse(raw["startTimer"], CultureInfo.InvariantCulture);
                }

                if (raw.ContainsKey("chance"))
                {
                    spawnObject.Chance = float.Parse(raw["chance"], CultureInfo.InvariantCulture);
                }

                if (raw.ContainsKey("autoAim"))
                {
                    // bool.Parse accepts "true" or "false" in any letter case. Any other text
                    // throws FormatException.
                    spawnObject.autoAim = bool.Parse(raw["autoAim"]);
                }

                if (raw.ContainsKey("aimLookup"))
                {
                    spawnObject.aimLookup = raw["aimLookup"];
                }

                if (raw.ContainsKey("onGround"))
                {
                    spawnObject.onGround = bool.Parse(raw["onGround"]);
                }

                if (raw.ContainsKey("autoFlip"))
                {
                    spawnObject.autoFlip = bool.Parse(raw["autoFlip"]);
                }

                if (raw.ContainsKey("copyRotation"))
                {
                    spawnObject.copyRotation = bool.Parse(raw["copyRotation"]);
                }

                if (raw.ContainsKey("dx"))
                {
                    spawnObject.Dx = float.Parse(raw["dx"], CultureInfo.InvariantCulture);
                }

                if (raw.ContainsKey("dy"))
                {
                    spawnObject.Dy = float.Parse(raw["dy"], CultureInfo.InvariantCulture);
                }

                if (raw.ContainsKey("dz"))
                {
                    spawnObject.Dz = float.Parse(raw["dz"], CultureInfo.InvariantCulture);
                }

                if (raw.ContainsKey("socketName"))
                {
                    spawnObject.socketName = raw["socketName"];
                }

                if (raw.ContainsKey("socketParent"))
                {
                    spawnObject.socketParent = raw["socketParent"];
                }

                if (raw.ContainsKey("dyRandom"))
                {
                    spawnObject.DyRandom = float.Parse(raw["dyRandom"], CultureInfo.InvariantCulture);
                }

                if (raw.ContainsKey("setParent"))
                {
                    spawnObject.setParent = bool.Parse(raw["setParent"]);
                }

                if (raw.ContainsKey("setLookupName"))
                {
                    spawnObject.setLookupName = raw["setLookupName"];
                }

                if (raw.ContainsKey("selfRotation"))
                {
                    spawnObject.selfRotation = raw["selfRotation"];
                }

                if (raw.ContainsKey("modGroup"))
                {
                    spawnObject.modGroup = raw["modGroup"];
                }

                if (raw.ContainsKey("parentModGroup"))
                {
                    spawnObject.parentModGroup = raw["parentModGroup"];
                }

                if (raw.ContainsKey("hide"))
                {
                    spawnObject.hide = bool.Parse(raw["hide"]);
                }

                // When the parameter is absent, this is false.
                spawnObject.actorShouldNotIncreaseDeadCount = raw.ContainsKey("actorShouldNotIncreaseDeadCount") && bool.Parse(raw["actorShouldNotIncreaseDeadCount"]);

                // These six keys go into the OptionalFloats map only when they are present. Absent
                // ones get no entry at all rather than a zero.
                AddOptinalFloat(raw, "xMin", spawnObject);
                AddOptinalFloat(raw, "xMax", spawnObject);
                AddOptinalFloat(raw, "localXRandom", spawnObject);
                AddOptinalFloat(raw, "zMin", spawnObject);
                AddOptinalFloat(raw, "zMax", spawnObject);
                AddOptinalFloat(raw, "localZRandom", spawnObject);

                switch (paramGroup.name)
                {
                case SPAWN_OBJECTS_GROUP:
                    // For example, two spawnObjects groups with event "hit" and one with no event
                    // give the lists "hit" → 2 objects and "" → 1 object.
                    if (!spawnDict.ContainsKey(spawnObject.Event))
                    {
                        spawnDict.Add(spawnObject.Event, new List<SpawnObject>());
                    }

                    spawnDict[spawnObject.Event].Add(spawnObject);
                    break;

                case SPAWN_OBJECTS_AT_TARGET_GROUP:
                    if (!spawnAtTargetDict.ContainsKey(spawnObject.Event))
                    {
                        spawnAtTargetDict.Add(spawnObject.Event, new List<SpawnObject>());
                    }

                    spawnAtTargetDict[spawnObject.Event].Add(spawnObject);
                    break;
                }

                raw.Clear();
            }

            // transferir dicts de listas para dicts de arrays
            SpawnObjects = new Dictionary<string, SpawnObject[]>();
            // Both dictionaries are always assigned, even when there were no matching groups.
            // Callers then see empty dictionaries rather than null, and AddEvent's Count check
            // works.
            if (spawnDict.Count > 0)
            {
                foreach (var pair in spawnDict)
                {
                    SpawnObjects.Add(pair.Key, pair.Value.ToArray());
                }
            }

            SpawnObjectsAtTarget = new Dictionary<string, SpawnObject[]>();
            if (spawnAtTargetDict.Count > 0)
            {
                foreach (var pair in spawnAtTargetDict)
                {
                    SpawnObjectsAtTarget.Add(pair.Key, pair.Value.ToArray());
                }
            }
        }

        /// <summary>
        /// Either list is recreated if it is null, so ClearIndexes can be called before any event
        /// has been added.
        /// </summary>
        public void ClearEvents()
        {
            if (Events == null)
            {
                Events = new ReuseList<string>(32, 32);
            }

            Events.ClearIndexes();

            if (EventsAtTarget == null)
            {
                EventsAtTarget = new ReuseList<SimpleKeyValue<string, int>>(32, 32);
            }

            EventsAtTarget.ClearIndexes();
        }

        /// <summary>
        /// The float is added only when the key is present, and the map is created on first use. A
        /// second Add for the same key would throw, so each key is passed once per spawn object.
        /// </summary>
        void AddOptinalFloat(IDictionary<string, string> dict, string param, SpawnObject item)
        {
            if (dict.ContainsKey(param) == false) {
                return;
            }

            if (item.OptionalFloats == null) {
                item.OptionalFloats = new Dictionary<string, float>();
            }

            item.OptionalFloats.Add(param, float.Parse(dict[param], CultureInfo.InvariantCulture));
        }
    }
}
