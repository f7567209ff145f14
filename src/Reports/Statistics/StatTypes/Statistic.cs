using System;
using LORRIRIA.Reports.DSViewStates;
using MTCommon;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// The base of every statistic type: one column of a statistics report, computed per series over
    /// the part of it inside the report's date range.
    /// </summary>
    [Serializable]
    public abstract class Statistic : NotifyPropertyChangedBase, IComparable
    {
        // Tells this statistic's column and cells apart from every other, also of the same type.
        private readonly string _uniqueName = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Raised when a setting that changes the results is changed.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler CalculationChanged;

        protected abstract string NameResource { get; }

        protected abstract string DescriptionResource { get; }

        public virtual string Name
        {
            get { return NameResource; }
        }

        public string Description
        {
            get { return DescriptionResource; }
        }

        public string UniqueName
        {
            get { return _uniqueName; }
        }

        /// <summary>
        /// The statistic of the set's values: a number as text, a count, a time span, or the no-data
        /// text when the set gives none.
        /// </summary>
        public abstract object GetResult(ClippedDatasetVM set, bool appendUnit);

        /// <summary>
        /// A new statistic of the same type, with its own UniqueName; types with settings copy them.
        /// </summary>
        public virtual object Clone()
        {
            return Activator.CreateInstance(GetType());
        }

        protected virtual void OnCalculationChanged()
        {
            var handler = CalculationChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The value in the series' number format, followed by its unit label when asked.
        /// </summary>
        protected string FormatDouble(ViewStateBase viewState, double value, bool appendUnit)
        {
            return Format(viewState, value, viewState.Precision, appendUnit);
        }

        /// <summary>
        /// As FormatDouble with two more decimals, for small values such as rates of change.
        /// </summary>
        protected string FormatHighPrecisionDouble(ViewStateBase viewState, double value, bool appendUnit)
        {
            return Format(viewState, value, Math.Min(viewState.Precision + 2, 15), appendUnit);
        }

        private static string Format(ViewStateBase viewState, double value, int precision, bool appendUnit)
        {
            string text = value.ToString(ViewStateBase.GetValueStringFormat(precision));
            return appendUnit ? text + " " + viewState.Unit.GetLabelOrDefault() : text;
        }

        /// <summary>
        /// Statistics sort by name.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as Statistic;
            return other == null ? 1 : string.Compare(Name, other.Name, StringComparison.CurrentCulture);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
