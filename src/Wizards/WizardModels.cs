using MTCommon;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// A setting that a wizard step edits; the screen follows its change notifications.
    /// </summary>
    public abstract class WizardSettingModel : NotifyPropertyChangedBase
    {
    }

    /// <summary>
    /// What a wizard has gathered so far, handed from step to step.
    /// </summary>
    public abstract class WizardInfoModel
    {
    }

    /// <summary>
    /// The calibration of one channel that the calibration wizard applies.
    /// </summary>
    public class CalibrationSetting
    {
    }

    /// <summary>
    /// The engineering unit of one channel that the engineering-units wizard applies.
    /// </summary>
    public class EngineeringUnitModel
    {
    }
}
