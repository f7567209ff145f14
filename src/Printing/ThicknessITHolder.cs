/*
 * Extends IconAndTextHolder with a Thickness value whose setter notifies through
 * OnPropertyChanged, passing the property name as a string.
 */
using System.Windows;

namespace LORRIRIA.Printing
{
    public class ThicknessITHolder : IconAndTextHolder
    {
        #region Fields

        private Thickness _Thickness;

        #endregion

        #region Properties

        public Thickness Thickness
        {
            get { return _Thickness; }
            // Only a real change raises a notification.
            set
            {
                if (value != _Thickness)
                {
                    _Thickness = value;
                    // The string has to match the property name for bindings to refresh.
                    this.OnPropertyChanged("Thickness");
                }
            }
        }

        #endregion
    }
}
