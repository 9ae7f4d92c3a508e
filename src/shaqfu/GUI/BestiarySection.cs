using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// One titled group of the bestiary list; Items[0] is the template the list grows from.
    /// </summary>
    public class BestiarySection : MonoBehaviour
    {
        public Text Name;
        public List<BestiaryButton> Items;
    }
}
