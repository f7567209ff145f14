/*
 * Event data for a series' points: either a full change, with an empty list, or only new points
 * appended.
 */
namespace LORRIRIA.Reports.DSViewStates
{
    public class ViewPointsChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The points of the series changed as a whole.
        /// </summary>
        public ViewPointsChangedEventArgs()
        {
            AddedPoints = new DBox[0];
        }

        public ViewPointsChangedEventArgs(System.Collections.Generic.IList<DBox> addedPoints)
        {
            AddedPoints = addedPoints;
            // PointsAdded lets listeners tell an append from a full change without checking the
            // list.
            PointsAdded = true;
        }

        private System.Collections.Generic.IList<DBox> _AddedPoints;
        public System.Collections.Generic.IList<DBox> AddedPoints
        {
            get { return this._AddedPoints; }
            private set { this._AddedPoints = value; }
        }

        private bool _PointsAdded;
        public bool PointsAdded
        {
            get { return this._PointsAdded; }
            private set { this._PointsAdded = value; }
        }
    }
}
