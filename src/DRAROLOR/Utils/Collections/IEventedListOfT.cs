/*
 * Generic form adding SetElement with a typed element beside the untyped one.
 */
namespace com.lordazo.DRAROLOR.Utils.Collections
{
    public interface IEventedList<T> : IEventedList
    {
        void SetElement (int index, T element);
    }
}
