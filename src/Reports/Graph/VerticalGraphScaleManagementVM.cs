/*
 * Builds the vertical scale choices for a graph. There is one entry for each visible axis that has
 * at least one provider. Each entry holds the axis's display unit, its visible range converted out
 * of the normalised scale, and the units the axis may switch to. VerticalScaleInfoVM wraps each
 * VerticalScaleInfo with its axis and unit list, and the first entry is selected on construction.
 * IsEnabled is fixed when the object is built. VerticalScaleInfo is a notifying holder of a unit
 * and a min/max range.
 */
namespace LORRIRIA.Reports.Graph
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using VelleNix;
    using VelleNix.Units;
    using MTCommon;
    using LORRIRIA.Reports.DSViewStates;
    using LORRIRIA.Alarming;

    public sealed class VerticalGraphScaleManagementVM : NotifyPropertyChangedBase, ISelectedItem<VerticalScaleInfoVM>
    {
        private readonly MTGraph _graph;
        private readonly bool _isEnabled;
        private VerticalScaleInfoVM _selectedItem;
        private readonly ObservableCollection<VerticalScaleInfoVM> _items = new ObservableCollection<VerticalScaleInfoVM>();

        public VerticalGraphScaleManagementVM(MTGraph graph, bool enabled)
        {
            _graph = graph;
            _isEnabled = enabled;
            // Axes whose plotter is hidden get no entry.
            foreach (var axis in graph.Axes.Where(a => a.Plotter.Visibility == Visibility.Visible))
            {
                // Axes without any provider are skipped as well.
                if (axis.Providers.ListFirstOrDefault() != null)
                {
                    Unit baseUnit = axis.BaseUnit;
                    Unit displayUnit = axis.DisplayUnit;
                    // For a temperature base unit, all temperature units are offered only when no
                    // dataset view's device has a thermocouple type for which IsTemperature is
                    // true. Views that are not DatasetViewState are ignored, and when there are
                    // none, All is true. In every other case the list comes from AllConversionsEU.
                    IEnumerable<Unit> units = baseUnit.Type == UnitType.Temperature
                        ? axis.Providers.Select(a => a.View).OfType<DatasetViewState>().All(a => !a.Dataset.Device.ThermocoupleType.IsTemperature()) 
                            ? Unit.GetUnitsByType(baseUnit.Type)
                            : UnitExtensions.AllConversionsEU(baseUnit) 
                        : UnitExtensions.AllConversionsEU(baseUnit);

                    // The visible Y range is normalised, so it is converted back into the display
                    // unit before being shown.
                    double min = graph.Normaliser[displayUnit.Base].Denormalise(axis.Plotter.Visible.YMin);
                    double max = graph.Normaliser[displayUnit.Base].Denormalise(axis.Plotter.Visible.YMax);
                    var info = new VerticalScaleInfo(displayUnit, min, max);
                    _items.Add(new VerticalScaleInfoVM(info, axis, units));
                }
            }
            // Null when no axis qualified.
            this.SelectedItem = Items.FirstOrDefault();
        }

        public bool IsEnabled { get { return this._isEnabled; } }

        public VerticalScaleInfoVM SelectedItem
        {
            get { return this._selectedItem; }
            set
            {
                // Reference comparison, so only a different object raises the change.
                if (_selectedItem == value) return;
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        public ObservableCollection<VerticalScaleInfoVM> Items
        {
            get { return this._items; }
        }
    }

    public sealed class VerticalScaleInfo : NotifyPropertyChangedBase
    {
        #region Members

        private Unit _unit;
        private double _min;
        private double _max;
        
        #endregion

        #region Construction

        public VerticalScaleInfo(Unit unit, double min, double max)
        {
            _unit = unit;
            _min = min;
            _max = max;
        }

        #endregion

        #region Properties

        public Unit Unit
        {
            get { return this._unit; }
            set
            {
                // Reference comparison, unlike the Matches check that ValueLine uses for units.
                if (_unit == value)
                    return;
                _unit = value;
                OnPropertyChanged("Unit");
            }
        }

        public double Min
        {
            get { return this._min; }
            set
            {
                // Equals rather than ==, so a NaN set over NaN counts as unchanged and raises no
                // notification.
                if (_min.Equals(value))
                    return;
                _min = value;
                OnPropertyChanged("Min");
            }
        }

        public double Max
        {
            get { return this._max; }
            set
            {
                if (_max.Equals(value))
                    return;
                _max = value;
                OnPropertyChanged("Max");
            }
        }

        #endregion
    }
}
