/*
 * Every read maps index i to source item Start + i, so changes to the source and moved bounds show
 * through without a copy. IndexOf, Contains, CopyTo and enumeration all read through the indexer
 * and share its bounds check, and each member that would change the list throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// A read-only window over the items [Start, End) of a list, without copying them. Moving the
    /// bounds moves the window; an end at or before the start gives an empty list.
    /// </summary>
    public class FakeList<T> : IList<T>
    {
        private readonly IList<T> _source;

        public FakeList(IList<T> source)
        {
            _source = source;
        }

        public int Start { get; set; }

        public int End { get; set; }

        public int Count
        {
            get { return Math.Max(0, End - Start); }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public T this[int index]
        {
            get
            {
                // The check is against the window's Count only: with Start 5 and End 8, index 2
                // reads source item 7, and a window reaching past the source's end is checked only
                // by the source's own indexer.
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return _source[Start + index];
            }
            set { throw new NotSupportedException(); }
        }

        public int IndexOf(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < Count; i++)
                if (comparer.Equals(this[i], item))
                    return i;
            return -1;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Count is read again on each step, so moving End during enumeration changes how many
            // items are yielded.
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item) { throw new NotSupportedException(); }
        public void Insert(int index, T item) { throw new NotSupportedException(); }
        public bool Remove(T item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
    }
}
