/*
 * A key and value pair held as a struct with settable properties.
 */
namespace com.lordazo.shaqfu.CES.Structs
{
    public struct SimpleKeyValue<TKey, TValue>
    {
        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }
}
