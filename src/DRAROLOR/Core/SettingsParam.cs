namespace com.lordazo.DRAROLOR.Core
{
    /// <summary>
    /// One setting as the settings cache holds it: its value and default as text, and whether it
    /// applies at once.
    /// </summary>
    public struct SettingsParam
    {
        public string name;
        public string value;
        public ParamTypes paramType;
        public string defaultValue;

        public SettingsParam(string name, string value, ParamTypes paramType, string defaultValue)
        {
            this.name = name;
            this.value = value;
            this.paramType = paramType;
            this.defaultValue = defaultValue;
        }
    }
}
