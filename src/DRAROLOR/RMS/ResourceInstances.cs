using System.Collections.Generic;

namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// Instances of one prefab made ahead of use.
    /// </summary>
    public class ResourceInstances
    {
        public List<UnityEngine.Object> Instances = new List<UnityEngine.Object>();
    }
}
