/*
 * Holds named integer parameters that each get a random value between configured bounds.
 * SetupParamGroups builds one entry per group, keyed by group name, then rolls every value.
 * Randomize re-rolls the values, and Set copies values in from another component. Neither touches
 * any value until IsCreated has been set by setup or ApplyDefault.
 */
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct RandomParameterObject
    {
        public string Name { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public int Value { get; set; }
    }

    public struct RandomParameterComponent : IParamGroupComponent, IDefaultValueComponent
    {
        public Dictionary<string, RandomParameterObject> parameters;

        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            IsCreated = true;

            if (parameters == null)
            {
                parameters = new Dictionary<string, RandomParameterObject>();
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

                // minValue and maxValue each default to 0, so a group with neither always rolls 0.
                RandomParameterObject obj = new RandomParameterObject
                {
                    Name = paramGroup.name,
                    MinValue = paramMap.ContainsKey("minValue") ? int.Parse(paramMap["minValue"]) : 0,
                    MaxValue = paramMap.ContainsKey("maxValue") ? int.Parse(paramMap["maxValue"]) : 0,
                };

                // A repeated group name throws, even across separate setup calls, because the
                // dictionary is reused.
                parameters.Add(obj.Name, obj);
                paramMap.Clear();
            }

            Randomize();
        }

        public void Set(RandomParameterComponent other)
        {
            if (!IsCreated)
                return;

            if (other.parameters == null || other.parameters.Count <= 0)
                return;

            // Keys already present take only the other Value and keep their own bounds; unknown
            // keys are copied whole.
            foreach (var otherParameter in other.parameters)
            {
                if (parameters.ContainsKey(otherParameter.Key))
                {
                    var param = parameters[otherParameter.Key];
                    param.Value = otherParameter.Value.Value;
                    parameters[otherParameter.Key] = param;
                }
                else
                {
                    parameters.Add(otherParameter.Key, otherParameter.Value);
                }
            }

            IsDirty = true;
        }

        public void Randomize()
        {
            // Set before the guards, so the component is flagged dirty even when nothing is
            // rolled.
            IsDirty = true;
            if (!IsCreated)
                return;

            if (parameters == null || parameters.Count <= 0)
                return;

            // Keys are copied first because the loop writes back into the dictionary, which can
            // invalidate an enumerator over its live key collection.
            List<string> keys = new List<string>(parameters.Keys);

            foreach (var key in keys)
            {
                var param = parameters[key];
                // The integer Range excludes the maximum, so bounds 1 and 4 give 1, 2 or 3. The
                // struct is copied out, changed and stored back because a struct value in a
                // dictionary cannot be edited in place.
                param.Value = UnityEngine.Random.Range(param.MinValue, param.MaxValue);
                parameters[key] = param;
            }
        }

        public void ApplyDefault(int entityIndex = -1)
        {
            IsCreated = true;

            if (parameters == null)
            {
                parameters = new Dictionary<string, RandomParameterObject>();
            }
        }

        public bool IsDirty { get; set; }
        public bool IsCreated { get; set; }
    }
}
