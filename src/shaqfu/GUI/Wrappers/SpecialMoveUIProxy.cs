using System.Collections.Generic;
using UnityEngine;

namespace com.lordazo.shaqfu.GUI.Wrappers
{
    /// <summary>
    /// An interface between a Game Object (class ContextActionContainer) showing a special move and
    /// the Manager(s)
    /// </summary>
    public class SpecialMoveUIProxy {
        public GameObject gameObject;
        public ContextActionContainer contextContainer;
        public Animator animator;
        public float contextBorder = 10f;

        // Maps the special move input actions from Manager
        private Dictionary<string, string> InputMapping = new Dictionary<string, string>
        {
            { "left", "HorizontalNegative"},
            { "right", "HorizontalPositive"},
            { "up", "VerticalPositive"},
            { "down", "VerticalNegative"}
        };

        public SpecialMoveUIProxy(GameObject fromGo) {
            this.gameObject = fromGo;
            this.contextContainer = this.gameObject.GetComponent<ContextActionContainer>();
            this.animator = this.gameObject.GetComponent<Animator>();
        }

        // Shows up at specific position
        public void Show(Vector3 newPosition) {
            // Activate first so the object is enabled before its position is set.
            this.ChangeState(true);
            // Corrects position basted on border
            this.UpdatePosition(newPosition);

        }

        // Updates icon based to desired move requested by Game Manager
        public void UpdateIcon(string moveAction) {
            if (string.IsNullOrEmpty(moveAction))
                return;
            // "clear" has no entry in the mapping, so it must return here before the lookup.
            if (moveAction == "clear")
                return; // No need to update here, ignore

            // Any value other than empty, "clear" or one of the four direction keys throws
            // KeyNotFoundException from the indexer.
            string iconAction = this.InputMapping[moveAction];
            this.contextContainer.SetAction(iconAction);
        }

        public void UpdatePosition(Vector3 newPosition) {
            Vector2 worldToNormalized = UnityEngine.Camera.main.WorldToViewportPoint(newPosition);
            // Viewport coordinates run 0 to 1, so scaling by 1920x1080 gives a point on that
            // reference canvas, e.g. (0.5, 0.02) becomes (960, 21.6).
            Vector2 worldToScreen = Vector2.Scale(worldToNormalized, new Vector2(1920f, 1080f));

            // Check bottom border
            worldToScreen.y = Mathf.Max(this.contextBorder, Mathf.Min(1080f-this.contextBorder, worldToScreen.y));

            // The cast assumes the object sits under a Canvas; a plain Transform throws
            // InvalidCastException.
            ((RectTransform)this.gameObject.transform).anchoredPosition = worldToScreen;
        }

        public void ChangeState(bool isEnabled) {
            this.gameObject.SetActive(isEnabled);
        }

        public void Clear() {
            this.UpdateIcon("clear");
            this.ChangeState(false);
            // Pending triggers are reset so a result fired before clearing does not replay when
            // the prompt is next shown.
            this.animator.ResetTrigger("Success");
            this.animator.ResetTrigger("Fail");
            this.animator.ResetTrigger("Time");
            this.animator.SetTrigger("Reset");
        }

        public void SuccessHit() {
            this.animator.SetTrigger("Success");
        }

        public void TimeFail() {
            this.animator.SetTrigger("Time");
        }

        public void FailHit() {
            this.animator.SetTrigger("Fail");
        }

    }
}
