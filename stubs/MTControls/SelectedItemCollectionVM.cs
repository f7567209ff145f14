// Stand-in for the controls library's list of selectable items: each item wrapped with a
// selection flag, and an event when any flag changes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MTCommon;

namespace MTControls.ViewModels
{
    public class SelectedItemVM<T> : NotifyPropertyChangedBase
    {
        private bool _isSelected;

        public T Item { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected) return;
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }

    public class SelectedItemChangedEventArgs<T> : EventArgs
    {
        public SelectedItemChangedEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }

    public class SelectedItemCollectionVM<T>
    {
        public SelectedItemCollectionVM(IEnumerable<T> items)
        {
            SelectableItems = new ObservableCollection<SelectedItemVM<T>>(items.Select(GetItemContainer));
            foreach (SelectedItemVM<T> container in SelectableItems)
                container.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(SelectedItemVM<T>.IsSelected))
                        SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs<SelectedItemVM<T>>((SelectedItemVM<T>)sender));
                };
        }

        public event EventHandler<SelectedItemChangedEventArgs<SelectedItemVM<T>>> SelectedItemChanged;

        public ObservableCollection<SelectedItemVM<T>> SelectableItems { get; }

        /// <summary>
        /// The wrapper made for each item; called from the constructor.
        /// </summary>
        protected virtual SelectedItemVM<T> GetItemContainer(T item)
        {
            return new SelectedItemVM<T> { Item = item };
        }
    }
}
