using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.shaqfu.CES.Components.Mods;
using Debug = UnityEngine.Debug;

namespace com.lordazo.shaqfu.Model
{
	/// <summary>
	/// Spawn data.
	/// </summary>
	public class SpawnData : IParamGroupComponent
	{	
	/// <summary>
	/// The spawn point.
	/// </summary>
	public string spawnPoint;
	/// <summary>
	/// The offset minX.
	/// </summary>
	public float offsetMinX;
	/// <summary>
	/// The offset max x.
	/// </summary>
	public float offsetMaxX;
	
	/// <summary>
	/// The mod list.
	/// </summary>
	public List<IMod> modList;
	
		/// <summary>
		/// Setups the param groups.
		/// </summary>
		/// <param name="paramGroups">Parameter groups.</param>
		public void SetupParamGroups(ParametersGroupSL[] paramGroups)
		{	
		    // Mod parsing is delegated to the inventory component, and its grouped mods are
		    // flattened into one list.
		    ModInventoryComponent inventory = new ModInventoryComponent();
		    inventory.SetupParamGroups(paramGroups);
		    if(inventory.groupDictionary != null
		        && inventory.groupDictionary.Count > 0)
		    {
		        // modList stays untouched when no mods are found, so it can be null after setup.
		        modList = new List<IMod>();
		        foreach(var pair in inventory.groupDictionary)
		        {
		            modList.AddRange(pair.Value);
		        }
		    }
		}
	}
}
