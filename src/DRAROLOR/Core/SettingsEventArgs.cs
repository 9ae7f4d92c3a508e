/*
 * Carries one setting to event handlers, as a copy of the SettingsParam struct.
 */
using System;

namespace com.lordazo.DRAROLOR.Core
{
    public class SettingsEventArgs : EventArgs
    {
        public SettingsEventArgs(SettingsParam settingsParam)
        {
            SettingsParam = settingsParam;
        }

        public SettingsParam SettingsParam { get; private set; }
    }
}
