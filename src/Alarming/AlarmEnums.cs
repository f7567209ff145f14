namespace LORRIRIA.Alarming
{
    /// <summary>
    /// What a rule does when it is met.
    /// </summary>
    public enum AlarmRuleAction
    {
        Popup,
        Email,
        RunProgram
    }

    /// <summary>
    /// How often a rule's actions run while it stays met: on the first reading that meets it, on
    /// every reading, or at most once per the rule's custom period.
    /// </summary>
    public enum AlarmActionFrequency
    {
        Once,
        EveryReading,
        Custom
    }

    /// <summary>
    /// How a reading is compared with the condition's value.
    /// </summary>
    public enum AlarmRuleThreshold
    {
        Above,
        Below,
        ChangesBy
    }

    public enum AlarmRuleThresholdInterval
    {
        Seconds,
        Minutes,
        Hours
    }

    /// <summary>
    /// A part of a rule that can be copied without its devices.
    /// </summary>
    public interface IAlarmPart
    {
        IAlarmPart GetBasicClone();
    }
}
