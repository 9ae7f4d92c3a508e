using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.Utils.Collections;
using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Systems
{
    /// <summary>
    /// Takes an active entity out of the world once it has been active for its delay (a delay of
    /// zero or less never runs out), or, with destroyInvisible, once it is more than
    /// invisibleTreshold beyond the camera's sides. A pooled entity goes back to its pool.
    /// </summary>
    public class AutoDestroySystem : EntitySystem
    {
        EventedList<AutoDestroyComponent> autoDestroyComponents;
        EventedList<GameObjectComponent> goComponents;

        public AutoDestroySystem() : base(typeof(AutoDestroyComponent))
        {
        }

        protected override void Begin()
        {
            base.Begin();
            autoDestroyComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AutoDestroyComponent>();
            goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
        }

        public override void ProcessEntity(int entityIndex)
        {
            if (!entityWorld.IsEntityActiveStrict(entityIndex))
                return;
            var c = autoDestroyComponents[entityIndex];
            c.DestroyTimeout += Time.deltaTime;
            bool timeOut = c.delay > 0f && c.DestroyTimeout >= c.delay;
            bool invisible = false;
            if (c.destroyInvisible && Camera.main != null && goComponents[entityIndex].transform != null)
            {
                float x = Camera.main.WorldToViewportPoint(goComponents[entityIndex].transform.position).x;
                invisible = x < -c.invisibleTreshold || x > 1f + c.invisibleTreshold;
            }
            if (timeOut || invisible)
            {
                c.DestroyTimeout = 0f;
                entityWorld.DeactivateEntity(entityIndex);
            }
            autoDestroyComponents.SetElement(entityIndex, c);
        }
    }
}
