using System.Collections.Generic;

namespace com.lordazo.shaqfu.Utils.Collections
{
    /// <summary>
    /// A list that keeps a position over its elements.
    /// </summary>
    public class ListWithCounter<T> : List<T>
    {
        public int Counter { get; private set; }

        public void ResetIndex()
        {
            Counter = 0;
        }
    }
}
