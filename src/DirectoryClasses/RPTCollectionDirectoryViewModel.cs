/*
 * Shows a database folder that holds a report collection as a tree node. Its header is a report of
 * type CollectionHeader whose title serves as the folder name, and it is loaded or created when
 * the node is built. The member reports, with the header left out, are wrapped in previews. The
 * previews stay in step with the directory's AssociationChanged events, and those changes are
 * queued onto the UI dispatcher. Any add or matched removal calls RemoveSign on the header. The
 * node's menu gets commands to save the collection to a file, show the header's properties and
 * sign the header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Database;
using System.Collections.ObjectModel;
using LORRIRIA.Helper_Classes;
using VelleNix;
using LORRIRIA.Reports;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using LORRIRIA.Security;
using LORRIRIA.Properties;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Directory for reading and managing report collections from within the database
    /// </summary>
    public class RPTCollectionDirectoryViewModel : RPTDirectoryViewModel, ICollectionViewModel
    {
        public RPTCollectionDirectoryViewModel(RPTCollectionDirectory directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {
            // The child commands must exist before Reports is read, or the member previews get
            // none.
            InitializeCommands();
            // Reading Reports builds the member previews and hooks AssociationChanged. Count()
            // only forces that getter to run, and its result is discarded.
            this.Reports.Count();
            // The header is the first report of type CollectionHeader in the directory. Any
            // further reports of that type are not used as the header.
            var collection = ((RPTDirectory)_directory).Reports.FirstOrDefault(a => a.Type == (long)ReportType.CollectionHeader);                                                          
            if (collection != null)
                _header = global::MTReports.Report.Fetch(collection.ReportID) as PhantomReport; 
            else
            {
                // With no header found, a new one titled with the new-collection text is imported
                // into this directory. The key returned by the import is kept on the header, and
                // the save is written to the audit trail.
                _header = new PhantomReport(Resources.NewCollection);
                _header.DatabaseKey = MTDB.ImportReport(_header, ((RPTDirectory)_directory));
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToDBFormat, _header.Title));
                // A newly created collection starts selected and in name-edit mode.
                IsInEditMode = true;
                IsSelected = true;
            }

            // The file-side collection is built over the same directory that this node wraps.
            _collection = new MTReportCollection(_directory as RPTCollectionDirectory);

            // A null entry is added ahead of this folder's three commands.
            _menuItems.Add(null);
            _menuItems.Add(new CommandViewModel(new SaveCollectionCommand(this), Resources.SaveToFile));
            // The properties and sign commands act on the header object held at construction, not
            // on whatever is selected later.
            _menuItems.Add(new CommandViewModel(new ShowPropertiesCommand(_header), Resources.ViewProperties));
            _menuItems.Add(new CommandViewModel(new SignReportCommand(_header), "Sign..."));
        }

        #region ICollectionViewModel Members

        /// <summary>
        /// The folder name is the header's title. The setter raises Name only when the text differs
        /// and does not save; storing the header is left to CompleteNameEdit.
        /// </summary>
        public override string Name
        {
            get { return _header.Title; }
            set
            {
                if (_header.Title != value)
                {
                    _header.Title = value;

                    this.OnPropertyChanged("Name");
                }
            }
        }

        protected override void CompleteNameEdit()
        {
            // Writes the header, with its edited title, back through Report.Put.
            global::MTReports.Report.Put(_header);
        }

        public override System.Collections.ObjectModel.ReadOnlyObservableCollection<ReportDBPreviewViewModel> Reports
        {
            get
            {
                // The list is built once. Later reads return a fresh read-only wrapper over the
                // same _sets, so the event subscription below is made only once.
                if (_sets == null)
                {
                    // Directory.Reports is loaded only when ReportLoadGate allows it. The previews
                    // themselves come from MTDB.GetReportsFromDirectory either way.
                    if (ReportLoadGate.CanLoadReports(Directory))
                        Directory.Reports.Load();
                                      
                    // Each member gets a preview that shares this node's _childCommands. The
                    // header is filtered out so it never appears as a member.
                    _sets = new ObservableCollection<ReportDBPreviewViewModel>(MTDB.GetReportsFromDirectory(Directory).Where(a => a.Type != (long)ReportType.CollectionHeader)
                        .Select(val => new ReportDBPreviewViewModel(val, _childCommands)).ToList());
                                        
                    Directory.Reports.AssociationChanged += new System.ComponentModel.CollectionChangeEventHandler(Reports_AssociationChanged);
                }
                return new ReadOnlyObservableCollection<ReportDBPreviewViewModel>(_sets);
            }
        }

        private void Reports_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {   
            // Only Report elements that are not the header affect the list. Refresh actions are
            // ignored.
            if (e.Element is Report)
            {
                if ((e.Element as Report).Type != (long)ReportType.CollectionHeader)
                {
                    switch (e.Action)
                    {
                        case CollectionChangeAction.Refresh:
                            break;
                        case CollectionChangeAction.Add:
                            // The preview is created on the raising thread and only the list
                            // change is queued. IsExpanded and RemoveSign therefore run before the
                            // new item appears. For example, adding a report to a signed
                            // collection drops the header signature at once.
                            var newDS = new ReportDBPreviewViewModel(e.Element as Report, _childCommands);
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _sets.Add(newDS);
                                OnPropertyChanged(REPORTS);
                            }));//Must occur on ui thread.
                            IsExpanded = true;

                            _header.RemoveSign();

                            break;
                        case CollectionChangeAction.Remove:
                            // If no wrapper matches the removed report, nothing changes and the
                            // signature is kept. The lookup is queued with the removal, so it runs
                            // after any add queued before it.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // The match is by Report reference, so a different object for
                                    // the same row would not be found.
                                    var model = _sets.FirstOrDefault(a => a.Report == e.Element as Report);
                                    if (model != null)
                                    {
                                        _sets.Remove(model);//Must occur on ui thread    
                                        OnPropertyChanged(REPORTS);
                                        _header.RemoveSign();
                                    }
                                }));
                            
                            break;
                    }
                }
            }
        }
       
        

        protected override DBDirectoryViewModel CreateViewModelChild(Directory child)
        {
            // A report collection never has child folders, which agrees with CanAddFolder being
            // false.
            throw new NotSupportedException(Properties.ExceptionsRes.ReportCollectionCannotHaveChildren);
        }

        public override bool CanAddFolder
        {
            get { return false; }
        }

        protected override Uri IconURI
        {
            get { return new Uri("pack://application:,,,/Resources/Collection.ico", UriKind.Absolute); }
        }

        public override string PreviewText
        {
            get 
            {
                // Formats the header title into the add-to-collection preview text.
                return  string.Format(Resources.AddToCollectionPreviewTextFormat, this.Name); 
            }
        }

        #endregion

        public RPTDirectory Directory
        {
            // Casts the wrapped directory. The constructor takes an RPTCollectionDirectory, which
            // the casts in this class rely on.
            get { return (RPTDirectory)_directory; }
        }


        private void SaveCollection()
        {
            // Reached through SaveCollectionCommand; the UISave helper performs the save of
            // _collection.
            UIResponseHelpers.UISave(_collection);
        }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return false;
        }

        public MTReportCollection Collection
        {
            get { return _collection; }
        }

        private MTReportCollection _collection;
        private PhantomReport _header;

        /// <summary>
        /// The three nested commands always report CanExecute as true. Their CanExecuteChanged
        /// accessors keep no handlers because the state never changes.
        /// </summary>
        private sealed class SaveCollectionCommand : ICommand
        {
            private readonly RPTCollectionDirectoryViewModel _owner;

            public SaveCollectionCommand(RPTCollectionDirectoryViewModel owner)
            {
                _owner = owner;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                _owner.SaveCollection();
            }
        }

        private sealed class ShowPropertiesCommand : ICommand
        {
            private readonly PhantomReport _report;

            public ShowPropertiesCommand(PhantomReport report)
            {
                _report = report;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // Opens a modal properties window with the header report as its data context.
                var window = new ReportPropertiesWindow();
                window.DataContext = _report;
                window.ShowDialog();
            }
        }

        private sealed class SignReportCommand : ICommand
        {
            private readonly PhantomReport _report;

            public SignReportCommand(PhantomReport report)
            {
                _report = report;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                var dialog = new ElectronicSignatureDialog();
                // The header is signed only when the dialog result is true, using the signature
                // the dialog collected.
                if (dialog.ShowDialog().Value)
                    _report.Sign(dialog.Signature);
            }
        }
    }
}
