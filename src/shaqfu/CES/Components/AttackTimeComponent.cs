/*
 * Holds a configured time and a counter that ApplyDefault sets back to zero.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct AttackTimeComponent : IDefaultValueComponent
	{
		public float time;

		public float TimeCounter { get; set; }

		public void ApplyDefault(int entityIndex = -1)
		{
			this.TimeCounter = 0;
		}
	}
}
