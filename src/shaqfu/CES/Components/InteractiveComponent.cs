/*
 * Keeps configured context order names and a context count, with a runtime ContextCounter that
 * Reset and ApplyDefault both set back to contextCount.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct InteractiveComponent : IDefaultValueComponent, IResetableComponent
	{
		#region properties
		public int ContextCounter{ get; set; }
		public string contextOrder;
		public string finalContextOrder;
		public int contextCount;
		public bool forceShowArrow;
		#endregion

		#region IResetableComponent implementation
		public void Reset()
		{
			// A contextCount of 2 gives ContextCounter 2 after every reset.
			ContextCounter = contextCount;
		}
		#endregion

		#region IDefaultValueComponent implementation
		public void ApplyDefault( int entityIndex = -1 )
		{
			Reset();
		}
		#endregion
	}
}
