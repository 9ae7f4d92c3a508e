using com.lordazo.DRAROLOR.CES.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.Utils
{
    public static class PhysicsUtils
    {
        /// <summary>
        /// Where a ray from height above the position, going down distance, first meets a solid
        /// collider that is not part of the entity; the position itself when it meets none. Pass
        /// a negative index for no entity.
        /// </summary>
        public static Vector3 GetGroundPosition(int entityIndex, Vector3 position, float distance = 20f, float height = 5f)
        {
            Vector3 origin = position + Vector3.up * height;
            RaycastHit[] hits = Physics.RaycastAll(origin, Vector3.down, distance, Physics.DefaultRaycastLayers);
            float nearest = float.PositiveInfinity;
            Vector3 ground = position;
            foreach (var hit in hits)
            {
                if (hit.collider.isTrigger || hit.distance >= nearest || IsPartOfEntity(hit.collider.transform, entityIndex))
                {
                    continue;
                }
                nearest = hit.distance;
                ground = hit.point;
            }
            return ground;
        }

        /// <summary>
        /// Entity objects are named "name%index"; the transform or one of its parents must carry
        /// the entity's index.
        /// </summary>
        private static bool IsPartOfEntity(Transform transform, int entityIndex)
        {
            if (entityIndex < 0)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (EntityWorld.GetIndexByName(t.name) == entityIndex)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
