/*
 * Lets the user pick which one report channel feeds a single-channel math channel. The constructor
 * builds a view over the report channels and preselects the one whose dataset and channel index
 * match what the math channel already holds. Changing the selection rewrites the math channel's
 * dataset registration right away.
 */
namespace LORRIRIA.Reports.DSViewStates
{
    public class SingleChannelMathChannelVM : MathChannelVM<SingleMathChannel>
    {
        private DatasetViewState _selectedChannel;
        private readonly System.ComponentModel.ICollectionView _channelsView;

        public SingleChannelMathChannelVM(SingleMathChannel mathChannel, System.Collections.Generic.IEnumerable<DatasetViewState> channels) : base(mathChannel, channels)
        {
            // A CollectionViewSource gives the bound list a view that can track the current item.
            _channelsView = new System.Windows.Data.CollectionViewSource { Source = ReportChannels }.View;
            // Stays null when no report channel matches the math channel's current dataset and
            // channel index.
            _selectedChannel = System.Linq.Enumerable.FirstOrDefault(ReportChannels, c => c.Dataset == MathChannel.Dataset && c.ChannelIndex == MathChannel.ChannelIndex);
        }

        public System.ComponentModel.ICollectionView ChannelsView
        {
            get { return _channelsView; }
        }

        public DatasetViewState SelectedChannel
        {
            get { return this._selectedChannel; }
            set
            {
                if (_selectedChannel == value) return;

                /* Removes the registered dataset and adds the selected one. */
                if (_selectedChannel != null)
                    this.MathChannel.RemoveDataset(_selectedChannel.Dataset, _selectedChannel.ChannelIndex);
                // The HasDataset check keeps the same dataset and channel from being registered
                // twice. Setting null leaves the math channel with no dataset.
                if (value != null && !this.MathChannel.HasDataset(value.Dataset, value.ChannelIndex))
                    this.MathChannel.AddDataset(value.Dataset, value.ChannelIndex);

                _selectedChannel = value;
                base.OnPropertyChanged("SelectedChannel");
            }
        }
    }
}
