namespace com.lordazo.DRAROLOR.Utils.Pool
{
	/// <summary>
	/// Class/instance creation.
	/// </summary>
	public interface ICreation<T>
	{
		/// <summary>
		/// Create the specified arg.
		/// </summary>
		/// <param name="arg">Argument.</param>
		T Create (object arg);

        /// <summary>
        /// Create this instance.
        /// </summary>
        T Create ();
	}
}
