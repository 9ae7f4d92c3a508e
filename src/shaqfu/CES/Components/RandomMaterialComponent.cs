/*
 * Reads random-material settings from parameter groups into a dictionary keyed by group name, with
 * one RandomMaterialObject per group. Each object holds a socket, the material property names to
 * affect, a RANDOM_MATERIAL_TYPE, two counts and min/max bounds for each color channel. Defaults
 * are filled in wherever a parameter is missing.
 */
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;

namespace com.lordazo.shaqfu.CES.Components
{
    /// <summary>
    /// Plain value holder; each channel bound is an int and is -1 when the parameter group omits
    /// it.
    /// </summary>
    public struct RandomMaterialObject
    {
        public string Socket { get; set; }
        public string[] PropertyNames { get; set; }
        public RANDOM_MATERIAL_TYPE RandomType { get; set; }
        public int CountX { get; set; }
        public int CountY { get; set; }
        public int RedMin { get; set; }
        public int RedMax { get; set; }
        public int GreenMin { get; set; }
        public int GreenMax { get; set; }
        public int BlueMin { get; set; }
        public int BlueMax { get; set; }
        public int AlphaMin { get; set; }
        public int AlphaMax { get; set; }
    }

    public struct RandomMaterialComponent : IParamGroupComponent
    {
        public Dictionary<string, RandomMaterialObject> materials;

        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            // The dictionary is kept across calls, so running setup again with a group name
            // already present makes materials.Add throw.
            if (materials == null)
            {
                materials = new Dictionary<string, RandomMaterialObject>();
            }

            Dictionary<string, string> paramMap = new Dictionary<string, string>();

            foreach (var paramGroup in paramGroups)
            {
                if (paramGroup.parameters != null)
                {
                    for (int index = 0; index < paramGroup.parameters.Length; index++)
                    {
                        ParameterValueSL param = paramGroup.parameters[index];
                        paramMap.Add(param.name, param.GetString);
                    }
                }

                // Only propertyNames is required; without it the indexer throws. Its value is
                // split on commas and semicolons alike, so "color,tint;emission" gives three
                // names. type is upper-cased before Enum.Parse, so "unique" matches UNIQUE, and an
                // unknown name throws. When type is absent the result is UNIQUE. CountX and CountY
                // default to 4 and 1.
                RandomMaterialObject obj = new RandomMaterialObject
                {
                    Socket = paramMap.ContainsKey("socket") ? paramMap["socket"] : null,
                    PropertyNames = paramMap["propertyNames"].Split(new char[] { ',', ';' }),
                    RandomType = paramMap.ContainsKey("type")
                        ? (RANDOM_MATERIAL_TYPE) Enum.Parse(typeof(RANDOM_MATERIAL_TYPE), paramMap["type"].ToUpper())
                        : RANDOM_MATERIAL_TYPE.UNIQUE,
                    CountX = paramMap.ContainsKey("countX") ? int.Parse(paramMap["countX"]) : 4,
                    CountY = paramMap.ContainsKey("countY") ? int.Parse(paramMap["countY"]) : 1,
                    RedMin = paramMap.ContainsKey("redMin") ? int.Parse(paramMap["redMin"]) : -1,
                    RedMax = paramMap.ContainsKey("redMax") ? int.Parse(paramMap["redMax"]) : -1,
                    GreenMin = paramMap.ContainsKey("greenMin") ? int.Parse(paramMap["greenMin"]) : -1,
                    GreenMax = paramMap.ContainsKey("greenMax") ? int.Parse(paramMap["greenMax"]) : -1,
                    BlueMin = paramMap.ContainsKey("blueMin") ? int.Parse(paramMap["blueMin"]) : -1,
                    BlueMax = paramMap.ContainsKey("blueMax") ? int.Parse(paramMap["blueMax"]) : -1,
                    AlphaMin = paramMap.ContainsKey("alphaMin") ? int.Parse(paramMap["alphaMin"]) : -1,
                    AlphaMax = paramMap.ContainsKey("alphaMax") ? int.Parse(paramMap["alphaMax"]) : -1,
                };

                materials.Add(paramGroup.name, obj);
                // Cleared after each group so missing parameters fall back to defaults, not to the
                // previous group's values.
                paramMap.Clear();
            }
        }

    }
}
