using System;

namespace com.lordazo.shaqfu.Utils.Collections
{
    /// <summary>
    /// A key that stands for the values from min to max, both included.
    /// </summary>
    public struct KeyRange<T> where T : IComparable<T>
    {
        public string Key;
        public T Min;
        public T Max;

        public KeyRange(string key, T min, T max)
        {
            Key = key;
            Min = min;
            Max = max;
        }

        public bool ContainsValue(T value)
        {
            return value.CompareTo(Min) >= 0 && value.CompareTo(Max) <= 0;
        }
    }
}
