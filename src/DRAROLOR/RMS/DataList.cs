namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// A list of data items that subclasses keep in their own serialized array.
    /// </summary>
    public abstract class DataList : IDataList
    {
        public abstract DataItem[] Data { get; set; }

        public DataItem[] GetData()
        {
            return Data;
        }

        /// <summary>
        /// The first item with that name as T, or null.
        /// </summary>
        public T GetItemByName<T>(string name) where T : DataItem
        {
            if (Data != null)
                foreach (var item in Data)
                    if (item != null && item.Name == name)
                        return item as T;
            return null;
        }

        DataItem IDataList.GetItemByName<T>(string name)
        {
            return GetItemByName<DataItem>(name);
        }
    }
}
