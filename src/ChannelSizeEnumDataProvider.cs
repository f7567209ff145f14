using VelleNix.Configuration;
using System.Collections.Generic;

namespace LORRIRIA
{
    /// <summary>
    /// Provides the selectable channel sizes
    /// </summary>
    public class ChannelSizeEnumDataProvider : IEnumDataProvider<ChannelSize>
    {
        /// <summary>
        /// Gets the channel sizes
        /// </summary>
        public IEnumerable<ChannelSize> GetValues()
        {
            // Only these three sizes are offered, in this order. A new ChannelSize value stays
            // hidden until it is added here.
            return new ChannelSize[] { ChannelSize.Small, ChannelSize.Medium, ChannelSize.Large };
        }
    }
}
