/*
 * Lets the user pick the single source channel of a SingleChannelCalculatedValueLine. The initial
 * selection is the item wrapping the line's current channel. Setting SelectedChannel writes
 * straight through to the line's Channel.
 */
using System.Collections.ObjectModel;
using System.Linq;
using MTControls.ViewModels;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    public class SingleChannelSelectValueLineVM : ChannelSelectValueLineVM
    {
        private SelectedItemVM2<DataGraphProvider> _selectedChannel;

        public SingleChannelSelectValueLineVM(SingleChannelCalculatedValueLine item, ObservableCollection<DataGraphProvider> channels)
            : base(item, channels)
        {
            // If no item wraps item.Channel, the selection starts as null.
            _selectedChannel = ChannelsVM.Items.FirstOrDefault(c => c.Item == item.Channel);
        }

        public SelectedItemVM2<DataGraphProvider> SelectedChannel
        {
            get { return this._selectedChannel; }
            set
            {
                if (this._selectedChannel == value)
                {
                    return;
                }
                this._selectedChannel = value;

                (this.Item as SingleChannelCalculatedValueLine).Channel = this._selectedChannel?.Item;
                base.OnPropertyChanged("SelectedChannel");
            }
        }
    }
}
