/*
 * Holds a pending order name and a target index. ApplyDefault and Reset both clear them to null
 * and -1.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct AutoContextActionComponent : IDefaultValueComponent, IResetableComponent
	{
		public string NewOrder { get; set; }
		public int TargetIndex { get; set; }

		public void ApplyDefault(int entityIndex = -1)
		{
			NewOrder = null;
			TargetIndex = -1;
		}

		public void Reset()
		{
			this.ApplyDefault();
		}
	}
}
