/*
 * Base view model for editing an ordered list of items from one class hierarchy. At construction
 * it uses reflection to create one prototype of each concrete type in TItem's assembly that is
 * TItem or derives from it, sorts them, and offers them when the user adds items. The add, remove
 * and move commands change the Items collection of per-item view models. Each change calls a
 * virtual hook so subclasses can apply it to their own model. A cached selected index drives the
 * move commands, and disposing disposes each item view model that is disposable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;

using MTControls;
using MTControls.Helpers;
using MTControls.ViewModels;
using LORRIRIA.Controls;
using MTCommon;

namespace LORRIRIA.Reports
{
    public abstract class ItemManagementVM<TItem> : NotifyPropertyChangedBase, ISelectedItem<ViewModelBase<TItem>>, ISelectedVM<TItem>, IDisposable, IAddRemove
        where TItem : class, IComparable
    {
        // backing readonly fields
        private readonly IEnumerable<TItem> _allAvailableItems;
        private readonly string _displayMemberPath;
        private readonly bool _canRearrange;

        private readonly RelayCommand _addCommand;
        private readonly RelayCommand _removeCommand;
        private readonly RelayCommand _moveUpCommand;
        private readonly RelayCommand _moveDownCommand;

        // backing fields
        private readonly ObservableCollection<ViewModelBase<TItem>> _items = new ObservableCollection<ViewModelBase<TItem>>();
        private ViewModelBase<TItem> _selectedItem;
        private int _selectedIndex;

        public abstract String DialogTitle { get; }
        public abstract String ItemListHeaderText { get; }
        public abstract String PropertiesHeaderText { get; }
        public abstract String SelectionDialogTitle { get; }
        public abstract String NoneAddedText { get; }
        public abstract String NoneSelectedText { get; } 

        // Methods
        protected ItemManagementVM(String displayMemberPath, bool canRearrange = false)
        {
            // Each concrete type needs a public constructor that takes no arguments. Sorting uses
            // TItem's IComparable implementation, so the prototypes must be comparable with one
            // another.
            List<TItem> prototypes = new List<TItem>(Assembly.GetAssembly(typeof(TItem)).GetTypes().Where(
                a => (a == typeof(TItem) || a.IsSubclassOf(typeof(TItem))) && !a.IsAbstract).Select(a =>
                    Activator.CreateInstance(a, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, null,
                            System.Threading.Thread.CurrentThread.CurrentCulture) as TItem));
            prototypes.Sort();
            _allAvailableItems = prototypes;
            _displayMemberPath = displayMemberPath;
            _canRearrange = canRearrange;

            _addCommand = new RelayCommand(DoAdd, CanAdd);
            _removeCommand = new RelayCommand(DoRemove, CanRemove);
            _moveUpCommand = new RelayCommand(DoMoveUp, CanMoveUp);
            _moveDownCommand = new RelayCommand(DoMoveDown, CanMoveDown);
        }
        /// <summary>
        /// Set before the dialog loads to run one add automatically when the dialog opens.
        /// </summary>
        bool _addOnLoad = false;


        public bool AddOnLoad { get => _addOnLoad; set => _addOnLoad = value; }
        public RelayCommand AddCommand { get { return _addCommand; } }

        public RelayCommand RemoveCommand { get { return _removeCommand; } }

        public RelayCommand MoveUpCommand { get { return _moveUpCommand; } }

        public RelayCommand MoveDownCommand { get { return _moveDownCommand; } }

        public ViewModelBase<TItem> SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem == value) return;
                _selectedItem = value;
                // Caches the position for the move commands. A value that is not in Items gives
                // -1, which disables moving up.
                _selectedIndex = Items.IndexOf(_selectedItem);
                OnPropertyChanged("SelectedItem");
            }
        }

        public ObservableCollection<ViewModelBase<TItem>> Items { get { return _items; } }
        public String DisplayMemberPath { get { return _displayMemberPath; } }
        public bool CanRearrange { get { return _canRearrange; } }
        protected abstract ViewModelBase<TItem> GetItemVM(TItem item);

        protected virtual bool CanAdd(object obj) { return true; }
        private void DoAdd(object obj)
        {
            List<TItem> items = new List<TItem>();
            Window parentWindow = null;

            // Offers a choice only when more than one kind exists; otherwise the only kind, TItem or
            // its one concrete subclass, is created.
            if (_allAvailableItems.Count() > 1)
            {
                parentWindow = obj as Window;
                //multiple available item types - ask the user which one to add
                ListSelectionDialog dialog = new ListSelectionDialog(_allAvailableItems, SelectionDialogTitle)
                {
                    Owner = parentWindow
                };
                // Items are added only when the dialog returns true; cancelling or closing it
                // leaves the list unchanged.
                if (dialog.ShowDialog() == true) foreach (var item in dialog.SelectedItems) items.Add(item as TItem);
                // if the user cancelled the dialog, don't add anything
            }
            else
            {
                // only one kind can be added - just add one automatically
                items.Add(_allAvailableItems.FirstOrDefault() ?? Activator.CreateInstance(typeof(TItem)) as TItem);
            }

            // deal with the items the user wants to add
            foreach (TItem item in items)
            {
                // Each chosen prototype serves only as a type template. A fresh instance is
                // created, passed to the hook, and then wrapped in a view model before it joins
                // Items.
                var newItem = CreateNewItem(item);
                ProcessAddItem(newItem);
                var itemVM = GetItemVM(newItem);
                   
                Items.Add(itemVM);
            }

            // Selects the last item added. If nothing was added, the existing last item is
            // selected, or null when the list is empty.
            SelectedItem = Items.LastOrDefault();
        }

        protected virtual TItem CreateNewItem(TItem selectedItem)
        {
            // By default this makes a new instance of the prototype's runtime type through its
            // parameterless constructor, ignoring the prototype's values.
            return Activator.CreateInstance(selectedItem.GetType()) as TItem;
        }

        protected virtual bool CanRemove(object obj) { return SelectedItem != null; }
        private void DoRemove(object obj)
        {
            var removedVM = SelectedItem;
            // The index is taken before removal so that the item sliding into that slot can be
            // selected. Removing B from [A,B,C] selects C, now at index 1; removing C selects B.
            int i = Items.IndexOf(SelectedItem);
            ProcessRemoveItem(removedVM.Item);
            Items.Remove(removedVM);
            // The view model is disposed only after it has left the collection and the hook has
            // run.
            if (removedVM is IDisposable) (removedVM as IDisposable).Dispose();


            // if the removed item was the last element or no items remain, select the last remaining item (if any)
            if (i > Items.Count - 1 || Items.Count == 0)
                SelectedItem = Items.LastOrDefault();
            else
                SelectedItem = Items[i];
        }

        private bool CanMoveUp(object obj) { return SelectedItem != null && _selectedIndex > 0; }
        private void DoMoveUp(object obj) { Move(-1); }
        private bool CanMoveDown(object obj) { return SelectedItem != null && _selectedIndex < Items.Count - 1; }
        private void DoMoveDown(object obj) { Move(1); }
        private void Move(Int32 modifier)
        {
            // The hook receives the old and new indices before the collection moves; moving index
            // 2 up calls ProcessMove(2, 1). The cached index is updated here because the
            // SelectedItem setter is not involved, and the Can checks keep it within range.
            var old = _selectedIndex;
            _selectedIndex += modifier;
            ProcessMove(old, _selectedIndex);
            Items.Move(old, _selectedIndex);
        }

        protected virtual void ProcessAddItem(TItem item) { }

        protected virtual void ProcessRemoveItem(TItem item) { }

        protected virtual void ProcessMove(Int32 oldIndex, Int32 newIndex) { }

        /// <summary>
        /// Disposes only the item view models that implement IDisposable; the collection itself is
        /// left intact.
        /// </summary>
        public void Dispose()
        {
            foreach (var child in Items)
            {
                if (child is IDisposable)
                    (child as IDisposable).Dispose();
            }
        }
    }
}
