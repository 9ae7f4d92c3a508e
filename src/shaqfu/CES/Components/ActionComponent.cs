/*
 * Cutscene or action data for an entity. Configured fields and parameter groups are read by
 * SetupParamGroups into TeleportTo and HintText. DependMods collects mod names per target actor,
 * and IsCompleted reports whether they are all gone and nothing is dirty. ApplyDefault resets only
 * the runtime state. Being a struct, calls on a copy change only that copy.
 */
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Utils.Vectors;
using com.lordazo.shaqfu.CES.Components.Mods;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct ActionComponent : IParamGroupComponent, IDefaultValueComponent
    {
        public string cameraPosition;
        public string cameraTarget;
        public string movie;
        public string showStripes;
        public float stripesDelay;
        public string dialogue;// имя диалога
        public bool killAll;
        public string themeName;
        public bool dontShowCutsceneHUD;
        public string alert;
        /// <summary>
        /// Hint texts keyed by the float parsed from each parameter name, kept in ascending key
        /// order.
        /// </summary>
        public SortedDictionary<float, string> HintText;
        /// <summary>
        /// Target actor index mapped to the names of mods that must finish before the action counts
        /// as completed.
        /// </summary>
        public Dictionary<int, List<string>> DependMods;
        public bool forceShowHud;
        public Dictionary<string, Vector3> TeleportTo;

        public float Timer { get; set; }
        public int HintIndex { get; set; }
        public bool IsDirty { get; set; }

        /// <summary>
        /// True only when there are no pending dependent mods (a null or empty map) and IsDirty is
        /// false.
        /// </summary>
        public bool IsCompleted()
        {
            return (DependMods == null || DependMods.Count <= 0) && !IsDirty;
        }

        /// <summary>
        /// Clears the runtime state only. Configured fields, TeleportTo and HintText are kept, and
        /// entityIndex is not used.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1)
        {
            IsDirty = false;
            DependMods = null;
            Timer = 0;
            HintIndex = 0;
        }

        /// <summary>
        /// Creates the map and the per-actor list on first use. Only mod.Name is stored, and the
        /// same name can be added more than once.
        /// </summary>
        public void AddDependMod( int targetActorIndex, IMod mod )
        {
            if ( DependMods == null )
            {
                DependMods = new Dictionary<int, List<string>>();
            }

            if ( !DependMods.ContainsKey( targetActorIndex ) )
            {
                DependMods.Add( targetActorIndex, new List<string>() );
            }

            DependMods[targetActorIndex].Add( mod.Name );
        }

        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            if ( TeleportTo == null )
            {
                TeleportTo = new Dictionary<string, Vector3>();
            }

            // Holds one group's name/value pairs at a time. Add throws if a group repeats a
            // parameter name.
            Dictionary<string, string> grpDict = new Dictionary<string, string>();

            foreach ( var paramGroup in paramGroups )
            {
                if ( paramGroup.parameters != null )
                {
                    foreach ( var param in paramGroup.parameters )
                    {
                        grpDict.Add( param.name, param.GetString );
                    }
                }

                switch ( paramGroup.name )
                {
                    case "teleportTo":
                        // Needs "lookupName" and "position" in the group, or the lookup throws. A
                        // repeated lookupName throws on Add. Positions use the ';'-separated form
                        // of ParseStrToVec3.
                        TeleportTo.Add( grpDict["lookupName"], VectorUtils.ParseStrToVec3( grpDict["position"], ';' ) );
                        break;
                    case "hintTexts":
                        // Each hintTexts group replaces HintText, and every parameter name must
                        // parse as a float.
                        HintText = new SortedDictionary<float, string>();
                        foreach (var pair in grpDict)
                        {
                            HintText.Add( float.Parse(pair.Key, CultureInfo.InvariantCulture), pair.Value );
                        }
                        break;
                }

                // Emptied after each group so the next one starts from empty.
                grpDict.Clear();
            }
        }
    }
}
