// Stand-in for the device library: the communication providers. No port is searched and no
// driver is present, so providers report no devices and the drivers report no version.
using System;

namespace VelleNix.Communications
{
    [Flags]
    public enum SearchInterfaces
    {
        None = 0,
        Serial = 1,
        USB = 2
    }

    public interface ICOMStreamProvider
    {
    }

    public abstract class DeviceProviderBase : ICOMStreamProvider
    {
        public abstract string HardwareName { get; }

        public abstract string Name { get; }

        public int AttachedDevices { get; protected set; }

        public bool Enabled { get; set; }
    }

    /// <summary>The wireless network provider.</summary>
    public class MiWiManager : DeviceProviderBase
    {
        public override string HardwareName
        {
            get { return "Wireless"; }
        }

        public override string Name
        {
            get { return "Wireless devices"; }
        }
    }

    public static class CommManager
    {
        /// <summary>The interfaces searched for devices.</summary>
        public static SearchInterfaces EnabledInterfaces { get; set; }
    }

    public static class CP2102_USB
    {
        public static string DriverVersionString
        {
            get { return string.Empty; }
        }

        public static string DLLVersionString
        {
            get { return string.Empty; }
        }
    }

    public static class CP2110
    {
        public static string DriverVersionString
        {
            get { return string.Empty; }
        }

        public static string DLLVersionString
        {
            get { return string.Empty; }
        }
    }
}
