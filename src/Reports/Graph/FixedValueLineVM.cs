using VelleNix.Units;
using LORRIRIA.Alarming;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// View model for a fixed line on a time graph.
    /// </summary>
    public sealed class FixedValueLineVM : ValueLineVM, IDisposable
    {
        private readonly ObservableCollection<Unit> _availableUnits = new ObservableCollection<Unit>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedValueLineVM"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public FixedValueLineVM(FixedValueLine item)
            : base(item)
        {
            // Offers each unit used by the report's children once, so the line can be shown in any
            // unit already on the graph.
            foreach (var unit in item.Report.Children.Select(q => q.Unit).Distinct())
            {
                _availableUnits.Add(unit);
            }

            // Adds the line's own unit if no child uses it, so the current selection is always in
            // the list.
            if (!_availableUnits.Contains(item.Unit))
            {
                _availableUnits.Add(item.Unit);
            }

            // The model now holds a reference to this view model until Dispose detaches the
            // handler.
            item.PropertyChanged += item_PropertyChanged;
        }

        /// <summary>
        /// Gets the available units.
        /// </summary>
        /// <value>
        /// The available units.
        /// </value>
        public ObservableCollection<Unit> AvailableUnits
        {
            get { return _availableUnits; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double Value
        {
            get { return (base.Item as FixedValueLine).Value; }
            set
            {
                var item = (base.Item as FixedValueLine);
                item.Value = value;
                // Runs after the new value is stored, so the base value is derived from it.
                item.UpdateBaseValue();
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public Unit Unit
        {
            get { return (base.Item as FixedValueLine).Unit; }
            set
            {
                var item = (base.Item as FixedValueLine);

                // If the new unit cannot be converted from the current base unit, it becomes the
                // base unit. A null base unit is left unchanged.
                if ((item.BaseUnit != null) && (!(UnitExtensions.AllConversionsEU(item.BaseUnit).Contains(value))))
                {
                    item.BaseUnit = value;
                }

                item.Unit = value;
            }
        }

        private void item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Passes on Value changes made directly on the model, so bound views refresh.
            if (e.PropertyName.Equals("Value"))
            {
                OnPropertyChanged("Value");
            }
        }

        public void Dispose()
        {
            Item.PropertyChanged -= item_PropertyChanged;
        }
    }
}
