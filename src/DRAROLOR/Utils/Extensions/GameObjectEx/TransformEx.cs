using UnityEngine;

namespace com.lordazo.DRAROLOR.Utils.Extensions.GameObjectEx
{
    /// <summary>
    /// The transform look-ups of com.lordazo.DRAROLOR.Utils.Extensions, for the files that import
    /// this namespace.
    /// </summary>
    public static class TransformEx
    {
        public static Transform FindInChildrenRecursively(this Transform parent, string childName)
        {
            return com.lordazo.DRAROLOR.Utils.Extensions.TransformExtensions.FindInChildrenRecursively(parent, childName);
        }
    }
}
