/*
 * Holds one calibration wizard step's setting and a first-of-unit-type flag, raising change
 * notifications on each set so bound controls refresh.
 */
using System.Windows.Controls;
using System.Windows;

namespace LORRIRIA.Wizards{
    public class CalibrationModel : WizardSettingModel
        {
        bool _isFirstOfUnitType;
        CalibrationSetting _setting;

        public bool IsFirstOfUnitType
        {
            get { return _isFirstOfUnitType; }
            set { _isFirstOfUnitType = value; OnPropertyChanged("IsFirstOfUnitType");}
        }
        
        public CalibrationSetting Setting
        {
            get { return _setting; }
            set { _setting = value; OnPropertyChanged("Setting"); }
        }
    }
}
