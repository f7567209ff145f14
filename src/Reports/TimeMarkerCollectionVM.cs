/*
 * Drives the editing of a report's time-marker collection. The add and remove commands create or
 * delete markers in Item.Markers, write each change to the audit trail, and keep SelectedItem on a
 * sensible marker. The constructor seeds an empty collection with one marker, and removal is
 * enabled only while more than one marker remains, so a collection edited here keeps at least one
 * marker. Each new marker takes the collection's DisplayLabel and DisplayTime settings.
 */
using MTControls.Helpers;
using MTControls.ViewModels;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Security;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Reports
{
    public class TimeMarkerCollectionVM : ViewModelBase<TimeMarkerCollection>
    {
        private readonly RelayCommand _addLineCommand;
        private readonly RelayCommand _removeLineCommand;
        /// <summary>
        /// Maps the two label positions offered for a marker line to their localized display text;
        /// no other positions are listed.
        /// </summary>
        private readonly Dictionary<GraphLineLabelPosition, string> _positionDisplayOptions = new Dictionary<GraphLineLabelPosition, string>()
        {
            {GraphLineLabelPosition.TopLeft, Properties.Resources.Left },
            {GraphLineLabelPosition.BottomRight, Properties.Resources.Right },
        };

        private TimeMarker _selectedItem;
        private readonly MTReport _report;

        public TimeMarkerCollectionVM(TimeMarkerCollection item, MTReport report) : base(item)
        {
            _report = report;
            _addLineCommand = new RelayCommand(DoAdd);
            _removeLineCommand = new RelayCommand(DoRemove, CanRemove);

            // Seeding here means the view never opens on an empty collection, and the seeded
            // marker becomes SelectedItem.
            if (item.Markers.Count == 0)
            {
                DoAdd(null);
            }
        }

        public Dictionary<GraphLineLabelPosition, string> PositionDisplayOptions
        {
            get { return _positionDisplayOptions; }
        }

        public RelayCommand AddLineCommand
        {
            get { return _addLineCommand; }
        }

        public RelayCommand RemoveLineCommand
        {
            get { return _removeLineCommand; }
        }

        public TimeMarker SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public MTReport Report
        {
            get { return _report; }
        }

        private void DoAdd(object obj)
        {
            TimeMarker item = new TimeMarker();

            if (Item.Markers.Count == 0)
            {
                item.Time = _report.StartTime;
            }
            else
            {
                // Times are compared in UTC so that markers of different DateTime kinds sort
                // consistently. The new marker goes one minute after the latest one, whatever the
                // list order; for example, a latest marker at 10:05 local gives 10:06 local.
                var lastMarker = Item.Markers.OrderBy(a => a.Time.ToUniversalTime()).LastOrDefault();
                item.Time = lastMarker.Time.ToUniversalTime().AddMinutes(1).ToLocalTime();
            }

            item.DisplayLabel = Item.DisplayLabel;
            item.DisplayTime = Item.DisplayTime;
            Item.Markers.Add(item);
            Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.AddedTimeMarkerToCollectionFormat, Item.Name, Report.Title));

            SelectedItem = item;
        }

        private bool CanRemove(object obj)
        {
            if (SelectedItem != null)
            {
                // A marker must be selected and another must remain, so the last marker can never
                // be removed.
                return Item.Markers.Count > 1;
            }

            return false;
        }

        private void DoRemove(object obj)
        {
            if (SelectedItem != null)
            {
                var item = SelectedItem;
                int removedIndex = Item.Markers.IndexOf(item);
                Item.Markers.Remove(item);
                Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.RemovedTimeMarkerFromCollectionFormat, item.Label, Item.Name, Report.Title));

                // Selects the marker that slid into the removed slot, or the new last marker when
                // the end was removed. From A, B, C, removing B selects C, and removing C selects
                // B.
                if (removedIndex > (Item.Markers.Count - 1) || removedIndex < 0 || Item.Markers.Count == 0)
                {
                    SelectedItem = Item.Markers.LastOrDefault();
                }
                else
                {
                    SelectedItem = Item.Markers[removedIndex];
                }
            }
        }
    }
}
