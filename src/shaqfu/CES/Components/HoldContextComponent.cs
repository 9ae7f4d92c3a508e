/*
 * Holds configured hold timings, counts, mod names and order names, plus a runtime target, timer
 * and counter. Reset and ApplyDefault both return that runtime state to its starting values.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct HoldContextComponent : IDefaultValueComponent, IResetableComponent
	{

		#region configurable values
		public float time;
		public float inactiveTime;
		public int count;
		public string endHoldMods;
		public string endHoldSelfMods;

		public string holdOrder;
		public string releaseOrder;
		public string endOrder;
		#endregion

		#region properties
		public int TargetIndex{ get; set; }
		public float Timer{ get; set; }
		public int Counter{ get; set; }
		public bool MustReset { get;  set; }
		#endregion

		public void Reset()
		{
			TargetIndex = -1;
			Timer = 0;
			// Counter restarts from the configured count, so a count of 3 gives Counter 3 after
			// every reset.
			Counter = count;
			MustReset = false;
		}

		public void ApplyDefault( int entityIndex = -1 )
		{
			Reset();
		}
	}
}
