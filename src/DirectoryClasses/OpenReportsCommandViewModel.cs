/*
 * A menu command whose submenu lists every open report, each entry reusing the one
 * AddToReportCommand with that report as its parameter. It watches the main window's document
 * windows and raises a change notification on ChildCommands so the submenu is rebuilt when
 * documents open or close. The command is enabled only while a report is open and the trial has
 * not expired.
 */
using MTControls.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace LORRIRIA.DirectoryClasses
{
    public class OpenReportsCommandViewModel : CommandViewModel
    {
        public RelayCommand AddToReportCommand;

        private MainWindow _windowReference;

        public OpenReportsCommandViewModel(Action<object> execute) : base(null,Resources.AddToCurrentReport)
        {
            // The main window may not exist yet; in that case the subscription is put off until
            // ChildCommands is first read.
            _windowReference = Application.Current.MainWindow as MainWindow;
            if(_windowReference != null)
                _windowReference.dockSite.DocumentWindows.CollectionChanged += DocumentWindows_CollectionChanged;

            AddToReportCommand = new RelayCommand(execute, CanExecute);

            Command = AddToReportCommand;
        }

        public override ObservableCollection<CommandViewModel> ChildCommands
        {
            get
            {
                if(_windowReference == null) 
                {
                    _windowReference = Application.Current.MainWindow as MainWindow;
                    if(_windowReference != null)
                        _windowReference.dockSite.DocumentWindows.CollectionChanged += DocumentWindows_CollectionChanged;
                }

                // Builds a new list on every read, titled by each report and passing the report as
                // the command parameter.
                return new ObservableCollection<CommandViewModel>(MainWindow.OpenReports.Select(
                        val => new CommandViewModel(AddToReportCommand,val.Title,val)
                        ));
            }
            set
            {
                base.ChildCommands = value;
            }
        }

        private void DocumentWindows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // BeginInvoke queues the notification on the window's dispatcher, so it is raised
            // after this collection-change handler has returned.
            _windowReference.Dispatcher.BeginInvoke(new Action(OnPropChanged));
        }

        private bool CanExecute(object nullObj)
        {
            // Stays disabled until a main window reference has been obtained.
            if(_windowReference == null) return false;

            return MainWindow.OpenReports.FirstOrDefault() != null && !Secure.IsTrialExpired;
        }

        private void OnPropChanged()
        {
            base.OnPropertyChanged("ChildCommands");
        }
    }
}
