using System.Collections.Generic;

namespace com.lordazo.shaqfu.CES.Components.Mods
{
	/// <summary>
	/// Timed modifier holding config values and optional dynamic value maps, which stay null until
	/// filled.
	/// </summary>
	public class BaseMod : IMod
	{
		private string configValue;
		private float configFloatValue;
		private string configRotateTarget;

		public BaseMod ( string name , float time, string value, string modType = null, float floatValue = 0, string rotateTarget = null )
		{
			Name = name;
			configValue = value;
			configFloatValue = floatValue;
			configRotateTarget = rotateTarget;
			ModType = modType;
			// Chance starts at 1 and can be changed later through the setter.
			Chance = 1f;
			Time = time;
		}

		#region IMod implementation

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name {
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the type of the mod.
		/// </summary>
		/// <value>The type of the mod.</value>
		public string ModType {
			get;
			set;
		}

		/// <summary>
		/// Gets the time.
		/// </summary>
		/// <value>The time.</value>
		public float Time { get; private set; }

		
		/// <summary>
		/// Gets or sets the dictionary with dynamic string values.
		/// </summary>
		/// <value>The dictionary.</value>
		public Dictionary<string, string> StringValues
		{
			get; set;
		}
		
		
		/// <summary>
		/// Gets or sets the dictionary with dynamic bool values.
		/// </summary>
		/// <value>The dictionary.</value>
		public Dictionary<string, bool> BoolValues
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the dictionary with dynamic float values.
		/// </summary>
		/// <value>The dictionary.</value>
		public Dictionary<string, float> FloatValues
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the dictionary with dynamic string list values.
		/// </summary>
		/// <value>The dictionary.</value>
		public Dictionary<string, List<string>> StringListValues
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the float dictionary.
		/// </summary>
		/// <value>The float dictionary.</value>
		public Dictionary<string, Dictionary<string,float>> FloatDictionary
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the chance.
		/// </summary>
		/// <value>The chance.</value>
		public float Chance {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the start timer.
		/// </summary>
		/// <value>The start timer.</value>
		public float StartTimer {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the start after.
		/// </summary>
		/// <value>The start after.</value>
		public string StartAfter {
			get;
			set;
		}

		/// <summary>
		/// Gets the config value.
		/// </summary>
		/// <value>The config value.</value>
		public string GetConfigValue()
		{
			return configValue;
		}

		/// <summary>
		/// Gets the config float value.
		/// </summary>
		/// <value>The config float value.</value>
		public float GetConfigFloatValue()
		{
			return configFloatValue;
		}

		/// <summary>
		/// Gets the config rotate target.
		/// </summary>
		/// <value>The config rotate target.</value>
		public string GetConfigRotateTarget ()
		{
			return configRotateTarget;
		}

		/// <summary>
		/// Gets or sets the mecanim int.
		/// </summary>
		/// <value>The mecanim int.</value>
		public Dictionary<string, int> MecanimInt
		{
			get; set;	
		}

		/// <summary>
		/// Gets or sets the add resists.
		/// </summary>
		/// <value>The add resists.</value>
		public Dictionary<string, float> AddResists
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the change check resists.
		/// </summary>
		/// <value>The change check resists.</value>
		public Dictionary<string, float> ChangeCheckResists
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the camera int.
		/// </summary>
		/// <value>The camera int.</value>
		public Dictionary<string, int> CameraInt
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets a value indicating if this instance
		/// is updated
		/// </summary>
		/// <value><c>true</c> if this instance is updated; otherwise, <c>false</c>.</value>
		public bool IsUpdated
		{
			get; set;
		}

		/// <summary>
		/// Determines whether this instance is delayed.
		/// </summary>
		/// <returns><c>true</c> if this instance is delayed; otherwise, <c>false</c>.</returns>
		public bool IsDelayed()
		{
			// Delayed while a positive start timer remains or another mod name is waited on.
			return StartTimer > 0 || !string.IsNullOrEmpty( StartAfter );
		}

		#endregion

}
}
