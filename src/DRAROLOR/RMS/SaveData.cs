namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// The sections of a save.
    /// </summary>
    public class SaveData
    {
    }
}
