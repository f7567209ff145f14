/*
 * Adds up how long a clipped dataset's readings pass a caller-supplied test by summing the gaps
 * between neighbouring timestamps whose tested reading passes.
 */
using VelleNix.Units;
using System;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    public class DurationCalculator
    {
        

        private ClippedDatasetVM _set;

        public DurationCalculator(ClippedDatasetVM set)
        {
            _set = set;
        }

        public TimeSpan GetDuration(Func<double, bool> thresholdTest)
        {
            var ret = TimeSpan.Zero;

            // Index i closes the interval from Time[i-1] to Time[i]. With StartIndex 0 and
            // EndIndex 3, only intervals 0–1 and 1–2 are summed, so the interval ending at
            // EndIndex is left out.
            for (int i = _set.StartIndex + 1; i < _set.EndIndex; i++)
            {
                int index = i;
                // For wire-length units the reading that starts each interval is tested instead
                // of the one ending it.
                if(_set.ViewState.ViewBaseUnit.Type == UnitType.WireLength)
                {
                    index--;
                }
                var value = _set.ViewState.Values[index].Value;

                if (thresholdTest(value))
                {
                    ret += _set.ViewState.Time[i].ToUniversalTime() - _set.ViewState.Time[i-1].ToUniversalTime();
                }
             
            }

            return ret;
        }
    }
}
