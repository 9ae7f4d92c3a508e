using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using com.lordazo.DRAROLOR.RMS;

namespace com.lordazo.DRAROLOR.CES.Model
{
    /// <summary>
    /// A list of named parameters: the default settings file and the saved settings.
    /// </summary>
    [Serializable]
    public class ConfigSL : DataList
    {
        [XmlArray("data")]
        [XmlArrayItem("param")]
        public ParameterValueSL[] data;

        [XmlIgnore]
        public override DataItem[] Data
        {
            get { return data; }
            set { data = value.Cast<ParameterValueSL>().ToArray(); }
        }

        /// <summary>
        /// Keeps the values held here and adds the entries of defaults that are missing; the type
        /// and the default value (the default file's value) always come from defaults.
        /// </summary>
        public void MergeOver(ConfigSL defaults)
        {
            var merged = new List<ParameterValueSL>();
            foreach (var param in defaults.data ?? new ParameterValueSL[0])
            {
                var own = GetItemByName<ParameterValueSL>(param.name);
                merged.Add(new ParameterValueSL
                {
                    name = param.name,
                    value = own != null ? own.value : param.value,
                    type = param.type,
                    defaultValue = param.defaultValue ?? param.value
                });
            }
            foreach (var param in data ?? new ParameterValueSL[0])
                if (defaults.GetItemByName<ParameterValueSL>(param.name) == null)
                    merged.Add(param);
            data = merged.ToArray();
        }
    }
}
