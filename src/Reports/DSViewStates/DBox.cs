using System;

namespace LORRIRIA
{
    /// <summary>
    /// A value of a series held by reference, so that one point can be told from another with the
    /// same value.
    /// </summary>
    [Serializable]
    public class DBox
    {
        public DBox(double value)
        {
            Value = value;
        }

        public double Value { get; set; }
    }
}
