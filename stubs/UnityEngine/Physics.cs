// Stand-in for UnityEngine.Physics, Ray, RaycastHit, LayerMask, Joint, NavMesh and NavMeshPath: nothing moves by itself; trigger contacts and queries answer from the colliders' world bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        /// <summary>Unity's built-in layer names; any other name answers -1.</summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    /// <summary>As in Unity, a ray does not hit a collider it starts inside.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        private static List<KeyValuePair<Collider, Collider>> contacts = new List<KeyValuePair<Collider, Collider>>();

        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Hits(ray.origin, ray.direction, maxDistance, layerMask).Any();
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Hits(origin, direction, maxDistance, layerMask).ToArray();

        /// <summary>The enabled colliders on active objects in the layers (triggers too, as Unity's default), that the ray meets within maxDistance.</summary>
        private static IEnumerable<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            foreach (Collider c in Host.FindObjects(typeof(Collider), false).Cast<Collider>())
            {
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float near = 0f, far = maxDistance;
                bool hit = true;
                for (int i = 0; i < 3 && hit; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f) { hit = origin[i] >= b.min[i] && origin[i] <= b.max[i]; continue; }
                    float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit) yield return new RaycastHit { collider = c, distance = near, point = origin + d * near };
            }
        }

        /// <summary>
        /// Run by Host at the start of each frame, before Update: every pair of enabled colliders on active objects, one of
        /// them a trigger, whose bounds overlap gets OnTriggerEnter (first frame) or OnTriggerStay on both objects; a pair
        /// that no longer overlaps gets OnTriggerExit on the objects that are still there.
        /// </summary>
        internal static void Step()
        {
            Collider[] all = Host.FindObjects(typeof(Collider), false).Cast<Collider>().Where(c => c.enabled).ToArray();
            var now = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            List<KeyValuePair<Collider, Collider>> before = contacts;
            contacts = now;
            foreach (var pair in before)
                if (!now.Any(p => Same(p, pair))) Send(pair, "OnTriggerExit");
            foreach (var pair in now)
                Send(pair, before.Any(p => Same(p, pair)) ? "OnTriggerStay" : "OnTriggerEnter");
        }

        internal static void Reset() { contacts.Clear(); }

        private static bool Same(KeyValuePair<Collider, Collider> x, KeyValuePair<Collider, Collider> y) =>
            (ReferenceEquals(x.Key, y.Key) && ReferenceEquals(x.Value, y.Value)) || (ReferenceEquals(x.Key, y.Value) && ReferenceEquals(x.Value, y.Key));

        private static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            Send(pair.Key, pair.Value, message);
            Send(pair.Value, pair.Key, message);
        }

        /// <summary>As in Unity, trigger messages reach disabled behaviours too.</summary>
        private static void Send(Collider to, Collider other, string message)
        {
            if (Object.IsNull(to) || to.gameObject == null || !to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (!mb.isDestroyed && mb.go.activeInHierarchy) Host.Call(mb, message, other);
        }
    }

    public class Joint : Component { }

    /// <summary>There is no navigation mesh here: every path is the straight line from start to end.</summary>
    public sealed class NavMeshPath
    {
        internal Vector3[] points = new Vector3[0];
        public int GetCornersNonAlloc(Vector3[] results)
        {
            int n = Math.Min(results.Length, points.Length);
            Array.Copy(points, results, n);
            return n;
        }
    }

    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.points = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
