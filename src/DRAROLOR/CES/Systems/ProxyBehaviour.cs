using com.lordazo.shaqfu.Utils.Collections;
using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Systems
{
    /// <summary>
    /// Records the trigger contacts of its game object for the systems: triggersEnter holds the
    /// colliders that entered this frame, triggersStay those that are inside.
    /// </summary>
    public class ProxyBehaviour : MonoBehaviour
    {
        public ReuseList<Collider> triggersEnter = new ReuseList<Collider>(8, 8);
        public ReuseList<Collider> triggersStay = new ReuseList<Collider>(8, 8);

        public void Clear()
        {
            triggersEnter.ClearIndexes();
            triggersStay.ClearIndexes();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!triggersEnter.Contains(other))
                triggersEnter.Add(other);
        }

        private void OnTriggerStay(Collider other)
        {
            if (!triggersStay.Contains(other))
                triggersStay.Add(other);
        }

        private void OnTriggerExit(Collider other)
        {
            triggersEnter.Remove(other);
            triggersStay.Remove(other);
        }

        private void LateUpdate()
        {
            triggersEnter.ClearIndexes();
        }
    }
}
