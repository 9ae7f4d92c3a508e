/*
 * Finds a descendant transform by name with a depth-first walk over the children.
 */
using UnityEngine;

namespace com.lordazo.DRAROLOR.Utils.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The first descendant with that name, depth first, or null.
        /// </summary>
        public static Transform FindInChildrenRecursively(this Transform parent, string childName)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == childName)
                    return child;
                // Each child's whole subtree is searched before the next sibling, so a match under
                // child 0 is returned ahead of a same-named child 1.
                Transform found = child.FindInChildrenRecursively(childName);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
