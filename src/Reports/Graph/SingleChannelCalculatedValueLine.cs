/*
 * Base for calculated lines that derive from one channel. It holds a DataGraphProvider, listens to
 * it and its view, and takes the line's Unit, Plotter, DefaultBrush, precision and visibility from
 * it. Deserialization only restores the channel's view state into a temporary field. The provider
 * itself is looked up once a report is attached, by matching a provider's View to that state.
 * Detaching sets Channel to null, which unhooks all handlers. GetObjectData stores the channel's
 * view under the key the constructor reads back.
 */
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Reports.Graph
{
    public abstract partial class SingleChannelCalculatedValueLine : CalculatedValueLine
    {
        /// <summary>
        /// Holds the view state read during deserialization until ProcessReportAttached can turn it
        /// into a provider; it is null at every other time.
        /// </summary>
        private ViewStateBase _tempChannel;
        private DataGraphProvider _channel;

        protected SingleChannelCalculatedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This key must match the one written in GetObjectData; -1 stands for no channel.
            var id = info.GetInt64(MemberKeys.Numbered(4));
            _tempChannel = id < 0 ? null : (context.Context as ISerializerDestination).FetchDSVS(id);
        }

        public DataGraphProvider Channel
        {
            get { return this._channel; }
            set
            {
                // Returning on an unchanged value keeps the same handlers from being attached
                // twice.
                if (this._channel == value)
                {
                    return;
                }

                // The old provider is unhooked before being replaced, so its later events no
                // longer reach this line.
                if (this._channel != null)
                {
                    this._channel.PropertyChanged -= this.provider_PropertyChanged;
                    this._channel.View.ViewPointsChanged -= this.channel_ViewPointsChanged;
                    this._channel.View.PropertyChanged -= this.channel_PropertyChanged;
                }
                this._channel = value;
                // A null channel unhooks and clears CanBeVisible. Unit, Plotter and DefaultBrush
                // keep their last values.
                if (this._channel != null)
                {
                    this._channel.PropertyChanged += this.provider_PropertyChanged;
                    this._channel.View.ViewPointsChanged += this.channel_ViewPointsChanged;
                    this._channel.View.PropertyChanged += this.channel_PropertyChanged;
                    this.UpdateCanBeVisible();
                    this.Unit = this._channel.View.Unit;
                    this.Plotter = Report.GetPlotterFromBaseUnit(this._channel.View.ViewBaseUnit, this._channel.View.Unit);
                    this.DefaultBrush = this._channel.LineBrush;
                    // Precision and resolution are refreshed before OnCalculationChanged, so the
                    // recalculation sees values from the new channel.
                    this.UpdatePrecisionResolution();
                    this.OnCalculationChanged();
                }
                else
                    this.UpdateCanBeVisible();
            }
        }

        protected override void ProcessReportAttached()
        {
            base.ProcessReportAttached();

            // Let us find our channel
            if (_tempChannel != null)
            {
                // If no provider carries the stored view, FirstOrDefault gives null and Channel
                // stays empty. The temporary state is still cleared, so the link is not retried.
                this.Channel = Report.Providers.FirstOrDefault(p => p.View == _tempChannel);
                _tempChannel = null;
            }
        }

        protected override void ProcessReportDetached()
        {
            base.ProcessReportDetached();
            this.Channel = null;
        }

        protected override int GetPrecision()
        {
            if (this._channel == null)
            {
                // Without a channel, values are shown with 2 decimal places.
                return 2;
            }
            return _channel.View.Precision;
        }

        protected override void UpdateCanBeVisible()
        {
            // A line without a channel can never be visible; otherwise it follows the provider's
            // Visible flag.
            CanBeVisible = _channel != null ? _channel.Visible : false;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The stored id is what FetchDSVS resolves on load; a line without a channel stores -1.
            var id = Channel == null ? -1 : (context.Context as ISerializerDestination).StoreObject(Channel.View);
            info.AddValue(MemberKeys.Numbered(4), id);
        }
    }
}
