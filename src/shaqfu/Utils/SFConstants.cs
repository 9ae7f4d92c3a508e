namespace com.lordazo.shaqfu.Utils
{
    /// <summary>
    /// Game-wide constants: the physics layers the game moves objects between.
    /// </summary>
    public static class SFConstants
    {
        /// <summary>
        /// Enemies that fight: placed enemies move here when their zone starts.
        /// </summary>
        public const int LAYER_ENEMIES = 9;

        /// <summary>
        /// Placed enemies that wait for their zone.
        /// </summary>
        public const int LAYER_ENEMIES_INACTIVE = 10;
    }
}
