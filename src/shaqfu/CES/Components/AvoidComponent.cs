/*
 * Holds avoid-distance settings and an attack index. Reset and ApplyDefault both set the index to
 * -1.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct AvoidComponent : IDefaultValueComponent, IResetableComponent
	{
		public float distance;
		public string order;
		public bool single;
		public float contextDistance;
		public int powerIndex;

		public int AttackIndex { get; set; }


		public void Reset()
		{
			this.AttackIndex = -1;
		}

		public void ApplyDefault(int entityIndex = -1)
		{
			this.Reset();
		}
	}
}
