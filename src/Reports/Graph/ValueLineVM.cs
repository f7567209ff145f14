/*
 * Base view model for editing one value line. It offers label position choices and the list of
 * value lines on the line's report.
 */
namespace LORRIRIA.Reports.Graph
{
    using System.Collections.Generic;
    using MTControls.ViewModels;
    using LORRIRIA.Properties;

    public abstract class ValueLineVM : ViewModelBase<ValueLine>
    {
        #region Members

        /// <summary>
        /// Offers two label positions, TopLeft and BottomRight, shown as Top and Bottom.
        /// </summary>
        private readonly Dictionary<GraphLineLabelPosition, string> _positionDisplayOptions = new Dictionary<GraphLineLabelPosition, string>()
        {
            { GraphLineLabelPosition.TopLeft, Resources.Top },
            { GraphLineLabelPosition.BottomRight, Resources.Bottom },
        };

        #endregion

        #region Construction

        public ValueLineVM(ValueLine item)
            : base(item)
        {
        }

        #endregion

        #region Properties

        public Dictionary<GraphLineLabelPosition, string> PositionDisplayOptions
        {
            get { return this._positionDisplayOptions; }
        }

        /// <summary>
        /// The lines of the line's graph, which the value-line grid lists.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ValueLine> ValueLines
        {
            // Read through Item.Report on each get, so the line must be attached to a report.
            get { return this.Item.Report.ValueLines; }
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            // Shows the line's full label, including value and unit.
            return this.Item.FullLabel;
        }

        #endregion
    }
}
