// The device registry of AppMain.cs, kept apart until the rest of that file builds.
internal static class DeviceRegistry
{
  internal static System.Collections.ObjectModel.ObservableCollection<VelleNix.Device> Devices;
  internal static System.Collections.ObjectModel.ObservableCollection<VelleNix.Communications.ICOMStreamProvider> CommProviders;
  static DeviceRegistry()
  {
    DeviceRegistry.Devices = new System.Collections.ObjectModel.ObservableCollection<VelleNix.Device>();
    DeviceRegistry.CommProviders = new System.Collections.ObjectModel.ObservableCollection<VelleNix.Communications.ICOMStreamProvider>();
  }
  /// <summary>
  /// Devices that are not MiWi devices always count as owned by this application; only MiWi devices
  /// report ownership themselves.
  /// </summary>
  public static bool IsMine(this VelleNix.Device device)
  {
    VelleNix.MiWiDevice miWiDevice = device as VelleNix.MiWiDevice;
    if (miWiDevice == null)
      return true;
    return miWiDevice.IsMine;
  }
}
