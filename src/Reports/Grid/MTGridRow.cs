/*
 * Base grid report row with a change-notifying time and a visibility gated by an overridable
 * CanBeVisible check.
 */
using System;
using System.Windows;

namespace LORRIRIA.Reports.Grid
{
    public abstract class MTGridRow : MTCommon.NotifyPropertyChangedBase
    {
        private Visibility visibility;
        private DateTime time;

        public DateTime Time
        {
            get { return time; }
            // Equal values return early, raising no notification.
            protected set { if (time == value) return; time = value; OnPropertyChanged(nameof(Time)); }
        }

        public virtual bool CanBeVisible => true; // Used to set the row visiility, overide to allow to hide the row when required.

        public Visibility Visibility
        {
            // Only a stored Visible with CanBeVisible true yields Visible; a stored Hidden, or
            // CanBeVisible false, reports Collapsed.
            get { if (visibility != Visibility.Visible || CanBeVisible == false) return Visibility.Collapsed; return Visibility.Visible; }
            set { if(visibility == value) return; visibility = value; OnPropertyChanged(nameof(Visibility)); }
        }
    }
}
