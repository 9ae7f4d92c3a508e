using UnityEngine;

namespace com.lordazo.DRAROLOR
{
    public static class GameObjectEx
    {
        /// <summary>
        /// The component T of the active game object with that name, or null.
        /// </summary>
        public static T Find<T>(string goName) where T : Component
        {
            GameObject go = GameObject.Find(goName);
            return go != null ? go.GetComponent<T>() : null;
        }
    }
}
