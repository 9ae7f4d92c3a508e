/*
 * Collects stat increments and writes them to Steam in batches from LateUpdate, but only after
 * Steam has confirmed the current stats were received. The constructor hooks the Steam callbacks
 * only if the Steam manager is already initialized. If it is not, isInited stays false, and every
 * public method returns early or returns -1. RequestCurrentStats has to be called, and its reply
 * has to come back OK, before LateUpdate applies anything. Until then, UpdateStat calls keep
 * adding up in StatsToUpdate. SetStat only flags the stats as dirty, and the next LateUpdate turns
 * that flag into a single StoreStats call.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.shaqfu.SystemManagers;

namespace com.lordazo.shaqfu.SystemManagers
{	
	/// <summary>
	/// Shaq steam stats api.
	/// </summary>
    public class ShaqSteamStatsApi : IStatsApi
    {
        private CGameID                             gameId;
        private bool                                isInited;
        private bool                                isRequestedStats;
        private bool                                isValidStats;
        protected Callback<UserStatsReceived_t>     statsReceived;
        protected Callback<UserStatsStored_t>       statsStored;

	/// <summary>
	/// Initializes a new instance of the <see cref="com.lordazo.shaqfu.SystemManagers.ShaqSteamStatsApi"/> class.
	/// </summary>
        public ShaqSteamStatsApi()
        {
            Initialize();
            StatsToUpdate                               = new Dictionary<string, int>();
        }
        
        #region Protected properties
        /// <summary>
        /// Maps each stat name to its summed pending increment. Calling UpdateStat("x") twice and
        /// then UpdateStat("x", 3) leaves 5 queued for "x".
        /// </summary>
        protected Dictionary<string, int> StatsToUpdate { get; set; }
        
        /// <summary>
        /// IsDirtyStats is set by SetStat and cleared after StoreStats. IsNewStats is set by
        /// UpdateStat and cleared when the queue is applied.
        /// </summary>
        protected bool IsDirtyStats                     { get; set; }
        protected bool IsNewStats                       { get; set; }
        #endregion
        
        #region Internal methods
        /// <summary>
		/// Initialize this instance.
		/// </summary>
        private void Initialize()
        {
            if (!ShaqSteamManager.Instance.WasInitialized)
            {
                Debug.LogError("Can't find steam manager (was not initialized)!");
                return;
            }
            
            // The app id is kept so that both callbacks can ignore results that belong to a
            // different game id.
            gameId                                      = new CGameID(SteamUtils.GetAppID());
            // Holding the Callback objects in fields keeps the registrations referenced for as
            // long as this object lives.
            statsReceived                               = Callback<UserStatsReceived_t>.Create(OnStatsReceived);
            statsStored                                 = Callback<UserStatsStored_t>.Create(OnStatsStored);
            isInited                                    = true;
        }

		/// <summary>
		/// Ons the stats stored.
		/// </summary>
		/// <param name="callback">Callback.</param>
        private void OnStatsStored(UserStatsStored_t callback)
        {
            if (!ShaqSteamManager.Instance.WasInitialized)
            {
                return;
            }
            
            if ((ulong) gameId != callback.m_nGameID)
            {
                return;
            }

            // Only k_EResultInvalidParam is logged. Other non-OK results pass silently.
            if (callback.m_eResult == EResult.k_EResultOK)
            {
                // done
            }
            else if (callback.m_eResult == EResult.k_EResultInvalidParam)
            {
                Debug.LogError("StoreStats - some failed to validate");
            }
            else
            {
                // Fail
            }
        }

		/// <summary>
		/// Ons the stats received.
		/// </summary>
		/// <param name="callback">Callback.</param>
        private void OnStatsReceived(UserStatsReceived_t callback)
        {
            if (!ShaqSteamManager.Instance.WasInitialized)
            {
                return;
            }

            if ((ulong) gameId != callback.m_nGameID)
            {
                return;
            }
            
            if (callback.m_eResult == EResult.k_EResultOK)
            {
                // Setting isRequestedStats here also stops RequestCurrentStats from sending again.
                // isValidStats is the gate for LateUpdate, so a failed reply leaves queued
                // increments waiting.
                isRequestedStats = true;
                isValidStats = true;
            }
            else
            {
            }
        }
        #endregion
        
        #region IStatsApi implementation
		/// <summary>
		/// Ons the late update.
		/// </summary>
        public void LateUpdate()
        {
            if (!isValidStats)
            {
                return;
            }

            if (!isInited || !ShaqSteamManager.Instance.WasInitialized)
            {
                return;
            }

            if (IsNewStats)
            {
                IsNewStats = false;
                // Each entry is applied as a read, add and write. Because SetStat raises
                // IsDirtyStats, the store below runs in the same frame. The queue is then cleared
                // even for stats whose read failed, which drops those increments.
                foreach (var statEntry in StatsToUpdate)
                {
                    UpdateAndSetStat(statEntry.Key, statEntry.Value);
                }
                StatsToUpdate.Clear();
            }

            if (IsDirtyStats)
            {
                // All SetStat calls made since the last store are pushed to Steam in this one
                // call.
                SteamUserStats.StoreStats();
                IsDirtyStats = false;
            }
        }

		/// <summary>
		/// Requests the current stats.
		/// </summary>
        public void RequestCurrentStats()
        {
            if (isRequestedStats)
            {
                return;
            }
            if (!isInited)
            {
                return;
            }
            if (!ShaqSteamManager.Instance.WasInitialized)
            {
                return;
            }
            // This keeps the bool returned by Steam. If it is false, a later call may try the
            // request again.
            isRequestedStats                            = SteamUserStats.RequestCurrentStats();
        }

		/// <summary>
		/// Resets all stats.
		/// </summary>
        public void ResetAllStats()
        {
            if (!isInited)
            {
                return;
            }
            if (!ShaqSteamManager.Instance.WasInitialized)
            {
                return;
            }

            // The true argument asks Steam to reset achievements along with the stats.
            SteamUserStats.ResetAllStats(true);
        }
        
        /// <summary>
		/// Gets the stat.
		/// </summary>
		/// <returns>The stat.</returns>
		/// <param name="name">Name.</param>
        public int GetStat(string name)
        {
            if (!isInited || !ShaqSteamManager.Instance.WasInitialized)
            {
                return -1;
            }
            int ret                                     = -1;
            // -1 doubles as the failure marker, so a stat that really holds -1 looks the same as a
            // failed read.
            return SteamUserStats.GetStat(name, out ret) ? ret : -1;
        }

		/// <summary>
		/// Sets the stat.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="value">Value.</param>
        public void SetStat(string name, int value)
        {
            if (!isInited || !ShaqSteamManager.Instance.WasInitialized)
            {
                return;
            }

            SteamUserStats.SetStat(name, value);

            IsDirtyStats                                = true;
        }
        
		/// <summary>
		/// Updates the stat.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="incrementValue">Increment value.</param>
        public void UpdateStat(string name, int incrementValue = 1)
        {
            if (!isInited || !ShaqSteamManager.Instance.WasInitialized)
            {
                return;
            }

            if (!StatsToUpdate.ContainsKey(name))
            {
                StatsToUpdate.Add(name, incrementValue);
            }
            else
            {
                // Repeated calls for the same name add together instead of replacing the earlier
                // value.
                StatsToUpdate[name] += incrementValue;
            }
            IsNewStats                                  = true;
        }

		/// <summary>
		/// Updates the and set stat.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="incrementValue">Increment value.</param>
        protected void UpdateAndSetStat(string name, int incrementValue)
        {
            // If the stored value is 10 and 5 is queued, SetStat receives 15. When the read fails
            // and returns -1, nothing is written.
            int currentValue                            = GetStat(name);
            if (currentValue == -1)
            {
                return;
            }
            
            currentValue                                += incrementValue;

            SetStat(name, currentValue);
        }
        #endregion
    }
}
