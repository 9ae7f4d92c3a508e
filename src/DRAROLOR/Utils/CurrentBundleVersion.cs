using UnityEngine;

namespace Assets.Scripts.com.lordazo.DRAROLOR.Utils
{
    /// <summary>
    /// The version of the running build, as shown on the settings screen.
    /// </summary>
    public class CurrentBundleVersion
    {
        public readonly string version = Application.version;
    }
}
