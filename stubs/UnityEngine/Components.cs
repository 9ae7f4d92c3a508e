// Stand-in for UnityEngine.Collider, BoxCollider, Rigidbody, Animator, Camera and Gizmos: they keep their values; nothing moves, animates or draws by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool enabledState = true;
        public bool enabled { get { return enabledState; } set { enabledState = value; } }
        public bool isTrigger;
        /// <summary>
        /// A collider type without its own override gets bounds of zero size at the transform's
        /// position here. In Unity, a collider's bounds cover its shape in world space.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds
        {
            get
            {
                Vector3 e = m_Size * 0.5f;
                var b = new Bounds(transform.TransformPoint(m_Center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(m_Center + new Vector3((i & 1) == 0 ? e.x : -e.x, (i & 2) == 0 ? e.y : -e.y, (i & 4) == 0 ? e.z : -e.z)));
                return b;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;

        /// <summary>
        /// Here a trigger stays set until ResetTrigger is called. In Unity, a transition that uses
        /// the trigger clears it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        /// <summary>
        /// This is empty here, so the animator does not advance. Unity's Animator.Update steps the
        /// animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
        /// <summary>Nothing animates here: every state counts as finished.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = 1f };
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    /// <summary>A perspective camera with Unity's default 60 degree field of view, on a 16:9 screen.</summary>
    public class Camera : Behaviour
    {
        private const float Aspect = 16f / 9f;
        private static readonly float HalfHeight = (float)Math.Tan(30f * Mathf.Deg2Rad);

        public static Camera main
        {
            get
            {
                foreach (Object o in Host.FindObjects(typeof(Camera), false))
                    if (o is Camera c && c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hy = v.z * HalfHeight;
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * hy * Aspect, (v.y - 0.5f) * 2f * hy, v.z);
        }

        public Ray ViewportPointToRay(Vector3 v) => new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hy = l.z * HalfHeight;
            if (hy == 0) hy = 1e-6f;
            return new Vector3(0.5f + l.x / (hy * Aspect) * 0.5f, 0.5f + l.y / hy * 0.5f, l.z);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
