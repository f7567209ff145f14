/*
 * Common base for per-type math channel editors, holding the edited channel and the report's
 * dataset view states given at construction; neither can be replaced afterwards.
 */
using MTCommon;
using System.Collections.Generic;

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class MathChannelVM<T> : NotifyPropertyChangedBase, IMathChannelVM<T> where T : ViewStateMathChannel
    {
        private readonly T _mathChannel;
        private readonly IEnumerable<DatasetViewState> _channelList;

        public MathChannelVM(T mathChannel, IEnumerable<DatasetViewState> channels)
        {
            _mathChannel = mathChannel;
            _channelList = channels;
        }

        public T MathChannel
        {
            get { return _mathChannel; }
        }

        public IEnumerable<DatasetViewState> ReportChannels
        {
            get { return _channelList; }
        }
    }
}
