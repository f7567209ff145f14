/*
 * Base for math channels that read exactly one dataset channel. The first registered dataset and
 * the first channel index are its input. Subclasses implement DoCalculation(startIndex), which is
 * called from 0 for a full rebuild, or from the current value count when new points arrive.
 */
using System.Linq;

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class SingleMathChannel : ViewStateMathChannel
    {
        protected SingleMathChannel()
        {
        }

        protected SingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        protected abstract void DoCalculation(int startIndex);

        public override int MaxAllowedChannels
        {
            get { return 1; }
        }

        public VelleNix.Dataset Dataset
        {
            // Null until a dataset has been registered.
            get { return this._Datasets.FirstOrDefault(); }
        }

        public int ChannelIndex
        {
            // Gives 0 when no index has been registered, and 0 is also a valid channel.
            get { return this.channelIndices.FirstOrDefault(); }
        }

        protected override int GetSetLength()
        {
            var dataset = Dataset;
            return dataset == null ? 0 : (dataset.Readings.Count);
        }

        protected override void OnDataPointAdded(VelleNix.Dataset sender, VelleNix.DataPointsAddedEventArgs e)
        {
            // The number of values already computed is passed as the start, so only new readings
            // are processed.
            DoCalculation(this._values.Count);
        }

        protected override void ClearAndRecalculate()
        {
            // All three series are cleared together so values, times and statuses stay aligned by
            // index before the rebuild.
            this._values.Clear();
            this.times.Clear();
            this.status.Clear();
            DoCalculation(0);
        }
    }
}
