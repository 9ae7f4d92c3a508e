/*
 * A data list returning every DataItem, or one looked up by name.
 */
namespace com.lordazo.DRAROLOR.RMS
{
    public interface IDataList
    {
        DataItem[] GetData();
        DataItem GetItemByName<T>(string name);
    }

}
