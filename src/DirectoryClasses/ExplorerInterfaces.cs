using System.Windows.Media;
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
}
