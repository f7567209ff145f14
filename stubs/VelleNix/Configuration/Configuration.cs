// Stand-in for the device library: configuration values the program shows (display channel
// sizes, engineering-unit status, pressure linearisation coefficients).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VelleNix.Configuration
{
    public enum ChannelSize
    {
        Small,
        Medium,
        Large
    }

    /// <summary>Whether a channel shows its user-scaled unit.</summary>
    public class EngineeringUnitStatus
    {
        public bool Enabled { get; set; }
    }

    public interface IPressureLinearisationDevice
    {
        Pressure140LinearisationConfigParameter.LinearisationCoefficients LinearisationCoefficients { get; }
    }

    /// <summary>The polynomial a pressure logger applies to linearise its sensor.</summary>
    public class Pressure140LinearisationConfigParameter
    {
        public sealed class LinearisationCoefficients : ReadOnlyCollection<double>
        {
            public LinearisationCoefficients(IList<double> coefficients)
                : base(coefficients)
            {
            }
        }
    }
}
