// Stand-in for UnityEngine.Transform: the parent/child tree with real local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform par;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return par; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, par)) return;
            for (Transform t = p; t != null; t = t.par)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Host.ChangeActivation(go, () =>
            {
                par?.children.Remove(this);
                par = p;
                p?.children.Add(this);
                if (worldPositionStays)
                {
                    position = wp;
                    rotation = wr;
                }
            });
        }

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 position
        {
            get { return par == null ? lp : par.TransformPoint(lp); }
            set { lp = par == null ? value : par.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }
        public Quaternion rotation
        {
            get { return par == null ? lr : par.rotation * lr; }
            set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return par == null ? v : par.TransformPoint(v);
        }
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.Scale(new Vector3(Div(1, ls.x), Div(1, ls.y), Div(1, ls.z))) * Matrix4x4.Rotate(Quaternion.Inverse(lr)) * Matrix4x4.Translate(-lp);
                return par == null ? local : local * par.worldToLocalMatrix;
            }
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);

        public int GetSiblingIndex() => par == null ? Host.RootIndex(this) : par.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // A transform without a parent keeps its place here. Unity moves a root object to the
            // given index among the scene's roots.
            if (par == null) return;
            par.children.Remove(this);
            par.children.Insert(Mathf.Clamp(index, 0, par.children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
