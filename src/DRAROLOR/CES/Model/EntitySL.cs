using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using com.lordazo.DRAROLOR.Utils.String;

namespace com.lordazo.DRAROLOR.CES.Model
{
    /// <summary>
    /// The description of an entity: its name, type and components. A pooled description
    /// (poolCount above zero) gives that many entities.
    /// </summary>
    [Serializable]
    public struct EntitySL
    {
        [XmlAttribute]
        public string name;

        [XmlAttribute]
        public string type;

        [XmlAttribute]
        public string templateType;

        [XmlAttribute]
        public string guid;

        [XmlAttribute]
        public int poolCount;

        [XmlAttribute]
        public int slotIndex;

        [XmlArray("components")]
        [XmlArrayItem("component")]
        public ComponentSL[] components;

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(name); }
        }

        /// <summary>
        /// Returns a flattened copy: components that stand more than once become one, the later
        /// one's parameters over the earlier one's.
        /// </summary>
        public EntitySL RecursiveMerge()
        {
            var merged = new List<ComponentSL>();
            foreach (var component in components ?? new ComponentSL[0])
            {
                int index = merged.FindIndex(c => c.name == component.name);
                if (index < 0)
                    merged.Add(component);
                else
                    merged[index] = component.MergeOver(merged[index]);
            }
            var copy = this;
            copy.components = merged.ToArray();
            return copy;
        }

        public bool HasComponent(Type componentType)
        {
            return IndexOfComponent(componentType) >= 0;
        }

        public ComponentSL GetComponentByType(Type componentType)
        {
            int index = IndexOfComponent(componentType);
            return index >= 0 ? components[index] : new ComponentSL();
        }

        public ComponentSL GetComponentByName(string componentName)
        {
            if (components != null)
                foreach (var component in components)
                    if (component.name == componentName)
                        return component;
            return new ComponentSL();
        }

        /// <summary>
        /// The parameter of the component of that type; an empty one when either is missing.
        /// </summary>
        public ParameterValueSL GetParameterValue(Type componentType, string paramName)
        {
            return GetComponentByType(componentType).GetParamWithName(paramName);
        }

        private int IndexOfComponent(Type componentType)
        {
            if (components != null)
                for (int i = 0; i < components.Length; i++)
                    if (StringUtils.GetTypeByName(components[i].name) == componentType)
                        return i;
            return -1;
        }
    }
}
