using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    /// <summary>
    /// The level music: themes pushed over a default theme, the last pushed one playing. IsDirty
    /// tells that the theme to play has changed.
    /// </summary>
    public struct MusicProcessorComponent : IDefaultValueComponent
    {
        private string defaultMusicTheme;

        public Stack<string> MusicThemes { get; set; }
        public bool IsDirty { get; set; }

        /// <summary>
        /// Plays when no theme is pushed.
        /// </summary>
        public string DefaultMusicTheme
        {
            get { return defaultMusicTheme; }
            set
            {
                defaultMusicTheme = value;
                IsDirty = true;
            }
        }

        public void ApplyDefault(int entityIndex = -1)
        {
            if (MusicThemes == null)
            {
                MusicThemes = new Stack<string>();
            }
            else
            {
                MusicThemes.Clear();
            }
            IsDirty = true;
        }

        public void PushDirtyMusic(string theme)
        {
            if (MusicThemes == null)
            {
                MusicThemes = new Stack<string>();
            }
            MusicThemes.Push(theme);
            IsDirty = true;
        }

        /// <summary>
        /// Drops the last pushed theme; with none pushed nothing changes.
        /// </summary>
        public void PopDirtyMusic()
        {
            if (MusicThemes == null || MusicThemes.Count <= 0)
            {
                return;
            }
            MusicThemes.Pop();
            IsDirty = true;
        }
    }
}
