/*
 * Describes spawnable loot. LootSpawnObject carries an item name, a spawn chance and an optional
 * socket. LootGenerationComponent groups these objects by name and holds movement and health-step
 * settings. SetupParamGroups turns parameter groups into lootGroups, one array per group name, and
 * replaces any earlier lootGroups.
 */
using System.Collections.Generic;
using System.Globalization;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct LootSpawnObject
	{
		public string Name{ get; set; }
		public float Chance{ get; set; }
		public string Socket{ get;  set; }
		
		public Transform SocketTransform
		{
			get; set;
		}
		
		public override string ToString ()
		{
			return string.Concat ( "Name: ",Name,", Chance: " , Chance , ", Socket: " , Socket );
		}
	}
	
	public struct LootGenerationComponent : IParamGroupComponent
	{
		#region const
		public const string DIRTY_GROUP_LOOT = "loot";
		#endregion
		
		#region config parameters
		public float dy;
		public float verticalSpeed;
		public float horizontalSpeed;
		public float healthStep;
		#endregion
		
		#region properties
		public Dictionary<string, LootSpawnObject[]> lootGroups;
		public string DirtyGroup{ get; set; }
		
		public float NextHealth{ get; set; }

		#endregion
		
		#region IParamGroupComponent implementation
		public void SetupParamGroups ( ParametersGroupSL[] paramGroups )
		{
			var groups = new Dictionary<string, List<LootSpawnObject>>();
			
			foreach ( var paramGroup in paramGroups )
			{
				var dict = new  Dictionary<string, string>();
				
				if ( paramGroup.parameters != null )
				{
					foreach ( var item in paramGroup.parameters )
					{
						// Each parameter is stored by its name, so a repeated name within one
						// group makes Dictionary.Add throw.
						dict.Add ( item.name, item.GetString );
					}
				}
				
				var spawn = new LootSpawnObject();
				// Every group needs a "name" parameter or the lookup throws. Chance defaults to 1
				// and is parsed with the invariant culture, so "0.25" reads the same in any
				// locale. Socket defaults to null.
				spawn.Name = dict["name"];
				spawn.Chance = dict.ContainsKey ( "chance" ) ? float.Parse ( dict["chance"]  , CultureInfo.InvariantCulture ) : 1f;
				spawn.Socket = dict.ContainsKey ( "socket" ) ? dict["socket"] : null;
				
				var group = paramGroup.name;
				
				// Parameter groups that share a name collect into one list in their given order,
				// so two "boss" groups give a two-item array.
				if ( !groups.ContainsKey ( group ) )
				{
					groups.Add ( group , new  List<LootSpawnObject> () );
				}
				
				groups[group].Add( spawn );
				
				dict.Clear ();
				
			}
			
			lootGroups = new Dictionary<string, LootSpawnObject[]>();
			
			if ( groups.Count > 0 )
			{
				foreach ( var item in groups )
				{
					lootGroups.Add ( item.Key  , item.Value.ToArray () );
				}
			}
			
		}
		#endregion
		
		
		
	}
}
