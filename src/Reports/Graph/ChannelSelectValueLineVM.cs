/*
 * Builds the pick lists behind editors of calculated value lines, and chooses editor templates for
 * value lines. DGPSelectionVM wraps each series in an item that can be enabled, and turns any of
 * those items' IsSelected changes into one SelectedItemChanged event. ChannelSelectValueLineVM
 * holds one such selection and the default collection view over its items. The mean kinetic
 * temperature editor narrows the series to temperature ones before its base sees them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MTControls.ViewModels;
using VelleNix.Units;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// A series offered for a calculated line, which can be disabled when it does not fit the
    /// series already chosen.
    /// </summary>
    public class DGPSelectEnableItemVM : SelectedItemVM2<DataGraphProvider>
    {
        /// <summary>
        /// Every item starts enabled, and the setter raises IsEnabled only when the value really
        /// changes.
        /// </summary>
        private bool _isEnabled = true;

        public DGPSelectEnableItemVM(DataGraphProvider item) : base(item)
        {
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { if (_isEnabled == value) return; _isEnabled = value; OnPropertyChanged("IsEnabled"); }
        }
    }

    /// <summary>
    /// The series of a graph as a list to choose from, announcing each item chosen or dropped.
    /// </summary>
    public sealed class DGPSelectionVM
    {
        private readonly ObservableCollection<SelectedItemVM2<DataGraphProvider>> _items = new ObservableCollection<SelectedItemVM2<DataGraphProvider>>();

        public DGPSelectionVM(IEnumerable<DataGraphProvider> channels)
        {
            foreach (var channel in channels)
            {
                var item = new DGPSelectEnableItemVM(channel);
                // Only the items created here are hooked, so an item added to Items later raises
                // no SelectedItemChanged.
                item.PropertyChanged += Item_PropertyChanged;
                _items.Add(item);
            }
        }

        public event EventHandler<SelectedItemChangedEventArgs<SelectedItemVM2<DataGraphProvider>>> SelectedItemChanged;

        public ObservableCollection<SelectedItemVM2<DataGraphProvider>> Items
        {
            get { return _items; }
        }

        public IEnumerable<SelectedItemVM2<DataGraphProvider>> SelectedItemVMs
        {
            // Evaluated lazily, so each enumeration reads the items' current IsSelected values
            // rather than a snapshot.
            get { return _items.Where(i => i.IsSelected); }
        }

        public IEnumerable<DataGraphProvider> SelectedItems
        {
            get { return SelectedItemVMs.Select(i => i.Item); }
        }

        public void DeselectAll()
        {
            foreach (var item in _items)
                item.IsSelected = false;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsSelected is forwarded: toggling IsEnabled on a DGPSelectEnableItemVM raises
            // no SelectedItemChanged.
            if (e.PropertyName == "IsSelected")
                SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs<SelectedItemVM2<DataGraphProvider>>((SelectedItemVM2<DataGraphProvider>)sender));
        }
    }

    /// <summary>
    /// Editor of a line calculated from series chosen among the graph's.
    /// </summary>
    public abstract class ChannelSelectValueLineVM : ValueLineVM
    {
        private readonly DGPSelectionVM _channelsVM;
        private readonly ICollectionView _channelsView;

        protected ChannelSelectValueLineVM(ValueLine item, ObservableCollection<DataGraphProvider> channels)
            : base(item)
        {
            // The items are built once from channels here, so a series added to or removed from
            // channels later does not appear in the list.
            _channelsVM = new DGPSelectionVM(channels);
            // This is the collection's shared default view, so any other binding made directly to
            // Items sees the same sorting and filtering.
            _channelsView = CollectionViewSource.GetDefaultView(_channelsVM.Items);
        }

        public DGPSelectionVM ChannelsVM
        {
            get { return _channelsVM; }
        }

        public ICollectionView ChannelsView
        {
            get { return _channelsView; }
        }
    }

    /// <summary>
    /// Editor of a mean kinetic temperature line: only temperature series are offered.
    /// </summary>
    public sealed class MKTChannelSelectValueLineVM : MultiChannelSelectValueLineVM
    {
        /// <summary>
        /// The filter is copied into a new collection: only series whose unit base is Temperature
        /// are offered, and later changes to channels are not seen.
        /// </summary>
        public MKTChannelSelectValueLineVM(MeanKineticTemperatureValueLine item, ObservableCollection<DataGraphProvider> channels)
            : base(item, new ObservableCollection<DataGraphProvider>(channels.Where(c => c.View.Unit.Base == UnitBase.Temperature)))
        {
        }
    }

    /// <summary>
    /// Chooses the editor template of a value line from its kind.
    /// </summary>
    public abstract class ValueLineDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            // A ValueLineVM is resolved to the line it edits, so both the line and its editor get
            // the same template.
            var line = item as ValueLine ?? (item as ValueLineVM)?.Item;
            // Without a FrameworkElement container or a resolvable line, the choice falls back to
            // the base selector.
            if (element == null || line == null)
                return base.SelectTemplate(item, container);
            return GetTemplate(element, line);
        }

        protected abstract DataTemplate GetTemplate(FrameworkElement element, ValueLine line);
    }
}
