using System.Collections.Generic;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// An editor of one math channel. Covariant, so an editor of any channel type can stand as an
    /// editor of ViewStateMathChannel.
    /// </summary>
    public interface IMathChannelVM<out T> where T : ViewStateMathChannel
    {
        T MathChannel { get; }

        IEnumerable<DatasetViewState> ReportChannels { get; }
    }

    /// <summary>
    /// How the math-channel dialog averages values; only the plain value is offered so far.
    /// </summary>
    public enum AveragingMode
    {
        None
    }
}
