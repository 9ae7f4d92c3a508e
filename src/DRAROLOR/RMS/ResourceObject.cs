using UnityEngine;
using com.lordazo.DRAROLOR.Utils;
using com.lordazo.DRAROLOR.RMS.ResourceLoaders;

namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// Lets listeners find out which resource object raised the event.
    /// </summary>
    public delegate void ResourceObjectDelegate(ResourceObject sender);

    /// <summary>
    /// A resource by type, location and name (a file name such as "level.entity", or a prefab
    /// name), with what its loader made of it.
    /// </summary>
    public class ResourceObject
    {
        public ResourceTypes resourceType;
        public ResourceLocationTypes resourceLocationType;
        public string resourceName;

        public ResourceObject(ResourceTypes type, ResourceLocationTypes locationType, string name)
        {
            resourceType = type;
            resourceLocationType = locationType;
            resourceName = name;
        }

        public object DeserializedObject { get; set; }

        public float Progress { get; set; }

        public bool Empty
        {
            get { return DeserializedObject == null; }
        }

        /// <summary>
        /// A file is known by its name without the extension and by the extension as its type;
        /// a prefab by its name and the type "prefab".
        /// </summary>
        public int ID
        {
            get
            {
                int dot = resourceName.LastIndexOf('.');
                if (resourceType == ResourceTypes.Prefab || dot < 0)
                    return GetIDByNameAndType(resourceName, resourceType.ToString().ToLowerInvariant(), "EN");
                return GetIDByNameAndType(resourceName.Substring(0, dot), resourceName.Substring(dot + 1), "EN");
            }
        }

        /// <summary>
        /// The same number for the same name, type and language in every run (FNV-1a).
        /// </summary>
        public static int GetIDByNameAndType(string name, string type, string lang)
        {
            uint hash = 2166136261;
            foreach (char c in lang + "/" + type + "/" + name)
                hash = (hash ^ c) * 16777619;
            return (int)hash;
        }
    }
}
