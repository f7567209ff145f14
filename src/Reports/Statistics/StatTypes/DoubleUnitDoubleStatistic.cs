/*
 * Abstract base that adds an upper threshold to a single-threshold statistic. Setting
 * UpperThreshold raises a notification and then recalculates. The formatted name is filled with
 * the lower threshold, the upper threshold and the unit label, and a unit change converts both
 * thresholds.
 */
using System;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable()]
    public abstract class DoubleUnitDoubleStatistic : SingleUnitDoubleStatistic
    {
        private double _upperThreshold;
        public double UpperThreshold
        {
            get
            {
                return this._upperThreshold;
            }
            set
            {
                // An exactly equal double skips the notifications. Any other value raises both.
                if (value == this._upperThreshold)
                    return;

                this._upperThreshold = value;
                OnPropertyChanged(nameof(UpperThreshold));
                OnCalculationChanged();
            }
        }

        protected override string GetFormattedName(string format)
        {
            // Format placeholders 0, 1 and 2 receive Threshold, UpperThreshold and the unit label,
            // in that order.
            return string.Format(format, Threshold, UpperThreshold, Unit.GetLabelOrDefault());
        }

        protected override void CalculateThresholdValues(Unit oldUnit, Unit newUnit)
        {
            base.CalculateThresholdValues(oldUnit, newUnit);
            // The base converts Threshold first. UpperThreshold is then converted from the old
            // unit to the new one through its setter, so a changed value also raises
            // notifications.
            UpperThreshold = oldUnit.Convert(UpperThreshold, newUnit);
        }
    }
}
