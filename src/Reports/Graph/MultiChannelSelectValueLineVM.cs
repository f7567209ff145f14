/*
 * Keeps a multi-channel calculated line's Channels list in step with the channels ticked in
 * ChannelsVM. Only channels whose view base unit type matches the first selected channel stay
 * enabled. The constructor ticks the channels the line already holds and only then subscribes to
 * SelectedItemChanged. From then on, each selection change adds or removes that channel on the
 * line and re-evaluates which items are enabled. Dispose removes that subscription.
 */
using MTControls.Helpers;
using MTControls.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Reports.Graph
{
    public class MultiChannelSelectValueLineVM : ChannelSelectValueLineVM, IDisposable
    {
        private readonly RelayCommand _selectSimilarCommand;
        private readonly RelayCommand _deselectAllCommand;

        public MultiChannelSelectValueLineVM(MultiChannelCalculatedValueLine item, System.Collections.ObjectModel.ObservableCollection<DataGraphProvider> channels)
            : base(item, channels)
        {
            // Both commands are enabled only while at least one channel is selected.
            _selectSimilarCommand = new RelayCommand(DoSelectSimilar, v => ChannelsVM.SelectedItems.Count() > 0);
            _deselectAllCommand = new RelayCommand(DoDeselectAll, v => ChannelsVM.SelectedItems.Count() > 0);

            // Select any datasetSensors that are a part of the selected varible
            foreach (DataGraphProvider channel in item.Channels)
            {
                var channelItem = ChannelsVM.Items.FirstOrDefault(x => x.Item == channel);
                if (channelItem != null)
                {
                    channelItem.IsSelected = true;
                }
            }
            // The subscription comes after the pre-selection loop, so ticking channels already in
            // item.Channels cannot add them to the line a second time through the handler.
            ChannelsVM.SelectedItemChanged += ChannelsVM_SelectedItemChanged;
            UpdateEnabled();
        }

        public RelayCommand SelectSimilarCommand
        {
            get { return _selectSimilarCommand; }
        }

        public RelayCommand DeselectAllCommand
        {
            get { return _deselectAllCommand; }
        }

        private void ChannelsVM_SelectedItemChanged(object sender, SelectedItemChangedEventArgs<SelectedItemVM2<DataGraphProvider>> e)
        {
            // Item is the line passed to the constructor, so the cast yields the
            // MultiChannelCalculatedValueLine whose Channels list this view model edits.
            var line = Item as MultiChannelCalculatedValueLine;
            if (e.Item.IsSelected)
            {
                line.Channels.Add(e.Item.Item);
            }
            else
            {
                line.Channels.Remove(e.Item.Item);
            }

            this.UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            // The reference is the first selected entry in Items order. For example, if it has
            // unit type A, every item of type A stays enabled and items of any other type are
            // disabled.
            var selected = this.ChannelsVM.Items.FirstOrDefault(a => a.IsSelected);
            if (selected == null)
            {
                foreach (var dsViewModel in this.ChannelsVM.Items)
                {
                    (dsViewModel as DGPSelectEnableItemVM).IsEnabled = true;
                }

                return;
            }

            var selectedViewStateBase = selected.Item.View;
            foreach (var dsViewModel in this.ChannelsVM.Items)
            {
                var currentViewStateBase = dsViewModel.Item.View;
                (dsViewModel as DGPSelectEnableItemVM).IsEnabled = (currentViewStateBase.ViewBaseUnit.Type == selectedViewStateBase.ViewBaseUnit.Type);
            }
        }

        protected void DoSelectSimilar(object obj)
        {
            // Channels are picked from ChannelsView, not from Items, so only entries present in
            // that view get selected.
            var selected = ChannelsVM.SelectedItemVMs.FirstOrDefault(a => a.IsSelected);
            if (selected != null)
            {
                var sensorUnitType = selected.Item.View.ViewBaseUnit.Type;
                foreach (var v in ChannelsView.Cast<DGPSelectEnableItemVM>()
                                           .Where(v => v.Item.View.ViewBaseUnit.Type == sensorUnitType))
                {
                    v.IsSelected = true;
                }
            }
        }

        protected void DoDeselectAll(object obj)
        {
            this.ChannelsVM.DeselectAll();
        }

        /// <summary>
        /// Only the selection handler is detached; the commands and the line's Channels list are
        /// left as they are.
        /// </summary>
        public void Dispose()
        {
            this.ChannelsVM.SelectedItemChanged -= this.ChannelsVM_SelectedItemChanged;
        }
    }
}
