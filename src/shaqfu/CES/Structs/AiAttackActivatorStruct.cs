/*
 * Placement and name of an entity for an AI attack, with the activated entity's int; InitialDelay
 * and Delay are each given both as a parameter name and as a float value.
 */
using UnityEngine;
namespace com.lordazo.shaqfu.CES.Structs
{
    public struct AiAttackActivatorStruct
    {
        public Vector3 Position;
        public Vector3 Scale;
        public Quaternion Rotation;
        public string EntityName;
        public int ActivatedEntity;
        public bool IsRotateChild;
        public string InitialDelayParam;
        public float InitialDelayValue;
        public string DelayParam;
        public float DelayValue;
    }
}
