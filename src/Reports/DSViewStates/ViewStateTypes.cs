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
    /// A series' annotations by reading index, announcing each change.
    /// </summary>
    [Serializable]
    public class AnnotationDictionary : IEnumerable<KeyValuePair<int, VSAnnotation>>, INotifyCollectionChanged
    {
        private readonly SortedDictionary<int, VSAnnotation> _annotations = new SortedDictionary<int, VSAnnotation>();

        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public ICollection<VSAnnotation> Values
        {
            get { return _annotations.Values; }
        }

        public int Count
        {
            get { return _annotations.Count; }
        }

        public bool TryGetValue(int index, out VSAnnotation annotation)
        {
            return _annotations.TryGetValue(index, out annotation);
        }

        public void Add(int index, VSAnnotation annotation)
        {
            _annotations.Add(index, annotation);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, annotation));
        }

        public IEnumerator<KeyValuePair<int, VSAnnotation>> GetEnumerator()
        {
            return _annotations.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Remove(int index)
        {
            VSAnnotation annotation;
            if (!_annotations.TryGetValue(index, out annotation))
                return false;
            _annotations.Remove(index);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, annotation));
            return true;
        }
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
