using MTControls.ViewModels;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    public class SingleChannelSelectValueLineVM : ChannelSelectValueLineVM
    {
        private SelectedItemVM2<DataGraphProvider> _selectedChannel;

        public SelectedItemVM2<DataGraphProvider> SelectedChannel
        {
            get { return this._selectedChannel; }
            set
            {
                if (this._selectedChannel == value)
                {
                    return;
                }
                // Writing the provider to the line's Channel rewires its subscriptions and
                // triggers recalculation.
                this._selectedChannel = value;

                var datasetSensorVariable = (this.Item as SingleChannelCalculatedValueLine);
                datasetSensorVariable.Channel = this._selectedChannel.Item;
                base.OnPropertyChanged("SelectedChannel");
            }
        }
    }
}
