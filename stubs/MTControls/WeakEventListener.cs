// Stand-in for the controls library's weak event listener: passes on a collection's changes
// without the collection keeping the listener alive.
using System;
using System.Collections.Specialized;

namespace MTControls.Helpers
{
    public static class WeakEventListener
    {
        public class CollectionChangedWeakEventSource
        {
            private INotifyCollectionChanged _source;
            private NotifyCollectionChangedEventHandler _handler;

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            /// <summary>Listens to the given collection instead of the previous one.</summary>
            public void SetEventSource(INotifyCollectionChanged source)
            {
                if (_source != null)
                    _source.CollectionChanged -= _handler;
                _source = source;
                if (source == null)
                    return;
                // The handler holds the listener only weakly and drops itself once it is gone.
                WeakReference target = new WeakReference(this);
                NotifyCollectionChangedEventHandler handler = null;
                handler = (sender, e) =>
                {
                    CollectionChangedWeakEventSource listener = target.Target as CollectionChangedWeakEventSource;
                    if (listener == null)
                        source.CollectionChanged -= handler;
                    else
                        listener.CollectionChanged?.Invoke(sender, e);
                };
                _handler = handler;
                source.CollectionChanged += handler;
            }
        }
    }
}
