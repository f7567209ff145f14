/*
 * Edits a math channel that combines several dataset channels. Each report dataset channel is
 * shown as a selectable item, and ticking or unticking one adds or removes that dataset on the
 * math channel. UpdateEnabled then disables items whose unit does not match the first selected
 * item and items that would exceed MaxAllowedChannels. The _isUpdating flag mutes the change
 * handler while code restores the channel's existing selection or reverts a rejected pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MTCommon;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Reports.DSViewStates;
using System.Collections.ObjectModel;
using MTControls.ViewModels;
using MTControls.Helpers;
using System.Windows;

namespace LORRIRIA.Reports.DSViewStates
{
    public class MultiChannelMathChannelVM : MathChannelVM<DSViewStateMultiMathChannel>
    {
        private bool _isUpdating;
        private SelectedEnableItemCollectionVM _availableChannels;

        public MultiChannelMathChannelVM(DSViewStateMultiMathChannel mathChannel, IEnumerable<DatasetViewState> channels)
            : base(mathChannel, channels)
        {
            AvailableChannels = new SelectedEnableItemCollectionVM(new Collection<DatasetViewState>(ReportChannels.ToList()));
            AvailableChannels.SelectedItemChanged += AvailableChannels_SelectedItemChanged;
            // Set before the loop so selections restored from HasDataset are not sent back to the
            // math channel as new datasets.
            _isUpdating = true;
            
            foreach(SelectedItemVM<DatasetViewState> item in AvailableChannels.SelectableItems)
            {
                item.IsSelected = MathChannel.HasDataset(item.Item.Dataset, item.Item.ChannelIndex);
            }

            UpdateEnabled();
            _isUpdating = false;

            // Can run only while at least one item is selected and fewer than MaxAllowedChannels
            // are selected.
            AddAllCommand = new RelayCommand(val =>
            {
                // Uses the first selected item's sensor unit type as the filter and selects
                // matching items in list order, stopping once the selected count reaches
                // MaxAllowedChannels. Example: with a limit of 3, one item selected and four
                // matching, it stops when three are selected.
                var selected = AvailableChannels.SelectableItems.FirstOrDefault(a => a.IsSelected);

                if (selected == null) { return; }

                foreach (SelectedItemVM<DatasetViewState> item in AvailableChannels.SelectableItems.Where(a => a.Item.Channel.SensorUnit.Type == selected.Item.Channel.SensorUnit.Type))
                {
                    if (AvailableChannels.SelectableItems.Count(a => a.IsSelected) >= MathChannel.MaxAllowedChannels) { return; }

                    item.IsSelected = true;
                }
            },
            val => AvailableChannels.SelectableItems.Count(a => a.IsSelected) > 0 && MathChannel != null && AvailableChannels.SelectableItems.Count(a => a.IsSelected) < MathChannel.MaxAllowedChannels);

            RemoveAllCommand = new RelayCommand(val =>
            {
                foreach (SelectedItemVM<DatasetViewState> item in AvailableChannels.SelectableItems)
                {
                    item.IsSelected = false;
                }
            }, val => AvailableChannels.SelectableItems.Any(a => a.IsSelected));
        }

        public SelectedEnableItemCollectionVM AvailableChannels
        {
            get { return _availableChannels; }
            set
            {
                if (value == _availableChannels) { return; }
                _availableChannels = value;
                OnPropertyChanged("AvailableChannels");
            }
        }

        private RelayCommand _addAllCommand;
        public RelayCommand AddAllCommand
        {
            get { return _addAllCommand; }
            private set { _addAllCommand = value; }
        }
        private RelayCommand _removeAllCommand;
        public RelayCommand RemoveAllCommand
        {
            get { return _removeAllCommand; }
            private set { _removeAllCommand = value; }
        }

        /// <summary>
        /// Ignored while _isUpdating is set. Otherwise a tick adds the dataset and channel index
        /// unless the channel already has them, and an untick removes them.
        /// </summary>
        private void AvailableChannels_SelectedItemChanged(object sender, SelectedItemChangedEventArgs<SelectedItemVM<DatasetViewState>> e)
        {
            if (_isUpdating) { return; }

            if (e.Item.IsSelected)
            {
                try
                {
                    if (!MathChannel.HasDataset(e.Item.Item.Dataset, e.Item.Item.ChannelIndex))
                    {
                        MathChannel.AddDataset(e.Item.Item.Dataset, e.Item.Item.ChannelIndex);
                    }
                }
                catch (MathChannelException mce)
                {
                    MessageBox.Show(mce.Message);
                    // A rejected add is undone by unticking with _isUpdating raised, so the revert
                    // does not reach RemoveDataset. The earlier flag value is restored rather than
                    // cleared.
                    bool wasUpdating = _isUpdating;
                    _isUpdating = true;
                    e.Item.IsSelected = false;
                    _isUpdating = wasUpdating;
                }
            }
            else
            {
                MathChannel.RemoveDataset(e.Item.Item.Dataset, e.Item.Item.ChannelIndex);
            }

            UpdateEnabled();
        }

        /// <summary>
        /// With nothing selected, every item is enabled. Otherwise an item is enabled only if all
        /// of these hold: its ViewBaseUnit type matches the first selected item's; its unit matches
        /// too, where any RateUnit pairs with any RateUnit and other units must compare equal; and
        /// it is already selected or there is room under MaxAllowedChannels. Example: with a limit
        /// of 2 and two items selected, only those two can stay enabled.
        /// </summary>
        private void UpdateEnabled()
        {
            SelectedItemVM<DatasetViewState> selectedItem = AvailableChannels.SelectableItems.FirstOrDefault(a => a.IsSelected);

            if (selectedItem == null)
            {
                foreach (SelectedEnableItemVM item in AvailableChannels.SelectableItems)
                {
                    item.IsEnabled = true;
                }
                return;
            }

            DatasetViewState selected = selectedItem.Item;

            foreach (SelectedEnableItemVM vm in AvailableChannels.SelectableItems)
            {
                DatasetViewState item = vm.Item;

                vm.IsEnabled = item.ViewBaseUnit.Type == selected.ViewBaseUnit.Type && ((item.Unit is RateUnit) ? (selected.Unit is RateUnit) : item.Unit == selected.Unit) &&
                    (vm.IsSelected || AvailableChannels.SelectableItems.Count(a => a.IsSelected) < MathChannel.MaxAllowedChannels);
            }
        }
    }
}
