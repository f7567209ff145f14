using System;
using System.Runtime.Serialization;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics.StatTypes;

namespace LORRIRIA.Reports.Statistics
{
    /// <summary>
    /// A statistics report: a grid with a row per series and a column per statistic.
    /// </summary>
    [Serializable]
    public class MTStatisticsView : MTReport
    {
        private readonly StatisticCollection _statistics;
        [NonSerialized]
        private StatisticsWindow _content;

        /// <summary>
        /// A new report starts with a copy of the default statistics.
        /// </summary>
        public MTStatisticsView()
        {
            _statistics = Preferences.DefaultStatistics.DeepCopy();
            _statistics.CollectionChanged += (sender, e) => Modified = true;
        }

        protected MTStatisticsView(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _statistics = (StatisticCollection)info.GetValue("Statistics", typeof(StatisticCollection));
            _statistics.CollectionChanged += (sender, e) => Modified = true;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Statistics", _statistics);
        }

        public override ReportType Type
        {
            get { return ReportType.Statistics; }
        }

        /// <summary>
        /// The statistics in the order of their columns in Content's grid, after its two leading
        /// columns; the columns' display order can differ.
        /// </summary>
        public StatisticCollection Statistics
        {
            get { return _statistics; }
        }

        public StatisticsWindow Content
        {
            get { return _content ?? (_content = new StatisticsWindow(this)); }
        }

        public override object View
        {
            get { return Content; }
        }
    }
}
