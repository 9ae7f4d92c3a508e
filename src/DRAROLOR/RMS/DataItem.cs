namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// An entry of a data list. Items without a name of their own answer null.
    /// </summary>
    public class DataItem : IDataItem
    {
        public virtual string Name
        {
            get { return null; }
        }
    }
}
