using com.lordazo.DRAROLOR.Utils.Exceptions;

namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// IDataItem interface, define all data items
    /// </summary>
    public interface IDataItem
    {
        /// <summary>
        /// Gets the name of the data item
        /// </summary>
        string Name { get; }
    }
}
