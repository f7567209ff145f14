/*
 * Computes how fast a clipped dataset changes per chosen time unit, either from its first and last
 * points or from a least-squares line fit. Changing LineFitMethod or TimeDuration raises a
 * property notification and then OnCalculationChanged. That call marks the calculation as changed,
 * so Name switches to a per-unit format. GetResult picks the method. The static
 * LeastSquaresFitLinear returns a slope per second, which GetResult then scales by the duration's
 * integer value.
 */
using System;
using System.Collections.Generic;
using VelleNix.Units;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class ChangeOverTimeStatistic : Statistic
    {
        /// <summary>
        /// False on a new instance, so Name shows the base resource name. Once OnCalculationChanged
        /// sets it, nothing resets it.
        /// </summary>
        bool calcChanged;

        public ChangeOverTimeStatistic()
        {
        }

        public override string Name
        {
            get
            {
                // After any setting change, the name becomes ChangePerNameFormat filled with the
                // description of the current TimeDuration.
                if (this.calcChanged)
                    return string.Format(Properties.StatisticsRes.ChangePerNameFormat, TimeDuration.GetDescription());
                else
                    return base.Name;
            }
        }

        protected override void OnCalculationChanged()
        {
            this.calcChanged = true;
            OnPropertyChanged(nameof(Name));
            base.OnCalculationChanged();
        }

        protected override string NameResource
        {
            get
            {
                return Properties.StatisticsRes.ChangeOverTime;
            }
        }

        protected override string DescriptionResource
        {
            get
            {
                return Properties.StatisticsRes.ChangeOverTimeStatisticDescription;
            }
        }

        private LineFitMethod _LineFitMethod;
        public LineFitMethod LineFitMethod
        {
            get
            {
                return this._LineFitMethod;
            }
            set
            {
                if (value == this._LineFitMethod) return;

                this._LineFitMethod = value;
                OnPropertyChanged(nameof(LineFitMethod));
                OnCalculationChanged();
            }
        }

        private Duration _TimeDuration = Duration.Second;
        public Duration TimeDuration
        {
            get
            {
                return this._TimeDuration;
            }
            set
            {
                if (value == this._TimeDuration) return;

                this._TimeDuration = value;
                OnPropertyChanged(nameof(TimeDuration));
                OnCalculationChanged();
            }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // At least two points are needed. With one point the span is zero and the
            // least-squares denominator is zero.
            if (set.Values.Count < 2)
                return Properties.StatisticsRes.NoDataFormat;
            else if (this.LineFitMethod == LineFitMethod.Absolute)
            {
                // Reads the view state's full value list at StartIndex and EndIndex - 1, so
                // EndIndex is treated as exclusive. Example: a change from 10 to 40 over 120 s,
                // with a duration that casts to 60, gives a span of 2 and a result of 15.
                double change = set.ViewState.Values[set.EndIndex - 1].Value - set.ViewState.Values[set.StartIndex].Value;
                double span = DurationStatistic.GetDuration(set).TotalSeconds;
                // The duration's integer value is used as the number of seconds in one unit, which
                // turns the span into a count of units.
                span /= (int)TimeDuration;
                return FormatHighPrecisionDouble(set.ViewState, (change / span), appendUnit);
            }
            else
            {
                double m, b;
                // The fit measures x in seconds, so the slope m is in units per second.
                // Multiplying by the duration's integer value gives units per chosen duration. The
                // intercept b is not used.
                LeastSquaresFitLinear(set.ViewState.Time, set.Values, set.StartIndex, out m, out b);
                return FormatHighPrecisionDouble(set.ViewState, m * (int)TimeDuration, appendUnit);
            }
        }

        public override object Clone()
        {
            var clone = new ChangeOverTimeStatistic();
            clone.LineFitMethod = this.LineFitMethod;
            clone.TimeDuration = TimeDuration;
            // Called explicitly because a setter returns early when the copied value equals the
            // field's current value. In that case calcChanged would stay false and the clone's
            // name would not switch format.
            clone.OnCalculationChanged();

            return clone;
        }

        /// <summary>
        /// Uses Linear least square regression algorithm ot determin unit/second;
        /// </summary>
        /// <param name="x">X-Axis of graph</param>
        /// <param name="y">Y-Axis of graph</param>
        /// <param name="xOffset">Offset into x</param>
        /// <param name="m">Slope of fit line</param>
        /// <param name="b">Y-Intercept of fit line</param>
        public static void LeastSquaresFitLinear(IList<DateTime> x, IList<DBox> y, int xOffset, out double m, out double b)
        {
            double sumXY = 0, sumX = 0, sumY = 0, sumX2 = 0;
            for (int i = 0; i < y.Count; i++)
            {
                // y[i] is paired with x[i + xOffset], but times are measured from x[0]. Both are
                // converted to UTC before subtracting. A constant offset in x leaves the slope
                // unchanged.
                double xi = (x[i + xOffset]).ToUniversalTime().Subtract(x[0].ToUniversalTime()).TotalSeconds;
                double yi = y[i].Value;

                sumX += xi;
                sumY += yi;
                sumXY += (xi * yi);
                sumX2 += (xi * xi);
            }

            // The denominator is n·Σx² − (Σx)². It is zero when all x values are equal, such as
            // with one point or identical timestamps.
            double denominator = (y.Count * sumX2) - (Math.Pow(sumX, 2));

            if (denominator == 0)
            {
                // In the degenerate case the method returns a flat line through zero instead of
                // dividing by zero.
                b = 0;
                m = 0;
                return;
            }

            b = ((sumX2 * sumY) - (sumX * sumXY)) / denominator;

            m = ((y.Count * sumXY) - (sumX * sumY)) / denominator;
        }
    }
}
