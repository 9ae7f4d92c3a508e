/*
 * Names a socket and its position offset for an entity. ApplyDefault turns the offset text into a
 * Vector3 once.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.Utils.Vectors;

using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct ContextSocketComponent : IDefaultValueComponent
    {
        public string socketName;
        public string offset;

        public Transform SocketTransform { get; set; }
        public Vector3 Offset { get; set; }

        public void ApplyDefault(int entityIndex = -1)
        {
            // With no offset text, Offset keeps its default value. Otherwise it is parsed with ';'
            // as the separator.
            if (!string.IsNullOrEmpty(offset))
            {
                Offset = VectorUtils.ParseStrToVec3(offset, ';');
            }
        }
    }
}
