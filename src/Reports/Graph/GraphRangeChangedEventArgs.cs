using System;
using VelleNix.Units;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// A class to hold the custom data for the change range event for GraphLines
    /// </summary>
    public class GraphRangeChangedEventArgs : EventArgs
    {
        public GraphRangeChangedEventArgs(Unit unit)
        {
            Unit = unit;
        }

        /// <summary>
        /// The unit for the selected vertical range.
        /// </summary>
        public Unit Unit { get; private set; }
    }
}
