/*
 * Holds configured pickup, movement, alert and cutscene values for a loot item, plus a runtime
 * target and generation timer. Reset and ApplyDefault set the same starting state.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct LootComponent : IDefaultValueComponent , IResetableComponent
	{
		public int TargetId;
		
		#region value from attributes
		public float health;
		public float energy;
		public float pickupRadius;
		public float moveSpeed;
		public float dy;
		public float generationTime;
		public string alert;
		public bool cameraOnTarget;
		public string[] acceptTypes;
		public string[] cutscene;
		#endregion

		/// <summary>
		/// The generation timer.
		/// from 0 to generation time, appear the loot
		/// </summary>
		public float GenerationTimer;

		#region IResetableComponent implementation
		public void Reset()
		{
			// TargetId goes back to -1 and GenerationTimer starts at the full generationTime, so a
			// generationTime of 2 gives 2.
			this.TargetId = -1;
			this.GenerationTimer = generationTime;
		}
		#endregion

		#region IDefaultValueComponent implementation
		public void ApplyDefault( int entityIndex = -1 )
		{
			this.TargetId = -1;
			this.GenerationTimer = generationTime;
		}
		#endregion
	}
}
