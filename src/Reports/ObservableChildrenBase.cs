/*
 * Base for view models that own a DataViewChildrenCollection of ViewStateBase items. It routes
 * three kinds of events to overridable hooks: collection changes, the collection's own
 * PropertyChanged, and each child's PropertyChanged. Subclasses must implement
 * OnChildrenPropertyChanged and may override ViewStateAdded, ViewStateRemoved and
 * OnViewPropertyChanged. When dataset views are removed, every math channel still in Children
 * drops its references to that dataset channel.
 */
using MTCommon;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace LORRIRIA.Reports
{
    public abstract class ObservableChildrenBase : NotifyPropertyChangedBase
    {
        protected abstract void OnChildrenPropertyChanged(object sender, PropertyChangedEventArgs e);

        private DataViewChildrenCollection _children;
        public DataViewChildrenCollection Children => _children;

        protected ObservableChildrenBase()
        {
            // Starts with an empty collection, so Children is not null after construction.
            AttachChildren(new DataViewChildrenCollection());
        }

        /// <summary>
        /// Takes a collection of series as this one's children and watches it and its series.
        /// </summary>
        protected void AttachChildren(DataViewChildrenCollection children)
        {
            _children = children;
            _children.CollectionChanged += Children_CollectionChanged;
            ((INotifyPropertyChanged)_children).PropertyChanged += Children_PropertyChanged;
            // Items already present are hooked here, because CollectionChanged reports only later
            // additions.
            foreach (var item in _children)
                item.PropertyChanged += View_PropertyChanged;
        }

        void Children_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnChildrenPropertyChanged(sender, e);
        }

        void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            List<ViewStateBase> views;
            // NewItems and OldItems are null on Reset, and a Replace carries both, so both blocks
            // run. Cast throws InvalidCastException for an item that is not a ViewStateBase.
            if (e.NewItems != null)
            {
                views = e.NewItems.Cast<ViewStateBase>().ToList();

                foreach (var item in views)
                {
                    item.PropertyChanged += View_PropertyChanged;
                }

                if (views.Count > 0)
                {
                    OnViewStateAdded(views);
                }
            }

            if (e.OldItems != null)
            {
                views = e.OldItems.Cast<ViewStateBase>().ToList();

                foreach (var item in views)
                {
                    item.PropertyChanged -= View_PropertyChanged;
                }

                if (views.Count > 0)
                {
                    OnViewStateRemoved(views);
                }
            }
        }

        void OnViewStateAdded(IList<ViewStateBase> addedViews)
        {
            ViewStateAdded(addedViews);
        }

        void OnViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            // The subclass hook runs before the math channels are cleaned up.
            ViewStateRemoved(removedViews);

            // Check all math channels
            foreach (var view in removedViews.OfType<DSViewStates.DatasetViewState>())
            {
                foreach (var mathChannel in Children.OfType<ViewStateMathChannel>())
                {
                    if (mathChannel.HasDataset(view.Dataset, view.ChannelIndex))
                    {
                        mathChannel.RemoveDataset(view.Dataset, view.ChannelIndex);
                    }
                }
            }
        }

        protected virtual void ViewStateAdded(IList<ViewStateBase> addedViews) { }

        protected virtual void ViewStateRemoved(IList<ViewStateBase> removedViews) { }

        void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ViewStateBase children are hooked to this handler, so the cast holds for them.
            var view = (ViewStateBase)sender;
            OnViewPropertyChanged(view, e);
        }

        protected virtual void OnViewPropertyChanged(ViewStateBase view, PropertyChangedEventArgs args) { }

        public object GetUndoRoot()
        {
            return this;
        }
    }
}
