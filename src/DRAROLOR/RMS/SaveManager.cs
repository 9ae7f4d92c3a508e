namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// Holds the save the game reads and writes.
    /// </summary>
    public class SaveManager
    {
        private static SaveManager instance;

        public static SaveManager Instance
        {
            get { return instance ?? (instance = new SaveManager()); }
        }

        public SaveData CurrentSave { get; set; } = new SaveData();
    }
}
