/*
 * Stores tuning values and runtime timers for an AI entity. ApplyDefault and Reset both return it
 * to state None, side None, no line index (-1) and zero timers.
 */
using com.lordazo.DRAROLOR.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components.Ai
{
	public struct AIBikeComponent
	{
		//Constant params
		public int maxActive;
		public float spawnOffset, rotateDelay;
		public AIBikeState currentState;
		public AIBikeSide currentSide;

		public int CurrentLineIndex { get; set; }

		public float MoveTime { get; set; }
		public float CurrentDelay { get; set; }

		public bool IsBusy { get; set; }

		public void ApplyDefault(int entityIndex = -1)
		{
			this.Reset();
		}

		public void Reset()
		{
			this.currentState = AIBikeState.None;
			this.currentSide = AIBikeSide.None;

			// -1 means no line has been picked yet.
			this.CurrentLineIndex = -1;
			this.MoveTime = 0;

			this.CurrentDelay = 0;
		}
	}
}
