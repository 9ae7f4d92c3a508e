// Stand-in for UnityEngine.RectTransform, Canvas and UnityEngine.UI (Graphic, Text, Image, RawImage, Selectable, Button, Toggle, Slider, ScrollRect, layout groups): they keep their values, listeners run when a value changes or a button is pressed; nothing is drawn.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// A UI object's transform. Its rect follows Unity's rules: size = sizeDelta + parent size * (anchorMax - anchorMin),
    /// and anchoredPosition is the pivot's place relative to the anchors, kept in localPosition. A root canvas is the
    /// size of the screen.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f), m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        private Rect ParentRect => par is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
        private Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
                return pr.position + Vector2.Scale(pr.size, a);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)lp - AnchorReference; }
            set { Vector2 p = AnchorReference + value; lp = new Vector3(p.x, p.y, lp.z); }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = !(par is RectTransform) && go.GetComponent<Canvas>() != null
                    ? new Vector2(Screen.width, Screen.height)
                    : m_SizeDelta + Vector2.Scale(ParentRect.size, m_AnchorMax - m_AnchorMin);
                return new Rect(-Vector2.Scale(m_Pivot, size), size);
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }

        internal void CopyRect(RectTransform from)
        {
            m_AnchorMin = from.m_AnchorMin;
            m_AnchorMax = from.m_AnchorMax;
            m_Pivot = from.m_Pivot;
            m_SizeDelta = from.m_SizeDelta;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public VerticalWrapMode verticalOverflow { get; set; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        /// <summary>Sizes the rect to the texture.</summary>
        public override void SetNativeSize()
        {
            if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    [Serializable]
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3 }
        public Mode mode { get; set; }
    }

    /// <summary>
    /// Keeps interactable and its navigation. Automatic navigation picks, as Unity does, the nearest active interactable
    /// selectable whose position lies in the direction of the move (world positions; objects at one place find none).
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IMoveHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };

        public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }
        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                EventSystem es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
            }
        }
        protected bool isPointerInside { get; set; }
        protected bool hasSelection { get; set; }

        public virtual bool IsInteractable() => m_Interactable;

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        protected Selectable Find(Navigation.Mode axis, Vector3 localDir)
        {
            if ((m_Navigation.mode & axis) == 0) return null;
            Vector3 dir = transform.rotation * localDir, from = transform.position;
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            foreach (Selectable s in Object.FindObjectsOfType<Selectable>())
            {
                if (s == this || !s.isActiveAndEnabled || !s.IsInteractable() || s.m_Navigation.mode == Navigation.Mode.None) continue;
                Vector3 v = s.transform.position - from;
                float dot = Vector3.Dot(dir, v);
                if (dot <= 0) continue;
                float score = dot / v.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = s; }
            }
            return best;
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: next = Find(Navigation.Mode.Horizontal, Vector3.left); break;
                case MoveDirection.Right: next = Find(Navigation.Mode.Horizontal, Vector3.right); break;
                case MoveDirection.Up: next = Find(Navigation.Mode.Vertical, Vector3.up); break;
                case MoveDirection.Down: next = Find(Navigation.Mode.Vertical, Vector3.down); break;
            }
            if (next != null && next.IsActive()) eventData.selectedObject = next.gameObject;
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; }
        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; }
    }

    /// <summary>A submit on an active, interactable button runs onClick.</summary>
    public class Button : Selectable, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        private void Press()
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
        /// <summary>
        /// Only a submit presses the button here, since the class handles no pointer click. Unity's
        /// Button also runs onClick on a left click over it.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    /// <summary>Setting isOn to a new value runs onValueChanged; a submit flips it.</summary>
    public class Toggle : Selectable, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        private void Flip()
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
        /// <summary>
        /// Only a submit flips the toggle here, since no pointer click is handled. Unity's Toggle
        /// also flips on a left click, and it follows a toggle group, which this class has none of.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) => Flip();
    }

    /// <summary>
    /// The value stays within minValue..maxValue; a new value runs onValueChanged. Left and right moves step it by a tenth
    /// of the range when no selectable lies that way.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float value { get { return m_Value; } set { Set(value); } }

        private void Set(float input)
        {
            float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }

        public override void OnMove(AxisEventData eventData)
        {
            float step = (m_MaxValue - m_MinValue) * 0.1f;
            // Only left and right step the value; up and down always navigate. In Unity a vertical
            // slider steps on up and down, and a whole-number slider steps by 1 instead of a tenth
            // of the range.
            if (IsActive() && IsInteractable() && eventData.moveDir == MoveDirection.Left && Find(Navigation.Mode.Horizontal, Vector3.left) == null) Set(value - step);
            else if (IsActive() && IsInteractable() && eventData.moveDir == MoveDirection.Right && Find(Navigation.Mode.Horizontal, Vector3.right) == null) Set(value + step);
            else base.OnMove(eventData);
        }
    }

    /// <summary>
    /// The normalized positions follow Unity's rule from the content's bounds inside the viewport (the scroll rect's own
    /// rect when there is no viewport); setting one moves the content. Nothing scrolls by itself: velocity is kept.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public Vector2 velocity { get; set; }

        private RectTransform ViewRect => viewport != null ? viewport : (RectTransform)transform;

        private void Measure(out Bounds view, out Bounds cont)
        {
            RectTransform vr = ViewRect;
            Rect r = vr.rect;
            view = new Bounds(new Vector3(r.center.x, r.center.y, 0), new Vector3(r.width, r.height, 0));
            cont = view;
            if (content == null) return;
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);
            Matrix4x4 m = vr.worldToLocalMatrix;
            cont = new Bounds(m.MultiplyPoint3x4(corners[0]), Vector3.zero);
            for (int i = 1; i < 4; i++) cont.Encapsulate(m.MultiplyPoint3x4(corners[i]));
        }

        public float verticalNormalizedPosition
        {
            get
            {
                Measure(out Bounds view, out Bounds cont);
                if (cont.size.y <= view.size.y) return view.min.y > cont.min.y ? 1f : 0f;
                return (view.min.y - cont.min.y) / (cont.size.y - view.size.y);
            }
            set
            {
                Measure(out Bounds view, out Bounds cont);
                if (content == null) return;
                float hidden = cont.size.y - view.size.y;
                float shift = view.min.y - value * hidden - cont.min.y;
                Vector3 lp = content.localPosition;
                if (Math.Abs(shift) > 0.01f) content.localPosition = new Vector3(lp.x, lp.y + shift, lp.z);
            }
        }
    }

    /// <summary>
    /// No layout group arranges anything here: the groups only keep their values. Unity's layout
    /// groups set the positions and sizes of their children's rects.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float m_Spacing;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
