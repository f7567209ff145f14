using MTCommon;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Provides a basic implementation of modification functionality and change notification.
    /// </summary>
    public abstract class ModificationAndNotifyPropertyBase : NotifyPropertyChangedBase, IReportModifications
    {
        private bool _modified;

        /// <summary>
        /// Raises "Modified" only on a real change; only derived classes can set or clear the flag.
        /// </summary>
        public bool Modified { get { return _modified; } protected set { if (_modified != value) { _modified = value; OnPropertyChanged("Modified"); } } }
    }
}
