using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
	/// <summary>
	/// Grab state. Indices use -1 for none and a negative Timer for inactive.
	/// </summary>
	public struct HoldComponent : IDefaultValueComponent
	{
		#region properties
		/// <summary>
		/// Gets or sets the entity that has grab
		/// </summary>
		/// <value>The holder.</value>
		public int HolderIndex{ get; set; }

		/// <summary>
		/// Gets or sets the attack index that grab
		/// </summary>
		/// <value>The index of the attack.</value>
		public int AttackIndex{ get; set; }

		/// <summary>
		/// Gets or sets the target index.
		/// </summary>
		/// <value>The index of the target.</value>
		public int TargetIndex{ get; set; }

		/// <summary>
		/// Gets or sets the timer left
		/// </summary>
		/// <value>The timer.</value>
		public float Timer{ get; set; }

		/// <summary>
		/// Gets or sets the kick count counter
		/// </summary>
		/// <value>The kick count.</value>
		public int KickCount{ get; set; }
		
		/// <summary>
		/// overwrite attack values
		/// </summary>
		/// <value>The replace battle orders.</value>
		public Dictionary<string, string> replaceBattleOrders{ get; set; }

		/// <summary>
		/// Gets or sets the final replace battle orders.
		/// </summary>
		/// <value>The replace battle orders final.</value>
		public Dictionary<string, string> replaceBattleOrdersFinal{ get; set; }

		/// <summary>
		/// Gets or sets the joint.
		/// </summary>
		/// <value>The joint.</value>
		public Joint Joint{ get; set; }

		/// <summary>
		/// Gets or sets a value indicating if the component
		/// is created in entity trigger.
		/// as this is a struct, has no default value and initializing
		/// it to false and checking with Optional Dependecy check is not working.
		/// </summary>
		/// <value><c>true</c> if is created; otherwise, <c>false</c>.</value>
		public bool IsCreated { get; set; }
		#endregion

		#region public methods
		/// <summary>
		/// Determines whether is active this instance grab value.
		/// </summary>
		/// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
		public bool IsActive()
		{
			// A zero-initialised struct has IsCreated false, which tells it apart from one that
			// went through ApplyDefault.
			if( !IsCreated )
				return false;

			// Timer of exactly 0 still counts as active; ApplyDefault sets -1 to start inactive.
			return Timer >= 0;
		}
		#endregion

		#region IDefaultValueComponent implementation
		public void ApplyDefault( int entityIndex = -1 )
		{
			HolderIndex = -1;
			TargetIndex = -1;
			AttackIndex = -1;
			Timer = -1;
			// KickCount and Joint are left as they are.
			replaceBattleOrders = replaceBattleOrdersFinal = null;
			IsCreated = true;
		}
		#endregion

	}
}
