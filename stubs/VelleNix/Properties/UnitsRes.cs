// Stand-in for the device library: the unit texts it provides.
namespace VelleNix.Properties
{
    public static class UnitsRes
    {
        public static string RelativeHumidityDesc
        {
            get { return "Relative Humidity"; }
        }
    }
}
