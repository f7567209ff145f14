/*
 * View model for editing the list of acknowledgement comment templates. The constructor copies
 * Preferences.AlarmCommentTemplates into a new observable collection and selects its first item.
 * Adding or removing here changes only that copy, while the template objects themselves are shared
 * with the preferences list. The add command appends a template with a default name and selects
 * it. The remove command is enabled only while something is selected; it deletes the selection and
 * moves the selection to a neighbouring item.
 */
using MTControls.Helpers;
using LORRIRIA.Reports;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LORRIRIA
{
    public class AlarmAcknowledgementCommentTemplateVM : MTCommon.NotifyPropertyChangedBase, ISelectedItem<AlarmAcknowledgementCommentTemplate>, IAddRemove
    {
        private AlarmAcknowledgementCommentTemplate _selectedTemplate;
        readonly ObservableCollection<AlarmAcknowledgementCommentTemplate> _items;

        readonly RelayCommand _addCommand;
        readonly RelayCommand _deleteCommand;

        public AlarmAcknowledgementCommentTemplateVM()
        {
            _items = new ObservableCollection<AlarmAcknowledgementCommentTemplate>(Preferences.AlarmCommentTemplates);
            this.SelectedItem = _items.FirstOrDefault();

            _addCommand = new RelayCommand(AddTemplate);
            _deleteCommand = new RelayCommand(DeleteTemplate, CanDeleteTemplate);
        }

        bool _addOnLoad;

        public bool AddOnLoad { get { return _addOnLoad; } set { _addOnLoad = value; } }

        public bool CanEdit { get { return this.SelectedItem != null; } }

        public RelayCommand AddCommand { get { return _addCommand; } }
        public RelayCommand RemoveCommand { get { return _deleteCommand; } }

        private void AddTemplate(object o)
        {
            var item = new AlarmAcknowledgementCommentTemplate();
            item.Name = Properties.Resources.NewAlarmTemplate;

            this.Items.Add(item);
            this.SelectedItem = item;

        }

        private bool CanDeleteTemplate(object o)
        {
            return this.SelectedItem != null;
        }

        private void DeleteTemplate(object o)
        {
            AlarmAcknowledgementCommentTemplate deletedTemplate = this.SelectedItem;
            int index = this.Items.IndexOf(this.SelectedItem);

            this.Items.Remove(deletedTemplate);

            // Selects the item that moved into the deleted slot, or the new last item when the
            // deleted one was last. Example: deleting index 2 of 3 leaves Count 2, so 2 > 1
            // selects the last item; deleting index 0 of 3 selects the old second item, now at
            // index 0. An emptied list gives null.
            if (index > (this.Items.Count - 1) || this.Items.Count == 0)
                this.SelectedItem = this.Items.LastOrDefault();
            else
                this.SelectedItem = this.Items[index];
        }

        public AlarmAcknowledgementCommentTemplate SelectedItem
        {
            get { return _selectedTemplate; }
            set
            {
                if (Object.Equals(_selectedTemplate, value)) { return; }
                _selectedTemplate = value;
                OnPropertyChanged(nameof(SelectedItem));
                // CanEdit is derived from SelectedItem, so it has to be re-announced on every
                // selection change.
                OnPropertyChanged(nameof(CanEdit));
            }
        }

        public ObservableCollection<AlarmAcknowledgementCommentTemplate> Items { get { return _items; } }
    }
}
