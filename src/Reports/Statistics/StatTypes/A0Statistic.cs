/*
 * Defines the A0 sterilization statistic. It supplies its own name and description resources,
 * inherits its calculation from SterilizationStatistic, and copies Tmin, Tref, Z and trefSeconds
 * when cloned.
 */
namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [System.Serializable()]
    public class A0Statistic : SterilizationStatistic
    {
        protected override string NameResource
        {
            get
            {
                return Properties.StatisticsRes.A0;
            }
        }

        protected override string DescriptionResource
        {
            get
            {
                return Properties.StatisticsRes.A0Description;
            }
        }

        public override object Clone()
        {
            var clone = new A0Statistic();
            clone.Tmin = Tmin;
            clone.Tref = Tref;
            clone.Z = Z;
            clone.trefSeconds = this.trefSeconds;
            // Runs after every field has been assigned, so the clone's calculation-change handling
            // sees the complete set of copied values.
            clone.OnCalculationChanged();

            return clone;
        }
    } 
}
