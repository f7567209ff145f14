using System;
using System.Windows.Media;
using MTCommon.Extensions;
using LORRIRIA.Reports;
using LORRIRIA.Security;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// A folder that tells what dropping the dragged items on it will do.
    /// </summary>
    public interface IAcceptDragPreviews
    {
        string PreviewText { get; }
    }

    /// <summary>
    /// An item shown while it is dragged.
    /// </summary>
    public interface IDragPreviewImage
    {
        ImageSource PreviewImage { get; }
        string PreviewName { get; }
    }

    /// <summary>
    /// A report row of the explorer, from the database or from a collection file.
    /// </summary>
    public interface IReportPreview
    {
        string Title { get; }
        Signature SignedUser { get; }
        MTReport GetReport();
    }

    /// <summary>
    /// An explorer node that holds a report collection.
    /// </summary>
    public interface ICollectionViewModel
    {
        MTReportCollection Collection { get; }
    }

    /// <summary>
    /// When a dataset was recorded, relative to today: the days of this week are numbered as
    /// DayOfWeek numbers them.
    /// </summary>
    public enum DatasetRelativeDate
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Today,
        Yesterday,
        LastWeek,
        Older
    }

    public static class DatasetRelativeDates
    {
        /// <summary>
        /// When a dataset that started at the given time was recorded, relative to today.
        /// </summary>
        public static DatasetRelativeDate Of(DateTime Start_Time)
        {
            if (DateTime.Now.Year == Start_Time.Year && DateTime.Now.DayOfYear == Start_Time.DayOfYear)
                return DatasetRelativeDate.Today;
            if (Start_Time.Date == DateTime.Now.Date.AddDays(-1))
                return DatasetRelativeDate.Yesterday;
            // Today and Yesterday are tested first, so this branch only names earlier days of
            // this week. The cast requires DatasetRelativeDate to number weekdays like
            // DayOfWeek, with Sunday as 0.
            if (Start_Time.IsDuringThisWeek())
                return (DatasetRelativeDate)Start_Time.DayOfWeek;
            if (Start_Time.IsDuringLastWeek())
                return DatasetRelativeDate.LastWeek;
            return DatasetRelativeDate.Older;
        }
    }
}
