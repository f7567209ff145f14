// Stand-in for the controls library's weak event sources: a listener that does not keep its
// owner alive through the collection it listens to.
using System;
using System.Collections.Specialized;

namespace MTControls.Helpers
{
    public static class WeakEventListener
    {
        /// <summary>
        /// Passes on the CollectionChanged events of a source. The source holds this object only
        /// weakly; once this object is collected, the next event of the source unsubscribes it.
        /// </summary>
        public class CollectionChangedWeakEventSource
        {
            private INotifyCollectionChanged _source;
            private NotifyCollectionChangedEventHandler _handler;

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public void SetEventSource(INotifyCollectionChanged source)
            {
                if (_source != null)
                    _source.CollectionChanged -= _handler;
                _source = source;
                if (source == null)
                    return;

                var weakThis = new WeakReference<CollectionChangedWeakEventSource>(this);
                NotifyCollectionChangedEventHandler handler = null;
                handler = (sender, e) =>
                {
                    CollectionChangedWeakEventSource target;
                    if (weakThis.TryGetTarget(out target))
                        target.CollectionChanged?.Invoke(sender, e);
                    else
                        source.CollectionChanged -= handler;
                };
                _handler = handler;
                source.CollectionChanged += handler;
            }
        }
    }
}
