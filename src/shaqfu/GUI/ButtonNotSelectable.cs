using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Button that clicks without ever taking the selection (no navigation), so the selection stays
    /// on the screen that handles move and scroll input (the chapter arrows).
    /// </summary>
    public class ButtonNotSelectable : Button
    {
        protected override void Awake()
        {
            base.Awake();
            navigation = new Navigation { mode = Navigation.Mode.None };
        }
    }
}
