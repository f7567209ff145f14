using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MTControls.Helpers;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    /// <summary>
    /// A list kept in Preferences, managed in the ItemManagementDialog the way the alarm comment
    /// templates are. Items are added, removed and edited on a copy of the list, which the caller
    /// stores back when the dialog closes.
    /// </summary>
    public class PreferenceListVM<T> : MTCommon.NotifyPropertyChangedBase, ISelectedItem<T>, IAddRemove where T : class
    {
        private T _selectedItem;

        public PreferenceListVM(string dialogTitle, IEnumerable<T> items, Func<T> createItem)
        {
            DialogTitle = dialogTitle;
            Items = new ObservableCollection<T>(items);
            SelectedItem = Items.FirstOrDefault();
            AddCommand = new RelayCommand(o =>
            {
                Items.Add(createItem());
                SelectedItem = Items.Last();
            });
            // The item that slides into the removed one's place is selected, or the new last one.
            RemoveCommand = new RelayCommand(o =>
            {
                int index = Items.IndexOf(SelectedItem);
                Items.Remove(SelectedItem);
                SelectedItem = Items.ElementAtOrDefault(Math.Min(index, Items.Count - 1));
            }, o => SelectedItem != null);
        }

        public string DialogTitle { get; }

        public string DisplayMemberPath { get { return "Name"; } }

        public ObservableCollection<T> Items { get; }

        public bool AddOnLoad { get; set; }

        public RelayCommand AddCommand { get; }

        public RelayCommand RemoveCommand { get; }

        public T SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }
    }
}
