/*
 * Shows a report collection as a folder in the tree. Its name is read from and saved to the
 * collection's header report. Its member reports are every preview except the header. That list is
 * built lazily on the first read of Reports and then kept in step with the collection's Previews
 * through their add and remove notifications. Report previews dropped on it are added to the
 * collection; folders cannot be dropped, and it has no children.
 */
using MTControls.Helpers;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;

namespace LORRIRIA.DirectoryClasses
{
    public class ReportCollectionViewModel : DirectoryViewModel, ICollectionViewModel
    {
        #region Members

        MTReportCollection _collection;

        PhantomReport _header;

        ObservableCollection<ReportFilePreviewViewModel> _sets;

        #endregion


        public ReportCollectionViewModel(MTReportCollection collection, RPTCollectionFileDirectoryViewModel parent) : base(parent)
        {
            _collection = collection;

            // First throws if the collection has no header preview; a report that is not a
            // PhantomReport becomes null here, and Name would then fail.
            _header = collection.Previews.First(a => a.Type == ReportType.CollectionHeader).GetReport() as PhantomReport;
        }

        #region Properties

        public virtual System.Collections.ObjectModel.ReadOnlyObservableCollection<ReportFilePreviewViewModel> Reports
        {
            get
            {
                // The list and its event subscription are created only once, on the first read.
                if(_sets == null)
                {
                    _sets = new ObservableCollection<ReportFilePreviewViewModel>(
                        (from a in _collection.Previews
                        where a.Type != ReportType.CollectionHeader
                        select new ReportFilePreviewViewModel(a)));

                    _collection.Previews.CollectionChanged += Previews_CollectionChanged;
                }

                // Each read wraps the same _sets, so callers see later additions and removals but
                // cannot modify the list themselves.
                return new ReadOnlyObservableCollection<ReportFilePreviewViewModel>(_sets);
            }
        }

        private void Previews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch(e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Added header entries are filtered out, matching the filter used when the
                    // list was first built.
                    foreach(var report in e.NewItems.Cast<ReportFileDB>().Where(a => a.Type != ReportType.CollectionHeader))
                        _sets.Add(new ReportFilePreviewViewModel(report));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Header entries were never listed, so they are skipped here as well.
                    foreach(ReportFileDB report in e.OldItems.Cast<ReportFileDB>().Where(a => a.Type != ReportType.CollectionHeader))
                    {
                        // Every removed member report must have a matching view model, or First throws.
                        var set = _sets.First(a => a.Report == report);
                        _sets.Remove(set);
                    }
                    break;
                // Other actions such as Replace, Move or Reset leave _sets unchanged; with a
                // debugger attached, execution breaks here.
                default:
                    if(Debugger.IsAttached) Debugger.Break();
                    break;
            }
        }

        #endregion

        #region Abstract/Virtual Member Overrides

        public MTReportCollection Collection
        {
            get
            {
                return _collection;
            }
        }

        public override string Name
        {
            get
            {
                return _header.Title;
            }
            set
            {
                // Assigning the same title does nothing and raises no notification; a new title
                // stays in memory until CompleteNameEdit saves it.
                if(value == _header.Title) return;

                _header.Title = value;

                base.OnPropertyChanged("Name");
            }
        }

        protected override void CompleteNameEdit()
        {
            // Persists the edited header, which holds the collection's name.
            _header.Save();
        }

        public override int Offset
        {
            get
            {
                return ICON_OFFSET;
            }
        }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return false; // Can't import folders into a collection
        }

        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folder)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only ReportDBPreviewViewModel items are added; any other dropped object is skipped
        /// without error.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            foreach(var item in o)
            {
                if(item is ReportDBPreviewViewModel)
                    _collection.AddReport(item as ReportDBPreviewViewModel);
            }
        }

        protected override Uri IconURI
        {
            get { return new Uri("pack://application:,,,/Images/Report-Collection.png", UriKind.Absolute); }
        }

        public override string PreviewText
        {
            get
            {
                // Inserts the collection's current name into the localized format string.
                return String.Format(Resources.AddToCollectionPreviewTextFormat, Name);
            }
        }

        public override ReadOnlyObservableCollection<DirectoryViewModel> Children
        {
            // A collection has no child folders, so this returns null rather than an empty list.
            get { return null; }
        }

        #endregion
    }
}
