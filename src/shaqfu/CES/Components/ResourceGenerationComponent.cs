/*
 * Reads resource-generation rules from parameter groups. Each group yields one
 * ResourceGenerationObject with a key, an amount, an optional target pool, a generation type, a
 * filter type and an optional filter list. That object is appended to the list stored under the
 * group's name. The component also carries a list of ResourceDirtyFlag entries and a target entity
 * index; ApplyDefault and Reset set these to null and -1 and leave groupDictionary intact.
 */
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.shaqfu.Extensions;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct ResourceGenerationObject
    {
        public string Key { get; set; }
        public int Amount { get; set; }
        public ResourceGenerationType GenerationType { get; set; }
        public List<string> FilterList { get; set; }
        public ResourceGenerationFilterType FilterType { get; set; }
        public string TargetManaPool { get; set; }

        /// <summary>
        /// Leaves out FilterList and FilterType.
        /// </summary>
        public override string ToString()
        {
            return "Key: " + Key + ", " + "Amount: " + Amount + ", " + "TargetManaPool: " + TargetManaPool + ", " + "type: " + GenerationType;
        }
    }

    public struct ResourceGenerationComponent : IParamGroupComponent, IDefaultValueComponent, IResetableComponent
    {
        public const string TARGET_GLOBAL = "global";
        public const string TARGET_ENTITY = "entity";

        public Dictionary<string, List<ResourceGenerationObject>> groupDictionary; // lookupGroupName => values

        public void ApplyDefault(int entityIndex = -1)
        {
            // Only runtime state is reset here; parsed rules survive, so defaults can be applied
            // repeatedly without re-reading parameters.
            TargetEntityIndex = -1;
            DirtyFlags = null;
        }

        public void Reset()
        {
            ApplyDefault();
        }

        public void AddDirtyFlag(ResourceDirtyFlag dirtyFlag)
        {
            // The list is made on the first flag after each reset, because ApplyDefault sets it to
            // null.
            if (DirtyFlags == null)
            {
                DirtyFlags = new List<ResourceDirtyFlag>();
            }

            DirtyFlags.Add(dirtyFlag);
        }

        public List<ResourceDirtyFlag> DirtyFlags;
        public int TargetEntityIndex;

        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            if (groupDictionary == null)
            {
                groupDictionary = new Dictionary<string, List<ResourceGenerationObject>>();
            }

            for (int i = 0; i < paramGroups.Length; i++)
            {
                Dictionary<string, string> paramMap = new Dictionary<string, string>();
                ParametersGroupSL paramGroup = paramGroups[i];

                if (paramGroup.parameters != null)
                {
                    int paramLenght = paramGroup.parameters.Length;
                    for (int index = 0; index < paramLenght; index++)
                    {
                        ParameterValueSL param = paramGroup.parameters[index];
                        paramMap.Add(param.name, param.GetString);
                    }
                }

                // key and amount are required: a missing one makes the indexer throw, and amount
                // must parse as an integer.
                ResourceGenerationObject obj = new ResourceGenerationObject
                {
                    Key = paramMap["key"],
                    Amount = int.Parse(paramMap["amount"]),
                };

                if (paramMap.ContainsKey("targetPool"))
                {
                    obj.TargetManaPool = paramMap["targetPool"];
                }

                // An absent generationType gives change, and an absent filterType gives include.
                obj.GenerationType = paramMap.ContainsKey("generationType") ? paramMap["generationType"].ToEnum<ResourceGenerationType>(ResourceGenerationType.change) : ResourceGenerationType.change;

                obj.FilterType = paramMap.ContainsKey("filterType") ? paramMap["filterType"].ToEnum<ResourceGenerationFilterType>(ResourceGenerationFilterType.include) : ResourceGenerationFilterType.include;

                if (paramMap.ContainsKey("filterList"))
                {
                    // Only semicolons separate entries here, so "a;b" gives two names while "a,b"
                    // stays one. Without filterList the list stays null.
                    string[] filterList = paramMap["filterList"].Split(';');
                    obj.FilterList = new List<string>(filterList.Length);
                    obj.FilterList.AddRange(filterList);
                }

                string lookupGroupName = paramGroup.name;

                // Groups sharing a name add to the same list, and because groupDictionary is
                // reused, a second setup call appends to the earlier lists.
                if (!groupDictionary.ContainsKey(lookupGroupName))
                {
                    groupDictionary.Add(lookupGroupName, new List<ResourceGenerationObject>());
                }

                groupDictionary[lookupGroupName].Add(obj);
                paramMap.Clear();
            }

        }


    }
}
