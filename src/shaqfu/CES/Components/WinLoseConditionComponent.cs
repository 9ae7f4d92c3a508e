/*
 * Holds a win, lose or mini condition picked by type, its IsDirty and WasDirty flags, and its end
 * settings: a movie, a win delay, fade-out and cutscene entries.
 */
namespace com.lordazo.shaqfu.CES.Components
{
    public struct WinLoseConditionComponent
    {
        public const string TYPE_WIN = "win";
        public const string TYPE_LOSE = "lose";
        public const string TYPE_MINI = "mini";
        public string type;
        public bool IsDirty { get; set; }
        public bool WasDirty { get; set; }
        public string movie;
        public float winDelay;
        public bool fadeOut;
        public string[] winCutscene;
    }
}
