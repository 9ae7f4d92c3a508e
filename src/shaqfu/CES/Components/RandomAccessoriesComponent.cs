/*
 * Turns parameter groups into accessory data. Each group becomes an AccessoriesObject with an
 * optional socket name and death-event name. Groups that share a name are merged into one list,
 * and those lists become the rows of the jagged AccessoriesObjects array. ApplyDefault only
 * empties AddDeathEvents and flags the component dirty; it leaves AccessoriesObjects as it is.
 */
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct RandomAccessoriesComponent : IParamGroupComponent, IDefaultValueComponent
    {
        public AccessoriesObject[][] AccessoriesObjects;
        public List<string> AddDeathEvents;

        /// <summary>
        /// Keeps the existing list instance when there is one, so holders of a reference see it
        /// emptied rather than replaced.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1)
        {
            if (AddDeathEvents == null)
            {
                AddDeathEvents = new List<string>();
            }
            else
            {
                AddDeathEvents.Clear();
            }
            
            IsDirty = true;
        }

        public bool IsDirty { get; set; }

        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            // Keyed by group name. Two groups both named, say, left produce one list of two
            // objects and so one row of length two.
            Dictionary<string, List<AccessoriesObject>> dictionary = new Dictionary<string, List<AccessoriesObject>>();
            Dictionary<string, string> paramMap = new Dictionary<string, string>();
            foreach (var paramGroup in paramGroups)
            {
                if (paramGroup.parameters != null)
                {
                    for (int index = 0; index < paramGroup.parameters.Length; index++)
                    {
                        ParameterValueSL param = paramGroup.parameters[index];
                        // Dictionary.Add throws on a parameter name repeated inside one group.
                        paramMap.Add(param.name, param.GetString);
                    }
                }

                var accessoriesObject = new AccessoriesObject
                {
                    SocketName = paramMap.ContainsKey("socketName") ? paramMap["socketName"] : null,
                    AddDeathEvent = paramMap.ContainsKey("addDeathEvent") ? paramMap["addDeathEvent"] : null,
                };

                if (!dictionary.ContainsKey(paramGroup.name))
                {
                    dictionary.Add(paramGroup.name, new List<AccessoriesObject>());
                }

                dictionary[paramGroup.name].Add(accessoriesObject);
                // Cleared per group so one group's values never reach the next group's object.
                paramMap.Clear();
            }

            // With no groups the previous AccessoriesObjects value is kept; otherwise rows follow
            // the dictionary's enumeration order.
            if (dictionary.Count > 0)
            {
                AccessoriesObjects = new AccessoriesObject[dictionary.Count][];
                int index = 0;
                foreach (var pair in dictionary)
                {
                    AccessoriesObjects[index++] = pair.Value.ToArray();
                }
            }
        }
    }
}
