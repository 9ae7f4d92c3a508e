/*
 * Describes a mod: IMod exposes its name, type, timing, chance and string-keyed value tables, and
 * DelayedModWrapper pairs a mod waiting to start with its own Time, StartAfter name and copies of
 * a rotate target, float value and vector. Those copies mirror the kinds that IMod returns from
 * GetConfigRotateTarget and GetConfigFloatValue, and ModStructLite in this namespace's Structs
 * carries the same three copies without Time and StartAfter. ModParams holds string constants such
 * as "damage", "time" and "startAfter".
 */
using com.lordazo.shaqfu.CES.Structs;
using System.Collections.Generic;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components.Mods {
    /// <summary>
    /// Being a struct, the wrapper is copied on assignment, so changing Time or a copied value in
    /// one copy leaves the others unchanged, while DelayedMod in every copy still refers to the
    /// same mod object.
    /// </summary>
    public struct DelayedModWrapper
    {
        public float Time;
        public IMod DelayedMod;
        public string StartAfter;
        public string rotateTargetCopy;
        public float floatValueCopy;
        public Vector3 vectorCopy;
    }

    /// <summary>
    /// Name, ModType, Time and Chance are read-only here, while every table property has a setter,
    /// so a caller can swap a whole dictionary rather than edit entries.
    /// </summary>
    public interface IMod
	{
		string Name { get; }
		string ModType { get; }
		float Time { get; }
        /// <summary>
        /// Reading a missing key through the Dictionary indexer throws KeyNotFoundException, so
        /// optional entries need TryGetValue or ContainsKey.
        /// </summary>
        Dictionary<string, string> StringValues { get; set; }
        Dictionary<string, bool> BoolValues { get; set; }
        Dictionary<string, float> FloatValues { get; set; }
        Dictionary<string, List<string>> StringListValues { get; set; }
        /// <summary>
        /// Two-level table: an outer string key leading to an inner string-to-float map.
        /// </summary>
        Dictionary<string, Dictionary<string, float>> FloatDictionary { get; set; }
        float Chance { get;}
        /// <summary>
        /// StartTimer and StartAfter are settable, unlike Time and Chance.
        /// </summary>
        float StartTimer { get; set; }
		string StartAfter { get; set; }

        string GetConfigValue();
        float GetConfigFloatValue();
        string GetConfigRotateTarget();

        Dictionary<string, int> MecanimInt { get; set; }
        Dictionary<string, float> AddResists { get; set; }
        Dictionary<string, float> ChangeCheckResists { get; set; }
        bool IsDelayed();
        Dictionary<string, int> CameraInt { get; set; }
    }

    /// <summary>
    /// These are const strings, so their values are compiled into each caller; changing one reaches
    /// other assemblies only after they are rebuilt.
    /// </summary>
    public static class ModParams
    {
        /// <summary>
        /// Under a default Dictionary comparer keys match case-sensitively, so "startAfter" and
        /// "StartAfter" are different keys.
        /// </summary>
        public const string PARAM_DAMAGE = "damage";
        public const string PARAM_ENERGY = "energy";
        public const string PARAM_SET_MANA = "setMana";
        public const string PARAM_ADD_MANA = "addMana";
        public const string PARAM_IS_GLOBAL_MANA_POOL = "isGlobalManaPool";
        public const string PARAM_COOLDOWN_GROUP = "cooldownGroup";
        public const string PARAM_COOLDOWN_MIN = "cooldownMin";
        public const string PARAM_COOLDOWN_MAX = "cooldownMax";

        public const string PARAM_VALUE = "value";
        public const string PARAM_MOD_TYPE = "modType";
        public const string PARAM_NAME = "name";
        public const string PARAM_TIME = "time";

        public const string PARAM_MECANIM_BOOL = "mecanimBool";
        public const string PARAM_MECANIM_INT = "mecanimInt";
        public const string PARAM_MECANIM_START_TRIGGER = "mecanimStartTrigger";
        public const string PARAM_MECANIM_END_TRIGGER = "mecanimEndTrigger";
        public const string PARAM_CAMERA_BOOL = "cameraBool";
        public const string PARAM_CAMERA_INT = "cameraInt";
        public const string PARAM_CAMERA_START_TRIGGER = "cameraStartTrigger";
        public const string PARAM_CAMERA_END_TRIGGER = "cameraEndTrigger";
        public const string PARAM_HUD_START_TRIGGER = "hudStartTrigger";
        public const string PARAM_HUD_END_TRIGGER = "hudEndTrigger";
        public const string PARAM_HUD_BOOL = "hudBool";
        public const string PARAM_SOUND_TRIGGERS = "soundTriggers";
        public const string PARAM_REMOVE_MODS = "removeMods";
        public const string PARAM_SET_TIME_MODS = "setTimeMods";
		public const string PARAM_MECANIM_FLOAT = "mecanimFloat";
		public const string PARAM_DEPEND_MODS = "dependMods";
        public const string PARAM_REMOVE_TYPES = "removeTypes";
        public const string PARAM_BLOCKING_TYPES = "blockingTypes";
        public const string PARAM_CHANCE = "chance";
        public const string PARAM_FLOAT_VALUE = "floatValue";
        public const string PARAM_ATTACK = "attack";
        public const string PARAM_ALERT = "alert";
        public const string PARAM_ROTATE_TARGET = "rotateTarget";
        public const string PARAM_ACCEPT_ROTATION = "acceptRotation";
        public const string PARAM_SELF_ROTATION = "selfRotation";
        public const string PARAM_IS_INTERACTIVE = "isInteractive";
        public const string PARAM_IS_CONTINUOUS = "isContinuous";
        public const string PARAM_IS_UNIQUE = "isUnique";
        public const string PARAM_BLOCK_ALL = "blockAll";
        public const string PARAM_TARGET_NAMES = "targetNames";
        public const string PARAM_START_TIMER = "startTimer";
        public const string PARAM_START_AFTER = "startAfter";
		public const string PARAM_ENEMIES_IN_CAMERA = "enemiesInCamera";
        public const string PARAM_ADD_RESISTS = "addResists";
        public const string PARAM_CHANGE_CHECK_RESISTS = "changeCheckResists";
        public const string PARAM_UPDATE_SOUND = "updateSound";
        public const string PARAM_CAMERA_AUTOFOCUS = "cameraAutoFocus";
        public const string PARAM_LOOKUP_NAME = "lookupName";

        public const string SOUND_GROP_NAME = "sounds";
		public const string PARAM_SPAWN_EVENT = "spawnEvent";
		public const string PARAM_REMOVE_AFTER = "removeAfter";
		public const string PARAM_PREVENT_LOOT_GENERATION = "preventLootGeneration";
		public const string PARAM_PREVENT_DEATH_EVENT = "preventDeathEvent";
        public const string PARAM_STATS_API = "statsAPI";
    }
}
