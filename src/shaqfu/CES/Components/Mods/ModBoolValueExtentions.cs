using System.Collections.Generic;

namespace com.lordazo.shaqfu.CES.Components.Mods
{
	/// <summary>
	/// Bool flags stored by name in BoolValues; a missing map or key reads as false.
	/// </summary>
	public static class ModBoolValueExtentions
	{
		#region dynamic values
		/// <summary>
		/// Adds the bool value.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="paramName">Parameter name.</param>
		/// <param name="paramValue">Parameter value.</param>
		public static void AddBoolValue(this IMod value , string paramName, bool paramValue)
		{
			// The map is created on first write.
			if ( null == value.BoolValues )
				value.BoolValues = new Dictionary<string, bool>();
			
			if ( !value.BoolValues.ContainsKey ( paramName ) )
			{
				value.BoolValues.Add ( paramName,  paramValue );
			}
			else 
			{
				// An existing key is overwritten, not duplicated.
				value.BoolValues[ paramName ] =  paramValue; 
			}
		}

		/// <summary>
		/// Adds the bool value from string.
		/// </summary>
		/// <returns>The bool value from string.</returns>
		/// <param name="value">Value.</param>
		/// <param name="paramName">Parameter name.</param>
		/// <param name="paramValue">Parameter value.</param>
		public static void AddBoolValueFromStr ( this IMod value, string paramName, string paramValue )
		{
			// Empty or null text is skipped, leaving any existing value.
			if ( string.IsNullOrEmpty ( paramValue ) )
				return;
			
			// bool.Parse accepts "true"/"false" in any case and throws on other text such as "1".
			bool result = bool.Parse ( paramValue );
			AddBoolValue( value, paramName, result );
		}
		
		/// <summary>
		/// Adds the value from dictionary.
		/// </summary>
		/// <returns>The bool value from dictionary.</returns>
		/// <param name="value">Value.</param>
		/// <param name="paramName">Parameter name.</param>
		/// <param name="dict">Dict.</param>
		public static void AddBoolValueFromDict ( this IMod value , string paramName, Dictionary<string, string> dict )
		{
			// A missing key leaves the mod unchanged.
			if ( !dict.ContainsKey ( paramName ) )
				return;
			
			AddBoolValueFromStr ( value, paramName, dict[ paramName ] ); 
		}
		
		/// <summary>
		/// Gets the bool value.
		/// </summary>
		/// <returns>The bool value.</returns>
		/// <param name="value">Value.</param>
		/// <param name="paramName">Parameter name.</param>
		public static bool GetBoolValue(this IMod value , string paramName)
		{
			// Unset flags default to false, so every getter below is false unless set.
			if ( null == value.BoolValues )
				return false;
			
			if ( !value.BoolValues.ContainsKey ( paramName ) )
				return false;
			
			return value.BoolValues[ paramName ];
		}		
		#endregion
		
		#region common
		/// <summary>
		/// Get IsInteractive
		/// </summary>
		/// <param name="value">Value.</param>
		public static bool GetIsInteractive(this IMod value)
		{
			return value.GetBoolValue ( "isInteractive" );
		}

		/// <summary>
		/// Get IsContinuous
		/// </summary>
		/// <param name="value">Value.</param>
		public static bool GetIsContinuous(this IMod value)
		{
			return value.GetBoolValue ( "isContinuous" );
		}

		/// <summary>
		/// Gets if blocks all actions
		/// </summary>
		/// <returns>The block all.</returns>
		/// <param name="value">Value.</param>
		public static bool GetBlockAll(this IMod value)
		{
			return value.GetBoolValue ( "blockAll" );
		}
		
		/// <summary>
		/// Gets if update sound data
		/// </summary>
		/// <returns><c>true</c> if get update sound the specified value; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value.</param>
		public static bool GetUpdateSound( this IMod value )
		{
			return value.GetBoolValue ( "updateSound" );
		}
		

		/// <summary>
		/// Gets if update camera.
		/// </summary>
		/// <returns><c>true</c> if the camera auto focuses; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value.</param>
		public static bool GetCameraAutoFocus( this IMod value )
		{
			return value.GetBoolValue( "cameraAutoFocus" );
		}

		/// <summary>
		/// Gets if remove atfer.
		/// </summary>
		/// <returns><c>true</c> if the mod is removed after; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value.</param>
		public static bool GetRemoveAfter( this IMod value )
		{
			return value.GetBoolValue( "removeAfter" );
		}
		
		/// <summary>
		/// Should Prevent Loot Generation
		/// </summary>
		/// <param name="value">Value.</param>
		public static bool GetPreventLootGeneration ( this IMod value )
		{
			return value.GetBoolValue ( "preventLootGeneration" );
		}

		/// <summary>
		/// Gets is only one instance always.
		/// </summary>
		/// <returns><c>true</c> if the mod is unique; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value.</param>
		public static bool GetIsUnique( this IMod value )
		{
			return value.GetBoolValue( "isUnique" );
		}

		/// <summary>
		/// Gets a value indicating whether this instance 
		/// prevent normal game dead event
		/// </summary>
		/// <param name="value">Value.</param>
		public static bool GetPreventDeathEvent( this IMod value )
		{
			return value.GetBoolValue( "preventDeathEvent" );
		}

		/// <summary>
		/// Gets a value indicating whether this instance 
		/// should update or add a new instance mana pool component
		/// </summary>
		/// <param name="value">Value.</param>
		public static bool GetIsGlobalManaPool( this IMod value )
		{
			return value.GetBoolValue( "isGlobalManaPool" );
		}
		#endregion
		
	}
}
