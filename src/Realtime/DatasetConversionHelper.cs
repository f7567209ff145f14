using System;
using VelleNix;
using VelleNix.Units;

namespace LORRIRIA
{
    public static class DatasetConversionHelper
    {
        /// <summary>
        /// One reading of a channel converted from the channel's sensor unit into the given unit,
        /// rounded to the resolution when one is given.
        /// </summary>
        public static double ConvertSingleReading(int reading, Dataset dataset, int channel, Unit unit, double resolution)
        {
            double value = dataset.Device.Channels[channel].SensorUnit.Convert(dataset.Readings[reading].ChannelValues[channel].Value, unit);
            return resolution > 0 ? Math.Round(value / resolution) * resolution : value;
        }
    }
}
