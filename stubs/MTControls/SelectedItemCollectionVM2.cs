// Stand-in for the controls library's list view model: a list of items and the ones selected in
// its view.
using System.Collections.ObjectModel;
using System.Linq;

namespace MTControls.ViewModels
{
    public class SelectedItemCollectionVM2<T>
    {
        public SelectedItemCollectionVM2(ObservableCollection<T> items)
        {
            Items = items;
            SelectedItems = new ObservableCollection<T>();
            // An item taken out of the list is no longer selected.
            items.CollectionChanged += (sender, e) =>
            {
                foreach (T item in SelectedItems.Where(i => !Items.Contains(i)).ToArray())
                    SelectedItems.Remove(item);
            };
        }

        public ObservableCollection<T> Items { get; }

        public ObservableCollection<T> SelectedItems { get; }
    }
}
