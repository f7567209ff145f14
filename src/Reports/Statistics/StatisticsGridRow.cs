/*
 * Keeps the statistics grid's cells for one series up to date. Each row builds one
 * ClippedDatasetVM over its series and the report's date range, and shares it with one
 * StatisticResult per statistic, keyed by the statistic's UniqueName. A result is worked out again
 * when the clipped values update, when the series' Unit changes, or when its statistic raises
 * CalculationChanged. Rows and results subscribe to these events, so Dispose must be called when a
 * row or a statistic leaves the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics.StatTypes;
using MTCommon;

namespace LORRIRIA.Reports.Statistics
{
    /// <summary>
    /// One series of a statistics report: its name and, by statistic UniqueName, the statistics of
    /// its values inside the report's date range.
    /// </summary>
    public class StatisticsGridRow : NotifyPropertyChangedBase, IDisposable
    {
        private readonly ClippedDatasetVM _set;
        /// <summary>
        /// Keyed by UniqueName rather than by type, so two statistics of the same type each get
        /// their own cell.
        /// </summary>
        private readonly Dictionary<string, StatisticResult> _stats = new Dictionary<string, StatisticResult>();

        public StatisticsGridRow(ViewStateBase view, DateRangeViewModel range, IEnumerable<Statistic> statistics)
        {
            View = view;
            _set = new ClippedDatasetVM(view, range);
            // Every result reads this same clipped set, so one values update refreshes them all.
            _set.ValuesUpdateEvent += (sender, e) => Refresh();
            view.PropertyChanged += View_PropertyChanged;
            foreach (var statistic in statistics)
                Add(statistic);
        }

        public ViewStateBase View { get; private set; }

        public bool Visible
        {
            get { return View.Visible; }
        }

        public string Name
        {
            get { return View.Title; }
        }

        public IDictionary<string, StatisticResult> Stats
        {
            get { return _stats; }
        }

        public void Add(Statistic statistic)
        {
            // Adding a statistic whose UniqueName is already present replaces its entry.
            _stats[statistic.UniqueName] = new StatisticResult(statistic, _set);
        }

        public void Remove(Statistic statistic)
        {
            StatisticResult result;
            // Removing a statistic the row does not hold does nothing. A removed result is
            // disposed first, so it stops listening to its statistic.
            if (_stats.TryGetValue(statistic.UniqueName, out result))
            {
                result.Dispose();
                _stats.Remove(statistic.UniqueName);
            }
        }

        private void Refresh()
        {
            foreach (var result in _stats.Values)
                result.Refresh();
        }

        private void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Title and Visible are passed on under this row's own property names. A Unit change
            // refreshes the results, because they carry the unit label and thresholds are
            // converted to the series' unit.
            if (e.PropertyName == "Title")
                OnPropertyChanged(nameof(Name));
            else if (e.PropertyName == "Visible")
                OnPropertyChanged(nameof(Visible));
            else if (e.PropertyName == "Unit")
                Refresh();
        }

        public void Dispose()
        {
            foreach (var result in _stats.Values)
                result.Dispose();
            _stats.Clear();
            View.PropertyChanged -= View_PropertyChanged;
            _set.Dispose();
        }
    }

    /// <summary>
    /// A statistic's result for one series, worked out again when the statistic's settings change.
    /// </summary>
    public class StatisticResult : NotifyPropertyChangedBase, IDisposable
    {
        private readonly Statistic _statistic;
        private readonly ClippedDatasetVM _set;

        public StatisticResult(Statistic statistic, ClippedDatasetVM set)
        {
            _statistic = statistic;
            _set = set;
            _statistic.CalculationChanged += Statistic_CalculationChanged;
            // The result is computed at once, so Result is set before the grid first reads it.
            Refresh();
        }

        public object Result { get; private set; }

        public void Refresh()
        {
            Result = _statistic.GetResult(_set, true);
            OnPropertyChanged(nameof(Result));
        }

        private void Statistic_CalculationChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        public void Dispose()
        {
            _statistic.CalculationChanged -= Statistic_CalculationChanged;
        }
    }
}
