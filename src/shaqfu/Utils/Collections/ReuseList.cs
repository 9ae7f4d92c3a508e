using System;

namespace com.lordazo.shaqfu.Utils.Collections
{
    /// <summary>
    /// An array whose first Total slots are in use. Slots past Total keep their old contents, so
    /// AddNewIndex hands back storage to reuse, and the array grows by growStep when it is full.
    /// InnerList is the array itself, so struct elements can be changed in place.
    /// </summary>
    public class ReuseList<T>
    {
        private readonly int growStep;

        public ReuseList(int initialCapacity, int growStep)
        {
            InnerList = new T[initialCapacity];
            this.growStep = growStep > 0 ? growStep : 1;
        }

        public T[] InnerList;

        public int Total { get; set; }

        public T this[int index]
        {
            get { return InnerList[index]; }
        }

        public void Add(T item)
        {
            InnerList[AddNewIndex()] = item;
        }

        public int AddNewIndex()
        {
            if (Total >= InnerList.Length)
                Array.Resize(ref InnerList, InnerList.Length + growStep);
            return Total++;
        }

        public void ClearIndexes()
        {
            Total = 0;
        }

        /// <summary>
        /// Moves the last used element into the freed slot; false for an index out of range.
        /// </summary>
        public bool RemoveIndexAt(int index)
        {
            if (index < 0 || index >= Total)
                return false;
            Total--;
            T removed = InnerList[index];
            InnerList[index] = InnerList[Total];
            InnerList[Total] = removed;
            return true;
        }

        public void Remove(T item)
        {
            RemoveIndexAt(FindIndex(item));
        }

        public bool Contains(T item)
        {
            return FindIndex(item) >= 0;
        }

        public int FindIndex(T value)
        {
            return Array.IndexOf(InnerList, value, 0, Total);
        }
    }
}
