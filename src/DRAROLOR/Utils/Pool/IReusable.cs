using System;
namespace com.lordazo.DRAROLOR.Utils.Pool
{
	/// <summary>
	/// Reusable object.
	/// </summary>
	public interface IReusable
	{
		/// <summary>
		/// Occurs when became unused.
		/// </summary>
	    event EventHandler BecameUnused;

        /// <summary>
        /// Gets a value indicating whether this instance is not poolable.
        /// </summary>
        /// <value><c>true</c> if this instance is not poolable; otherwise, <c>false</c>.</value>
        bool IsNotPoolable { get; }
		
        /// <summary>
        /// Release this instance.
        /// </summary>
        /// <param name="force">If set to <c>true</c> force.</param>
        void Release (bool force = false);

		/// <summary>
		/// Gets a value indicating whether this instance is releasable.
		/// </summary>
		/// <value><c>true</c> if this instance is releasable; otherwise, <c>false</c>.</value>
		bool isReleasable { get; }
	} 
}
