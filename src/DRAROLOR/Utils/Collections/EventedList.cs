using System.Collections.Generic;

namespace com.lordazo.DRAROLOR.Utils.Collections
{
    /// <summary>
    /// A component map: one element per entity index, read and written by index.
    /// </summary>
    public class EventedList<T> : List<T>, IEventedList<T>
    {
        public EventedList(int count) : base(count)
        {
            Resize(count);
        }

        /// <summary>
        /// Grows the list to count elements, each new one default(T).
        /// </summary>
        public void Resize(int count)
        {
            while (Count < count)
                Add(default(T));
        }

        public void SetElement(int index, T element)
        {
            this[index] = element;
        }

        public void SetElementDeprecated(int index, object element)
        {
            this[index] = (T)element;
        }
    }
}
