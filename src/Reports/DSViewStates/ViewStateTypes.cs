/*
 * Defines a heading-mode enum, a sorted dictionary that raises collection-changed events, its
 * annotation-by-index subtype, an exception that carries only a message, and an alarm-state enum.
 * The dictionary keeps its entries in a SortedDictionary and raises its event only after that
 * inner dictionary has changed. Each Add or Remove event carries the single key-value pair
 * involved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// What a series shows as its heading.
    /// </summary>
    public enum ViewStateHeaderMode
    {
        Title,
        ChannelName,
        TitleAndChannelName
    }

    /// <summary>
    /// A dictionary sorted by key that announces each change; the changed items are its
    /// key-value pairs.
    /// </summary>
    [Serializable]
    public class ObservableDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, INotifyCollectionChanged
    {
        /// <summary>
        /// Sorted by key, so enumeration and Values run in ascending key order. For
        /// AnnotationDictionary that is ascending reading index.
        /// </summary>
        private readonly SortedDictionary<TKey, TValue> _annotations = new SortedDictionary<TKey, TValue>();

        /// <summary>
        /// The event's backing field is not serialized, so subscribers are not saved with the
        /// dictionary and a loaded one starts with none.
        /// </summary>
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public ICollection<TValue> Values
        {
            get { return _annotations.Values; }
        }

        public int Count
        {
            get { return _annotations.Count; }
        }

        public bool TryGetValue(TKey index, out TValue annotation)
        {
            return _annotations.TryGetValue(index, out annotation);
        }

        public void Add(TKey index, TValue annotation)
        {
            // A duplicate key makes SortedDictionary.Add throw before any event is raised, so both
            // the contents and the listeners are left unchanged.
            _annotations.Add(index, annotation);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(index, annotation)));
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _annotations.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Remove(TKey index)
        {
            TValue annotation;
            // The value is read before removal so the Remove event can carry the whole pair. A
            // missing key returns false and raises no event.
            if (!_annotations.TryGetValue(index, out annotation))
                return false;
            _annotations.Remove(index);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(index, annotation)));
            return true;
        }
    }

    /// <summary>
    /// A series' annotations by reading index, announcing each change.
    /// </summary>
    [Serializable]
    public class AnnotationDictionary : ObservableDictionary<int, VSAnnotation>
    {
    }

    public class MathChannelException : Exception
    {
        public MathChannelException(string message) : base(message)
        {
        }
    }
}

namespace LORRIRIA.Reports.Alarms
{
    /// <summary>
    /// The alarm state a reading had on its device.
    /// </summary>
    public enum AlarmTypes
    {
        None,
        Low,
        High
    }
}
