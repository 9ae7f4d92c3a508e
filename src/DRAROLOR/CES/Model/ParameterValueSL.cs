using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RMS;

namespace com.lordazo.DRAROLOR.CES.Model
{
    /// <summary>
    /// One named parameter of a description or of the settings. The value is kept as text and read
    /// through the Get* converters (invariant culture; arrays are split on ';'); a parameter with
    /// no value reads as false or 0.
    /// </summary>
    [Serializable]
    public class ParameterValueSL : DataItem
    {
        [XmlAttribute]
        public string name;

        [XmlAttribute]
        public string value;

        [XmlAttribute]
        public ParamTypes type;

        [XmlAttribute]
        public string defaultValue;

        /// <summary>
        /// A list value given as one element per item instead of ';'-separated text.
        /// </summary>
        [XmlArray("values")]
        [XmlArrayItem("value")]
        public string[] values;

        public override string Name
        {
            get { return name; }
        }

        public string GetString
        {
            get { return value; }
        }

        public string[] GetStringArray
        {
            get { return values ?? (string.IsNullOrEmpty(value) ? new string[0] : value.Split(';')); }
        }

        public bool GetBool
        {
            get { return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase); }
        }

        public float GetFloat
        {
            get { return string.IsNullOrEmpty(value) ? 0f : float.Parse(value, CultureInfo.InvariantCulture); }
        }

        public int GetInt
        {
            get { return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Returns a copy of this parameter with its missing parts taken from other.
        /// </summary>
        public ParameterValueSL MergeOver(ParameterValueSL other)
        {
            return new ParameterValueSL
            {
                name = name ?? other.name,
                value = value ?? other.value,
                type = type,
                defaultValue = defaultValue ?? other.defaultValue,
                values = values ?? other.values
            };
        }

        /// <summary>
        /// Sets the field or property named like the parameter on the instance, converted to its
        /// type. A boxed struct is changed in place.
        /// </summary>
        public static void SetObjectParameters(Type objectType, object objectInstance, ParameterValueSL param)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            FieldInfo field = objectType.GetField(param.name, flags);
            if (field != null)
            {
                field.SetValue(objectInstance, Convert(param.value, field.FieldType));
                return;
            }
            PropertyInfo property = objectType.GetProperty(param.name, flags);
            if (property != null && property.CanWrite)
                property.SetValue(objectInstance, Convert(param.value, property.PropertyType));
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(string[]))
                return string.IsNullOrEmpty(text) ? new string[0] : text.Split(';');
            if (type.IsEnum)
                return Enum.Parse(type, text);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public override int GetHashCode()
        {
            return (name != null ? name.GetHashCode() : 0) + (value != null ? value.GetHashCode() : 0);
        }
    }
}
