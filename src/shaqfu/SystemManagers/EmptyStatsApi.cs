using UnityEngine;
using com.lordazo.DRAROLOR.Core;

namespace com.lordazo.shaqfu.SystemManagers
{
    /// <summary>
    /// Empty stats api.
    /// </summary>
    public class EmptyStatsApi : IStatsApi
    {
        /// <summary>
        /// Ons the late update.
        /// </summary>
        public void LateUpdate() { }
        
        /// <summary>
        /// Requests the current stats.
        /// </summary>
        public void RequestCurrentStats() { }
        
        /// <summary>
        /// Gets the stat.
        /// </summary>
        /// <returns>The stat.</returns>
        /// <param name="name">Name.</param>
        public int GetStat(string name) { return -1; }
        
        /// <summary>
		/// Sets the stat.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="value">Value.</param>
        public void SetStat (string name, int value) { }
        
        /// <summary>
		/// Updates the stat.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="incrementValue">Increment value.</param>
        public void UpdateStat (string name, int incrementValue = 1) { }

    }
}
