/*
 * Top, read-only tree node that lists the report collections held in MTReports.OpenCollections.
 * Children is built lazily, one ReportCollectionViewModel per open collection, and subscribes once
 * to CollectionChanged to stay in step. Added collections are wrapped, each is selected as it is
 * added, and the node expands. Removed ones are found by collection reference and dropped.
 * Renaming, copying and dropping onto this node all do nothing, apart from a debugger break when
 * one is attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Database;
using LORRIRIA.Security;
using LORRIRIA.Helper_Classes;
using System.Collections.ObjectModel;
using LORRIRIA.Reports;
using System.Diagnostics;
using LORRIRIA.Properties;
using System.Collections.Specialized;

namespace LORRIRIA.DirectoryClasses
{
    public class RPTCollectionFileDirectoryViewModel : DirectoryViewModel
    {
        /// <summary>
        /// A top node: it has no parent.
        /// </summary>
        public RPTCollectionFileDirectoryViewModel()
            : base(null)
        {
        }

        public ReadOnlyObservableCollection<ReportCollectionViewModel> Children
        {
            get
            {
                if (_sets == null)
                {
                    // The first read snapshots the open collections and hooks their changes.
                    // Because _sets is then non-null, the handler is attached only once.
                    _sets = new ObservableCollection<ReportCollectionViewModel>(global::MTReports.OpenCollections
                        .Select(val => new ReportCollectionViewModel(val, this)));
                    global::MTReports.OpenCollections.CollectionChanged += new NotifyCollectionChangedEventHandler(OpenCollections_CollectionChanged);
                }
                return new ReadOnlyObservableCollection<ReportCollectionViewModel>(_sets);
            }
        }

        void OpenCollections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    MTReportCollection myRPTCollection;
                    // Every item in NewItems is expected to be an MTReportCollection; the cast
                    // throws otherwise.
                    foreach (var item in e.NewItems)
                    {
                        myRPTCollection = (MTReportCollection)item;                    
                        _sets.Add(new ReportCollectionViewModel(myRPTCollection, this));
                        // Each new wrapper is selected right after it is added.
                        _sets.Last<ReportCollectionViewModel>().IsSelected = true;
                    }

                    IsExpanded = true;
                    break;
                case NotifyCollectionChangedAction.Remove:

                    foreach (var item in e.OldItems)
                    {
                        MTReportCollection coll = (MTReportCollection)item;
                        // First throws if no wrapper matches, so every removed collection must
                        // already have been shown here.
                        ReportCollectionViewModel model = _sets.First(a => a.Collection == coll);
                        _sets.Remove(model);
                    }

                    break;
                // Replace, Move and Reset change nothing here. They only break into an attached
                // debugger.
                default:
                    if (Debugger.IsAttached) Debugger.Break();
                    break;
            }
        }

        public object Reports
        {
            // This node has no report list of its own.
            get { return null; }
        }


        public override string Name
        {
            get { return Resources.FileReportCollections; }
            // The name is a fixed resource string, and assignments are discarded.
            set {  }
        }

        protected override Uri IconURI
        {
            get { return new Uri("pack://application:,,,/Resources/Collection.ico", UriKind.Absolute); }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }
       
        public override int Offset
        {
            get { return 0; }
        }

       

        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folder)
        {
            // Copying folders or objects onto this node is not supported, consistent with
            // CanCopyHere returning false.
            if (Debugger.IsAttached) Debugger.Break();  //Not valid
        }

        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            if (Debugger.IsAttached) Debugger.Break();//Not valid
        }



        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return false;
        }

        ObservableCollection<ReportCollectionViewModel> _sets;
    }
}
