using System;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// The base of every statistic type. Only its name is used so far (usage statistics count
    /// statistics by type); the reports bring the rest.
    /// </summary>
    [Serializable]
    public abstract class Statistic
    {
    }
}
