using VelleNix.Channels;
using System.Collections.Generic;

namespace LORRIRIA
{
    /// <summary>
    /// Pairs a channel with its available units
    /// </summary>
    public class ChannelUnitPair
    {
        private Channel _channel;
        /// <summary>
        /// All three fields start unset, with Units null until assigned. Nothing here checks the
        /// items in Units against the channel.
        /// </summary>
        private List<object> _units;
        private int _index;

        /// <summary>
        /// Gets or sets the channel
        /// </summary>
        public Channel Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        /// <summary>
        /// Gets or sets the units of the channel
        /// </summary>
        public List<object> Units
        {
            get { return _units; }
            set { _units = value; }
        }

        /// <summary>
        /// Gets or sets the index
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }
    }
}
