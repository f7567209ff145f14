/*
 * Builds a view model from the graph's visible range and vertical scales, then on save checks
 * every range and applies them to the graph. The constructor reads the chart's X bounds as
 * DateTime ticks and hands each scale view model the negation of the graph's lock or autoscroll
 * flag. ValidateAndClose receives the window as its command parameter: it shows a message and
 * returns on the first bad range, otherwise applies the horizontal scale and then each vertical
 * scale and sets DialogResult to true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Editors;
using VelleNix.Units;
using MTCommon.Extensions;
using MTControls;
using MTControls.Helpers;
using static MTglobal;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Interaction logic for GraphScaleDialog.xaml
    /// </summary>
    public partial class GraphScaleDialog : IconlessWindow
    {
        MTGraph graph;
        GraphScaleManagementVM vm;

        public GraphScaleDialog(MTGraph report)
        {
            InitializeComponent();
            graph = report;
            DataContext = vm = new GraphScaleManagementVM(report);
        }
    }
    public sealed class GraphScaleManagementVM : MTCommon.NotifyPropertyChangedBase
    {
        private readonly MTGraph _graph;
        private readonly HorizontalScaleInfoVM _horizontalScaleVM;
        private readonly VerticalGraphScaleManagementVM _verticalVM;
        private readonly RelayCommand _saveCommand;

        public GraphScaleManagementVM(MTGraph graph)
        {
            _graph = graph;
            _verticalVM = new VerticalGraphScaleManagementVM(
                graph,
                !_graph.IsVerticalLocked);
            // The viewport X values are taken as DateTime ticks; clamping them to DateTime's tick
            // range keeps the DateTime constructor from throwing on out-of-range bounds, and the
            // cast to long drops any fraction.
            var minTicks = (long)_graph.Chart.Visible.XMin.Clamp(DateTime.MinValue.Ticks, DateTime.MaxValue.Ticks);
            var maxTicks = (long)_graph.Chart.Visible.XMax.Clamp(DateTime.MinValue.Ticks, DateTime.MaxValue.Ticks);
            // The ticks give a DateTime of unspecified kind, which ToLocalTime treats as UTC, so
            // the dialog shows local times.
            var start = new DateTime(minTicks).ToLocalTime();
            var end = new DateTime(maxTicks).ToLocalTime();
            var horizontalScale = new HorizontalScaleInfo(start, end);
            _horizontalScaleVM = new HorizontalScaleInfoVM(
                horizontalScale,
                !_graph.IsHorizontalAutoscrolling);
            _saveCommand = new RelayCommand(ValidateAndClose);
        }

        #region Public Properties

        public RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand;
            }
        }
        public HorizontalScaleInfoVM HorizontalScale
        {
            get
            {
                return _horizontalScaleVM;
            }
        }
        public VerticalGraphScaleManagementVM VerticalScale
        {
            get
            {
                return _verticalVM;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// If the parameter is not a Window, the checks and scale changes still run but no
        /// DialogResult is set.
        /// </summary>
        private void ValidateAndClose(object parameter)
        {
            Window window = parameter as Window;
            // Equal start and end fail too, so a zero-length time range is rejected.
            if (this._horizontalScaleVM.End <= this._horizontalScaleVM.Start)
            {
                MessageBox.Show(window, Properties.Resources.InvalidTimeRangeMessage, Properties.Resources.InvalidTimeRange);
                return;
            }

            // Every range is checked before any change is made, so one bad vertical range leaves
            // the graph unchanged.
            foreach (VerticalScaleInfoVM info in this._verticalVM.Items)
            {
                if (info.Max <= info.Min)
                {
                    MessageBox.Show(
                        window,
                        string.Format(
                            Properties.Resources.InvalidValueRangeMessageFormat, info.UnitType.GetDescription()),
                        Properties.Resources.InvalidValueRange);
                    return;
                }
            }

            this._graph.ChangeHorizontalScale(this._horizontalScaleVM.Start, this._horizontalScaleVM.End);
            foreach (VerticalScaleInfoVM info in this._verticalVM.Items)
            {
                this._graph.ChangeVerticalScale(info.Axis, info.SelectedItem, info.Min, info.Max);
            }

            if (window != null) window.DialogResult = true;
        }
        #endregion
    }
}
