// Stand-in for the common library's Range: a pair of minimum and maximum values.
using System;

namespace MTCommon
{
    [Serializable]
    public struct Range
    {
        public Range(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double Minimum { get; }

        public double Maximum { get; }

        /// <summary>The span from minimum to maximum.</summary>
        public double ValRange
        {
            get { return Maximum - Minimum; }
        }
    }
}
