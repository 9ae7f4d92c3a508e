/*
 * Placement (position, scale, rotation, child rotation flag, custom gap) and name of an entity to
 * activate, with the activated entity's int and a destroyed flag.
 */
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Structs
{
    public struct ActivatorStruct
    {
        public Vector3 Position;
        public Vector3 Scale;
        public Quaternion Rotation;
        public bool IsRotateChild;
        public float CustomGap;
        public string EntityName;
        public int ActivatedEntity;
        public bool WasDestroyed;
    }
}
