using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// Loading screen: a background picture of the level being loaded and a progress bar.
    /// </summary>
    public class LoadingViewController : BaseViewController
    {
        public RawImage Back;
        public Image ProgressBar;

        /// <summary>
        /// A null background shows the screen without a picture. resetProgress starts the bar
        /// from empty; without it a load already running keeps its progress.
        /// </summary>
        public void Show(Texture background, bool resetProgress)
        {
            Back.texture = background;
            Back.gameObject.SetActive(background != null);
            if (resetProgress)
            {
                SetLoadProgress(0f);
            }

            base.Show();
        }

        /// <summary>
        /// Progress from 0 (nothing loaded) to 1 (done).
        /// </summary>
        public void SetLoadProgress(float progress)
        {
            ProgressBar.fillAmount = Mathf.Clamp01(progress);
        }
    }
}
