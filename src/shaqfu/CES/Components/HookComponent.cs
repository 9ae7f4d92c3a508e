/*
 * Stores settings for moving a named Mecanim float between a minimum and a maximum at a given
 * speed, plus the runtime velocity, current value and wait delay. ApplyDefault gives the same
 * starting state as Reset.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct HookComponent : IDefaultValueComponent, IResetableComponent
    {
		#region configurable values
        public string mecanimFloatName;
		public float startFloatValue;
		public float minFloatValue;
		public float maxFloatValue;
		public float speed;
		public string selfModsGroup;
		public float reverseDelay;
		public bool reverseDelayOnlyCollision;
		public bool ignoreCollision;
		public bool stopDragOnReverse;
		#endregion

		#region properties
		public float Velocity { get; set; }
		public float CurrentFloatValue { get; set; }
		public float WaitDelay { get; set; }
		#endregion

		#region IResetableComponent implementation
		public void Reset()
		{
			WaitDelay = 0f;
			// Velocity restarts at the configured speed and the float at startFloatValue, so speed
			// 2 and start 0 give Velocity 2 and CurrentFloatValue 0.
			Velocity = speed;
			this.CurrentFloatValue = startFloatValue;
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
