using UnityEngine.EventSystems;

namespace Assets.Scripts.com.lordazo.DRAROLOR.RIS
{
    /// <summary>
    /// Standalone input module that lets the screens read its pointer state, e.g. what the mouse
    /// is dragging.
    /// </summary>
    public class StandaloneInputModulePlus : StandaloneInputModule
    {
        /// <summary>
        /// The pointer data of the pointer (-1 the left mouse button), made on first use.
        /// </summary>
        public PointerEventData GetPointerData(int pointerId)
        {
            PointerEventData data;
            GetPointerData(pointerId, out data, true);
            return data;
        }
    }
}
