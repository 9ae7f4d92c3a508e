using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
	/// <summary>
	/// Hit collider config. Mask is parsed from collisionMask in ApplyDefault.
	/// </summary>
	public struct HitComponent : IDefaultValueComponent
	{
		/// <summary>
		/// Gets or sets the actor identifier, in order
		/// avoid hit the same entity
		/// </summary>
		/// <value>The actor identifier.</value>
		public int ActorId{ get; set; }

		/// <summary>
		/// config: gets or sets a value indicating if this collider
		/// has its pivot point.
		/// </summary>
		/// <value><c>true</c> if has its pivot and need to be updated; otherwise, <c>false</c>.</value>
		public bool ownPivot;

		/// <summary>
		/// config: Mask of the HIT collider
		/// </summary>
		public string collisionMask;

		/// <summary>
		/// config: Gets or sets the handle attacks.
		/// in order to handle attack events
		/// </summary>
		/// <value>The handle attacks.</value>
		public string[] handleAttacks;
		
		/// <summary>
		/// Gets the collision mask.
		/// </summary>
		/// <value>The mask.</value>
		public CollisionMask Mask
		{
			get; private set;

		}

		// dinamic flags
		public bool HasHandleAttacks() { return null != handleAttacks && handleAttacks.Length > 0; }

		/// <summary>
		/// Clears ActorId to -1 so no entity is treated as already hit.
		/// </summary>
		public void ApplyDefault( int entityIndex = -1 )
		{
			// Unparsable or missing mask text falls back to CollisionMask.all.
			Mask = com.lordazo.shaqfu.Extensions.StringExtensions.ToEnum<CollisionMask>( collisionMask, CollisionMask.all );
			this.ActorId = -1;
		}
	}
}
