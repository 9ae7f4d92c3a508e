/*
 * Holds the settings for a destruction effect. Position builds a new Vector3 from x, y and z on
 * every read.
 */
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components {
    public struct DestructionComponent {
        public float x;

        public float y;

        public float z;

        public bool rotate;

        public float rotationOffest;

        public float sizeMin;

        public float sizeMax;

        public float ratio;
        public string name;

        public Vector3 Position => new Vector3(x, y, z);
    }
}
