// Stand-in for UnityEngine.Object.Instantiate's copying: clones a GameObject tree with its components' fields, remapping references inside the tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.isDestroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = Build(src, map, null);
            root.name = src.name + "(Clone)";
            if (src.isAsset) root.active = true;
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
            if (position.HasValue) { root.tr.position = position.Value; root.tr.rotation = rotation ?? Quaternion.identity; }
            else if (src.tr.par != null) { root.tr.position = src.tr.position; root.tr.rotation = src.tr.rotation; }
            foreach (GameObject n in Host.SubTree(root))
            {
                Host.Register(n);
                foreach (Component c in n.components)
                    if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
            }
            if (root.activeInHierarchy) Host.ActivateTree(root);
            return map[original];
        }

        private static GameObject Build(GameObject src, Dictionary<Object, Object> map, GameObject parent)
        {
            var n = new GameObject(src.name, false) { active = src.active, tag = src.tag, layer = src.layer };
            if (src.tr is RectTransform rect) n.MakeRect().CopyRect(rect);
            map[src] = n;
            map[src.tr] = n.tr;
            n.tr.lp = src.tr.lp;
            n.tr.lr = src.tr.lr;
            n.tr.ls = src.tr.ls;
            if (parent != null) { n.tr.par = parent.tr; parent.tr.children.Add(n.tr); }
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.isDestroyed) map[c] = n.AddRaw(c.GetType());
            foreach (Transform child in src.tr.children) Build(child.go, map, n);
            return n;
        }

        private static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            // This copies every instance field, including private ones without SerializeField.
            // Unity's Instantiate copies only serialized fields and leaves the rest at their
            // initial values.
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
#pragma warning restore SYSLIB0050
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object n) ? n : o;
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case AnimationCurve c: return new AnimationCurve(c.keys);
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object e in list) copy.Add(Remap(e, map));
                    return copy;
                // Other reference values, such as dictionaries or plain class instances, come back
                // as the same object, so the clone shares them with the original. Unity gives a
                // clone fresh copies of serializable classes and does not copy dictionaries.
                default: return value;
            }
        }
    }
}
