/*
 * Builds speedDictionary, a map from a name to a Range made from min and max values, out of
 * parameter groups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components.Mods
{
	public struct  ModAnimatorComponent : IParamGroupComponent
	{
		#region properties

		public Dictionary<string, Range> speedDictionary;
		
		#endregion
		
		#region IParamGroupComponent implementation
		public void SetupParamGroups ( ParametersGroupSL[] paramGroups )
		{			
			// The dictionary is created only when missing, so later calls add to the existing
			// entries, and a name already present makes Add throw.
			if( null == speedDictionary )
				speedDictionary = new Dictionary<string, Range>();
			
			var dict = new Dictionary<string, string>();
			
			foreach ( var paramGroup in paramGroups )
			{
				if ( paramGroup.parameters != null )
				{
					foreach ( var param in paramGroup.parameters )
					{
						dict.Add ( param.name, param.GetString );
					}
				}
				else
				{
					// A group without parameters has no name and adds nothing.
					continue;
				}
				
				// Min and max each default to 1 and are parsed with the invariant culture, so min
				// "0.5" with no max gives Range(0.5, 1). The shared dict is then cleared for the
				// next group.
				speedDictionary.Add ( dict["name"], new Range (
					dict.ContainsKey( "min" ) ? float.Parse( dict["min"], CultureInfo.InvariantCulture ) : 1f,
					dict.ContainsKey( "max" ) ? float.Parse( dict["max"], CultureInfo.InvariantCulture ) : 1f
				) );
				
				dict.Clear();
			}
		}
		#endregion

	}
}
