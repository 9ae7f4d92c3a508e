// Stand-in for UnityEngine.EventSystems: the EventSystem keeps the selection and runs its input module each frame (move and submit from the host's axes and buttons); events reach the handler interfaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public abstract class AbstractEventData
    {
        /// <summary>
        /// Nothing here sets used, so it stays false, and StandaloneInputModule's SendMove always
        /// reports the move as unused. In Unity, Use() sets it, and a used move keeps Submit from
        /// being sent that frame.
        /// </summary>
        public bool used { get; private set; }
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem system;
        public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
        public GameObject selectedObject
        {
            get { return system == null ? null : system.currentSelectedGameObject; }
            set { if (system != null) system.SetSelectedGameObject(value, this); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; } = -1;
        public Vector2 scrollDelta { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public MoveDirection moveDir { get; set; } = MoveDirection.None;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISelectHandler> selectHandler => (h, e) => h.OnSelect(e);
        public static EventFunction<IDeselectHandler> deselectHandler => (h, e) => h.OnDeselect(e);
        public static EventFunction<IMoveHandler> moveHandler => (h, e) => h.OnMove((AxisEventData)e);
        public static EventFunction<ISubmitHandler> submitHandler => (h, e) => h.OnSubmit(e);

        /// <summary>Calls the handler on every active and enabled component of the target that implements T; true when one did.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            // Here a handler that is not a Behaviour is still called on an inactive GameObject.
            // Unity's ExecuteEvents sends nothing to an inactive GameObject.
            Component[] handlers = target.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).ToArray();
            foreach (Component c in handlers)
            {
                try { functor((T)(object)c, eventData); }
                catch (Exception e) { Host.Report(e); }
            }
            return handlers.Length > 0;
        }
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem chosen;
        private GameObject selected;
        private bool selecting;

        /// <summary>The one set last, else the first active and enabled EventSystem.</summary>
        public static EventSystem current
        {
            get { return chosen != null && chosen.isActiveAndEnabled ? chosen : Object.FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.enabled); }
            set { chosen = value; }
        }

        public GameObject currentSelectedGameObject => selected;
        public bool alreadySelecting => selecting;
        public BaseInputModule currentInputModule => GetComponents<BaseInputModule>().FirstOrDefault(m => m.isActiveAndEnabled);

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        /// <summary>The old selection gets OnDeselect, the new one OnSelect; selecting the same object again does nothing.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            selecting = true;
            if (selected != this.selected)
            {
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
                this.selected = selected;
                ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            }
            selecting = false;
        }

        protected virtual void Update()
        {
            if (current != this) return;
            BaseInputModule module = currentInputModule;
            if (module != null) module.Process();
        }

        internal static void Clear() { chosen = null; }
    }

    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();
        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (m_PointerData.TryGetValue(id, out data) || !create) return false;
            data = new PointerEventData(eventSystem) { pointerId = id };
            m_PointerData.Add(id, data);
            return true;
        }
    }

    /// <summary>
    /// Each frame: a Horizontal/Vertical axis beyond 0.6 moves the selection (at once, again after repeatDelay, then
    /// inputActionsPerSecond times a second), and Submit goes to the selected object; the mouse pointer's data
    /// follows the scroll wheel. There is no pointer raycasting: nothing is under the mouse here.
    /// </summary>
    public class StandaloneInputModule : PointerInputModule
    {
        private float nextAction;
        private int repeats;
        private Vector2 lastMove;

        private const string horizontalAxis = "Horizontal", verticalAxis = "Vertical", submitButton = "Submit";
        private const float inputActionsPerSecond = 10f, repeatDelay = 0.5f;

        public override void Process()
        {
            EventSystem system = eventSystem;
            if (system == null) return;
            GameObject target = system.currentSelectedGameObject;
            if (!SendMove(system, target) && Input.GetButtonDown(submitButton))
                ExecuteEvents.Execute(system.currentSelectedGameObject, new BaseEventData(system), ExecuteEvents.submitHandler);
            GetPointerData(kMouseLeftId, out PointerEventData pointer, true);
            pointer.scrollDelta = Input.mouseScrollDelta;
        }

        private bool SendMove(EventSystem system, GameObject target)
        {
            var move = new Vector2(Input.GetAxisRaw(horizontalAxis), Input.GetAxisRaw(verticalAxis));
            bool fresh = lastMove.sqrMagnitude < 1e-6f;
            lastMove = move;
            if (move.sqrMagnitude < 1e-6f) { repeats = 0; return false; }
            if (!fresh && Time.unscaledTime < nextAction) return false;
            var data = new AxisEventData(system) { moveDir = Direction(move.x, move.y) };
            if (data.moveDir == MoveDirection.None) return false;
            nextAction = Time.unscaledTime + (repeats == 0 ? repeatDelay : 1f / inputActionsPerSecond);
            repeats++;
            ExecuteEvents.Execute(target, data, ExecuteEvents.moveHandler);
            return data.used;
        }

        private static MoveDirection Direction(float x, float y)
        {
            if (Math.Abs(x) < 0.6f && Math.Abs(y) < 0.6f) return MoveDirection.None;
            if (Math.Abs(x) > Math.Abs(y)) return x > 0 ? MoveDirection.Right : MoveDirection.Left;
            return y > 0 ? MoveDirection.Up : MoveDirection.Down;
        }
    }
}
