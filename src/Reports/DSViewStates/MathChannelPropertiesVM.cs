/*
 * Backs a view for managing the math channels of one report. It keeps AvailableMathChannels in
 * step with the math channels among the report's children, adds clones of chosen templates and
 * removes the selected channel. The template list is built once per process by reflection and is
 * shared by every instance. Setting SelectedMathChannel builds a type-specific editor view model
 * over the report's dataset view states, so both adding and removing end by changing the
 * selection. Each add and remove is written to the audit trail with the channel and report titles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VelleNix;
using System.Windows;
using MTCommon;
using MTControls.Helpers;
using System.Reflection;
using System.Windows.Documents;
using LORRIRIA.Security;
using LORRIRIA;
using PsychroLib;
using MTControls.ViewModels;
using VelleNix.Units;
using MTControls;
using System.Threading;

namespace LORRIRIA.Reports.DSViewStates
{
    public class MathChannelPropertiesVM : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Built once when the type is first used. Every non-abstract subclass of
        /// ViewStateMathChannel in that class's assembly is created through its public
        /// parameterless constructor (the argument array is null), and the list is ordered by
        /// Title. A subclass without such a constructor makes this initializer throw. These
        /// instances are only offered as choices; DoAddChannel adds clones of them, not these
        /// objects.
        /// </summary>
        private static ObservableCollection<ViewStateMathChannel> _AllMathChannels = new ObservableCollection<ViewStateMathChannel>((from a in (from a in typeof(ViewStateMathChannel).Assembly.GetTypes()
                                                                                                                                      where a.IsSubclassOf(typeof(ViewStateMathChannel)) && !a.IsAbstract
                                                                                                                                      select a).ToList()
                                                                                                                                 select Activator.CreateInstance(a, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, null, Thread.CurrentThread.CurrentCulture) as ViewStateMathChannel).OrderBy(a => a.Title));

        private ObservableCollection<ViewStateMathChannel> _AvailableMathChannels = new ObservableCollection<ViewStateMathChannel>();
        private List<ViewStateMathChannel> _toAddMathChannels = new List<ViewStateMathChannel>();
        private ViewStateMathChannel _SelectedMathChannel;
        private RelayCommand _ManageMathChannelsCommand;
        private RelayCommand _RemoveMathChannelCommand;
        private string _Title;
        private AveragingMode _SelectedAveragingMode;
        private MTReport _report;
        private IMathChannelVM<ViewStateMathChannel> _selectedMathChannelVM;

        public MathChannelPropertiesVM(MTReport report)
        {
            _report = report;
            ManageMathChannelsCommand = new RelayCommand(DoAddChannel);
            RemoveMathChannelCommand = new RelayCommand(DoRemoveChannel, CanRemoveChannel);
            // Title is copied once here and raises no change notification, so a later change to
            // the report's title does not show up here.
            Title = _report.Title;
            UpdateMathChannels();
        }

        public ViewStateMathChannel SelectedMathChannel
        {
            get { return _SelectedMathChannel; }
            set
            {
                if (value != _SelectedMathChannel)
                {
                    _SelectedMathChannel = value;

                    if (_SelectedMathChannel != null)
                    {
                        // The editor gets a list of the report's dataset view states copied at
                        // selection time, so datasets added to the report afterwards are not in it
                        // until another channel is selected.
                        List<DatasetViewState> channels = _report.Children.OfType<DatasetViewState>().ToList();

                        // The first matching type check wins; a channel of none of these types
                        // leaves SelectedMathChannelVM as it was.
                        if (_SelectedMathChannel is SingleMathChannel)
                        {
                            SelectedMathChannelVM = new SingleChannelMathChannelVM(_SelectedMathChannel as SingleMathChannel, channels);
                        }
                        else if (_SelectedMathChannel is HumidityRatioMathChannel)
                        {
                            SelectedMathChannelVM = new HumidityRatioMathChannelVM(_SelectedMathChannel as HumidityRatioMathChannel, channels);
                        }
                        else if (_SelectedMathChannel is DSViewStateMultiMathChannel)
                        {
                            SelectedMathChannelVM = new MultiChannelMathChannelVM(_SelectedMathChannel as DSViewStateMultiMathChannel, channels);
                        }
                    }

                    OnPropertyChanged("SelectedMathChannel");
                    OnPropertyChanged("CanFeedback");
                }
            }
        }

        public RelayCommand ManageMathChannelsCommand
        {
            get { return _ManageMathChannelsCommand; }
            private set { _ManageMathChannelsCommand = value; }
        }

        public RelayCommand RemoveMathChannelCommand
        {
            get { return _RemoveMathChannelCommand; }
            private set { _RemoveMathChannelCommand = value; }
        }

        public ObservableCollection<ViewStateMathChannel> AvailableMathChannels
        {
            get { return _AvailableMathChannels; }
            set
            {
                if (value != _AvailableMathChannels)
                {
                    _AvailableMathChannels = value;
                    OnPropertyChanged("AvailableMathChannels");
                }
            }
        }

        public string Title
        {
            get { return _Title; }
            private set
            {
                _Title = value;
            }
        }

        public AveragingMode SelectedAveragingMode
        {
            get { return _SelectedAveragingMode; }
            set
            {
                if (value == _SelectedAveragingMode) { return; }
                _SelectedAveragingMode = value;
                OnPropertyChanged("SelectedAveragingMode");
            }
        }

        /// <summary>
        /// Two passes make AvailableMathChannels mirror the report's math-channel children without
        /// replacing the collection, so bindings keep the same instance and existing entries keep
        /// their order. Example: available [A, B] with report children [B, C] becomes [A, B, C]
        /// after the first pass and [B, C] after the second.
        /// </summary>
        private void UpdateMathChannels()
        {
            foreach (var item in _report.Children.OfType<ViewStateMathChannel>())
            {
                if (!AvailableMathChannels.Contains(item))
                {
                    AvailableMathChannels.Add(item);
                }
            }

            List<ViewStateMathChannel> reportMathChannels = _report.Children.OfType<ViewStateMathChannel>().ToList();

            // Iterates a copy because items are removed from the collection inside the loop.
            foreach (var item in AvailableMathChannels.ToList())
            {
                if (!reportMathChannels.Contains(item))
                {
                    AvailableMathChannels.Remove(item);
                }
            }
        }

        public IMathChannelVM<ViewStateMathChannel> SelectedMathChannelVM
        {
            get { return _selectedMathChannelVM; }
            set
            {
                if (_selectedMathChannelVM == value) { return; }
                _selectedMathChannelVM = value;

                OnPropertyChanged("SelectedMathChannelVM");
            }
        }

        private bool CanRemoveChannel(object a)
        {
            return AvailableMathChannels.Count > 0 && SelectedMathChannel != null;
        }

        /// <summary>
        /// Removes the channel from the report before writing the audit entry, which still reads
        /// SelectedMathChannel's title. Only then is the list updated and the selection moved to
        /// the first remaining channel, or to null when none is left.
        /// </summary>
        private void DoRemoveChannel(object a)
        {
            _report.Children.Remove(SelectedMathChannel);
            Secure.WriteToAuditTrail(String.Format(LORRIRIA.Properties.AuditTrailRes.RemovedMathChannelFromReportFormat, SelectedMathChannel.Title, _report.Title));
            AvailableMathChannels.Remove(SelectedMathChannel);
            SelectedMathChannel = AvailableMathChannels.FirstOrDefault();
        }

        private void DoAddChannel(object obj)
        {
            // When the command parameter is a Window it becomes the dialog owner; any other value
            // leaves the dialog unowned.
            Window owner = obj as Window;
            LORRIRIA.Controls.ListSelectionDialog addChannel = new LORRIRIA.Controls.ListSelectionDialog(_AllMathChannels, LORRIRIA.Properties.Resources.AddMathChannel);

            if (owner != null)
            {
                addChannel.Owner = owner;
            }

            if (addChannel.ShowDialog().Value)
            {
                foreach (var item in addChannel.SelectedItems.OfType<ViewStateMathChannel>())
                {
                    // Each selected template is cloned so the report holds its own instance and
                    // the shared template list stays unchanged.
                    ViewStateMathChannel channelToAdd = item.Clone();

                    _report.Children.Add(channelToAdd);
                    // The list is synced before selecting, so the new clone is already in
                    // AvailableMathChannels when it becomes selected; with several picks, the last
                    // one added ends up selected.
                    UpdateMathChannels();
                    SelectedMathChannel = channelToAdd;
                    Secure.WriteToAuditTrail(String.Format(LORRIRIA.Properties.AuditTrailRes.AddedMathChannelToReport, channelToAdd.Title, _report.Title));
                }
            }
        }
    }
}
