/*
 * Draws the rhythm prompts for a dance sequence using pooled button objects. Init fills the pool
 * to ten buttons, wraps each DanceAction in an ActionObject with its input name and timeline time,
 * stores the timing windows and sizes the back frame. The caller then drives UpdateState with the
 * current time and reports results through HitAction. Each ActionObject borrows a button once it
 * comes within visibleTime, slides it toward the hit line, marks a MISS after normalGap, and
 * returns the button after normalGap plus perfectGap. Any inactive button counts as free in the
 * pool.
 */
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.shaqfu.CES.Components;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    public class DanceViewController : MonoBehaviour
    {
        /// <summary>
        /// Element 0 is the template. Init deactivates it and ExpandPool clones it, so the list
        /// must contain at least that element.
        /// </summary>
        [SerializeField]
        private List<GameObject> _buttonPool;
        [SerializeField]
        private Animator _back;
        [SerializeField]
        private Animator _splash;
        public Text points;

        private List<ActionObject> actionObjects;

        public float visibleTime;
        public float normalGap;
        public float perfectGap;
        public float hudSpeed;

        public void Init(IEnumerable<DanceAction> actions, float normalGap, float perfectGap, float hudSpeed, float visibleTime)
        {
            const int PoolSize = 10;
            _buttonPool[0].SetActive(false);

            // Grows the pool to 10 buttons up front. GetButtonFromPool adds more later if needed.
            for (int i = 1; _buttonPool.Count < PoolSize; i++)
            {
                ExpandPool();
            }

            actionObjects = new List<ActionObject>();
            foreach (var danceAction in actions)
            {
                actionObjects.Add(new ActionObject(this, danceAction.InputOrder, danceAction.Timeline));
            }
            this.normalGap = normalGap;
            this.perfectGap = perfectGap;
            this.hudSpeed = hudSpeed;
            this.visibleTime = visibleTime;

            RectTransform rct = _back.GetComponent<RectTransform>();
            // The back's height is the template child's height minus 16, plus the button travel on
            // both sides of the hit line across the part of the window outside perfectGap.
            // Example: child 100, normalGap 0.3, perfectGap 0.1, hudSpeed 200 gives 84 + 0.2*200*2
            // = 164.
            rct.sizeDelta = new Vector2(rct.sizeDelta.x, _buttonPool[0].transform.GetChild(0).GetComponent<RectTransform>().rect.height - 16 + (normalGap - perfectGap) * hudSpeed * 2);
        }

        public void Deactivate()
        {
            this.gameObject.SetActive(false);
            // actionObjects stays null until the first Init.
            if (null != actionObjects)
            {
                actionObjects.Clear();
            }
            foreach (var button in _buttonPool)
            {
                button.SetActive(false);
            }
        }

        public void UpdateState(float time)
        {
            foreach (var actionObject in actionObjects)
            {
                actionObject.UpdateState(time);
            }
        }

        public void HitAction(int result, int leftCount)
        {
            // Picks the action at index Count - leftCount; for example, with 5 actions and
            // leftCount 3, index 2 gets the hit. A negative leftCount skips the action and the
            // splash, and only the back animates.
            if (leftCount >= 0)
            {
                actionObjects[actionObjects.Count - leftCount].Hit(result);
                _splash.SetInteger("Result", result);
                _splash.SetTrigger("ResultTrigger");
            }
            _back.SetInteger("Result", result);
            _back.SetTrigger("ResultTrigger");
        }

        public GameObject GetButtonFromPool()
        {
            // Returns the first inactive button. If all buttons are in use, the pool grows by one.
            var btn = _buttonPool.Where((button) => !button.activeSelf).FirstOrDefault();
            if (null == btn)
            {
                btn = ExpandPool();
            }
            return btn;
        }

        private GameObject ExpandPool()
        {
            var newButton = GameObject.Instantiate(_buttonPool[0]);
            // Clones take the template's parent and scale so they sit in the same layout.
            newButton.transform.parent = _buttonPool[0].transform.parent;
            newButton.transform.localScale = _buttonPool[0].transform.localScale;
            newButton.SetActive(false);
            _buttonPool.Add(newButton);

            return newButton;
        }

        /// <summary>
        /// One prompt on the timeline. actionName is cleared once the prompt is resolved by a hit
        /// or a miss, which makes both outcomes happen at most once.
        /// </summary>
        private class ActionObject
        {
            private string actionName;
            private float time;
            private GameObject button;
            private DanceViewController controller;

            public ActionObject(DanceViewController controller, string actionName, float time)
            {
                this.controller = controller;
                this.actionName = actionName;
                this.time = time;
            }

            public void UpdateState(float time)
            {
                // Nothing happens before time minus visibleTime. Trace with time 10, visibleTime
                // 2, normalGap 0.3, perfectGap 0.1: the prompt appears at 8, gets "InGap" from
                // 9.7, is marked a miss at 10.3 if not hit, and is released at 10.4.
                if ((this.time - controller.visibleTime) <= time)
                {
                    if ((this.time + controller.normalGap + controller.perfectGap) <= time)
                    {
                        if (null != button)
                        {
                            button.SetActive(false);
                            button = null;
                        }
                        return;
                    }
                    if (null == this.button)
                    {
                        this.button = controller.GetButtonFromPool();
                        this.button.SetActive(true);
                        // With gamepad input, a "ContextAttack" prompt shows the "Jump" action's
                        // label. The stored actionName stays unchanged.
                        if (actionName == "ContextAttack" && InputManager.Instance.IsInputFromGamepad)
                        {
                            this.button.GetComponent<ContextActionContainer>().SetAction("Jump");
                        }
                        else
                        {
                            this.button.GetComponent<ContextActionContainer>().SetAction(actionName);
                        }
                    }
                    var delta = this.time - time;
                    // Removes perfectGap from the distance so the button rests on the line
                    // throughout the perfect window. For example, delta 0.05 gives 0 and delta
                    // -0.25 gives -0.15; upcoming prompts sit above the line and past ones below
                    // it.
                    delta = Mathf.Sign(delta) * Mathf.Max(0, Mathf.Abs(delta) - controller.perfectGap);
                    this.button.GetComponent<RectTransform>().localPosition = Vector3.up * delta * controller.hudSpeed;
                    if ((this.time + controller.normalGap) <= time && !string.IsNullOrEmpty(actionName))
                    {
                        actionName = null;
                        var anim = button.GetComponent<Animator>();
                        anim.SetInteger("Result", (int)DanceResult.MISS);
                        anim.SetTrigger("ResultTrigger");
                    }
                    else if ((this.time - controller.normalGap) <= time)
                    {
                        // Triggered on every update from time minus normalGap onward, whenever the
                        // miss branch above does not run.
                        button.GetComponent<Animator>().SetTrigger("InGap");
                    }
                }
            }

            public void Hit(int result)
            {
                // Only the first result counts. The button may still be null if the hit comes
                // before the prompt became visible.
                if (!string.IsNullOrEmpty(actionName))
                {
                    actionName = null;
                    if (null != button)
                    {
                        var anim = button.GetComponent<Animator>();
                        anim.SetInteger("Result", result);
                        anim.SetTrigger("ResultTrigger");
                    }
                }
            }
        }
    }
}
