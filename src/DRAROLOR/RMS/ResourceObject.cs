using UnityEngine;
using com.lordazo.DRAROLOR.Utils;
using com.lordazo.DRAROLOR.RMS.ResourceLoaders;

namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// Lets listeners find out which resource object raised the event.
    /// </summary>
    public delegate void ResourceObjectDelegate(ResourceObject sender);
}
