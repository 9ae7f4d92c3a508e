namespace com.lordazo.shaqfu.Core
{
    /// <summary>
    /// A level that the menu mode is asked to load: level, chapter and, for a start inside the
    /// level, the zone (-1 for the chapter's start).
    /// </summary>
    public class MenuLoadLevelInfo
    {
        public MenuLoadLevelInfo(int levelIndex, int chapterIndex, int zoneIndex = -1)
        {
            LevelIndex = levelIndex;
            ChapterIndex = chapterIndex;
            ZoneIndex = zoneIndex;
        }

        public int LevelIndex { get; private set; }
        public int ChapterIndex { get; private set; }
        public int ZoneIndex { get; private set; }
    }
}
