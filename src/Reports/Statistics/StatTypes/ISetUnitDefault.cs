using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// A statistic whose settings are in a unit, given the report's unit when it is added.
    /// </summary>
    public interface ISetUnitDefault
    {
        void SetUnitDefault(Unit unit);
    }
}
