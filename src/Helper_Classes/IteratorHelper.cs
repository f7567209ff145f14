/*
 * Exposes a dictionary keyed by index as a read-only IList. Count calls the delegate every time,
 * so the list's length follows whatever that delegate reports, and keys outside 0 to Count - 1 are
 * never reached. Every mutating member throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// A read-only list over sparse values: its length comes from a delegate, and an index with no
    /// stored value reads as the default.
    /// </summary>
    public class IteratorHelper<T> : IList<T>
    {
        private readonly Dictionary<int, T> _values;
        private readonly Func<int> _count;

        public IteratorHelper(Dictionary<int, T> values, Func<int> count)
        {
            _values = values;
            _count = count;
        }

        public T this[int index]
        {
            get
            {
                // Checked against the current Count, so a stored key at or past that count throws
                // like any other out-of-range index.
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                T value;
                // Gaps read as the default: values {1: "a"} with a count of 3 give null, "a",
                // null.
                return _values.TryGetValue(index, out value) ? value : default(T);
            }
            set { throw new NotSupportedException(); }
        }

        public int Count
        {
            get { return _count(); }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Count is read again at each step, so a change in length during enumeration changes
            // where it stops.
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int IndexOf(T item)
        {
            // Searching for default(T) returns the first index that has no stored value, if there
            // is one.
            for (int i = 0; i < Count; i++)
                if (EqualityComparer<T>.Default.Equals(this[i], item))
                    return i;
            return -1;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Writes Count items starting at arrayIndex; the array must have room for all of them.
            foreach (T item in this)
                array[arrayIndex++] = item;
        }

        public void Add(T item) { throw new NotSupportedException(); }
        public void Insert(int index, T item) { throw new NotSupportedException(); }
        public bool Remove(T item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
    }
}
