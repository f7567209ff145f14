using System;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// Lethality over the set: each interval adds 10^((T - Tref) / Z) times its length over
    /// trefSeconds, T being the lower of its two end temperatures in °C; intervals below Tmin add
    /// nothing. The defaults are the A0 ones: Tmin 65, Tref 80, Z 10, in seconds.
    /// </summary>
    [Serializable()]
    public abstract class SterilizationStatistic : Statistic
    {
        protected int trefSeconds = 1;

        private double _tmin = 65;
        public double Tmin
        {
            get { return this._tmin; }
            set { if (value == this._tmin) return; this._tmin = value; OnPropertyChanged(nameof(Tmin)); OnCalculationChanged(); }
        }

        private double _tref = 80;
        public double Tref
        {
            get { return this._tref; }
            set { if (value == this._tref) return; this._tref = value; OnPropertyChanged(nameof(Tref)); OnCalculationChanged(); }
        }

        private double _z = 10;
        public double Z
        {
            get { return this._z; }
            set { if (value == this._z) return; this._z = value; OnPropertyChanged(nameof(Z)); OnCalculationChanged(); }
        }

        /// <summary>
        /// The no-data text for fewer than two readings or a series that is not a temperature.
        /// </summary>
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            var unit = set.ViewState.Unit;
            if (set.Values.Count < 2 || unit == null || unit.Base != UnitBase.Temperature)
                return Properties.StatisticsRes.NoDataFormat;

            var time = set.ViewState.Time;
            double lethality = 0;
            for (int i = 1; i < set.Values.Count; i++)
            {
                double t = Math.Min(unit.Convert(set.Values[i - 1].Value, TemperatureC.Instance), unit.Convert(set.Values[i].Value, TemperatureC.Instance));
                if (t >= Tmin)
                {
                    var interval = time[set.StartIndex + i].ToUniversalTime() - time[set.StartIndex + i - 1].ToUniversalTime();
                    lethality += Math.Pow(10.0, (t - Tref) / Z) * interval.TotalSeconds / trefSeconds;
                }
            }

            // The series' unit is a temperature, so none is appended.
            return FormatDouble(set.ViewState, lethality, false);
        }
    }
}
