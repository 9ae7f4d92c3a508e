using com.lordazo.DRAROLOR.CES.Systems;
using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Components
{
    /// <summary>
    /// The game object of an entity with its often used components cached. Every entity has one;
    /// the default value has no game object.
    /// </summary>
    public struct GameObjectComponent
    {
        public GameObject gameObject;
        public Transform transform;
        public Animator animator;
        public Rigidbody rigidBody;
        public Collider collider;
        public ProxyBehaviour proxyBehaivour;
        private bool noAutoActivate;

        /// <summary>
        /// Whether activating the entity turns its game object on; on unless turned off.
        /// </summary>
        public bool AutoActivate
        {
            get { return !noAutoActivate; }
            set { noAutoActivate = !value; }
        }

        public GameObjectComponent(GameObject go) : this()
        {
            Init(go);
        }

        public void Init(GameObject go)
        {
            gameObject = go;
            transform = go != null ? go.transform : null;
            animator = go != null ? go.GetComponent<Animator>() : null;
            rigidBody = go != null ? go.GetComponent<Rigidbody>() : null;
            collider = go != null ? go.GetComponent<Collider>() : null;
            proxyBehaivour = go != null ? go.GetComponent<ProxyBehaviour>() : null;
        }
    }
}
