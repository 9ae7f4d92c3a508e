/*
 * View controller that only holds inspector references: a hint label, a stripes object and alert
 * items.
 */
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    public class CutsceneViewController : BaseViewController
    {
        public Text hintText;
        public GameObject stripes;
        public SessionViewController.AlertItem[] alerts;
    }
}
