/*
 * Holds a list of entity indexes and a mod group name. ApplyDefault and Reset both replace the
 * list with a new empty one and clear DirtyClear.
 */
using com.lordazo.DRAROLOR.CES.Components;
using System.Collections.Generic;
using com.lordazo.shaqfu.CES.Components.Mods;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct AttackDragComponent : IResetableComponent, IDefaultValueComponent
	{
		public List<int> EntitiesList { get; set; }
		public string finishModGroup;
		public bool DirtyClear { get; set; }

		public void ApplyDefault(int entityIndex = -1)
		{
			this.Reset();
		}

		public void Reset()
		{
			this.EntitiesList = new List<int>();
			this.DirtyClear = false;
		}
	}
}
