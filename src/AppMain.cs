/*
 * Holds assorted application helpers: a shared device registry, a serialization binder, two
 * database-backed stores, generators that build name/value GridListEntry rows from device
 * settings, and a channel heading formatter. The binder rewrites the assembly and type names
 * recorded in serialized data so they resolve against the assemblies loaded now. The stores map
 * DataFetcherStore's get and put operations onto MTDB lookup and import calls keyed by a long.
 * Each entry generator turns one value or device into a single localized row; none of them keeps
 * state between calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Media.Animation;
using ActiproSoftware.Windows.Controls.Ribbon.Primitives;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Docking;
using SharedCode;
using System.Linq.Expressions;
using VelleNix;
using VelleNix.Utility;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using System.Diagnostics;
using System.Resources;
using System.Reflection;
using System.ServiceModel;
using LORRIRIA;
using VelleNix.Aui;

/// <summary>
/// Both collections are created in the static constructor, so they exist before any member is first
/// used and are shared by the whole process.
/// </summary>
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
  /// A device that is not a MiWiDevice, including a null reference, counts as owned and returns
  /// true. Only a MiWiDevice defers to its own IsMine flag.
  /// </summary>
  public static bool IsMine(this VelleNix.Device device)
  {
    VelleNix.MiWiDevice miWiDevice = device as VelleNix.MiWiDevice;
    if (miWiDevice == null)
      return true;
    return miWiDevice.IsMine;
  }
}
/// <summary>
/// Lets data serialized against other assembly versions load by mapping recorded names onto the
/// assemblies loaded in this process.
/// </summary>
internal sealed class VersionTolerantSerializationBinder: System.Runtime.Serialization.SerializationBinder
{
  public override System.Type BindToType(string assemblyName, string typeName)
  {
    // The full names and versions of three loaded assemblies are captured once per call and used
    // as replacement targets below.
    AssemblyName commonAssembly = typeof(VelleNix.AssemblyReferenceDummy).Assembly.GetName();
    AssemblyName executingAssembly = Assembly.GetExecutingAssembly().GetName();
    AssemblyName displayAssembly = typeof(Microsoft.Research.DynamicDataDisplay.RenderTo).Assembly.GetName();
    string commonAssemblyName = commonAssembly.ToString();
    string executingAssemblyName = executingAssembly.ToString();

    System.Text.RegularExpressions.Regex commonPattern = new System.Text.RegularExpressions.Regex(StringResolver.A(-1284901631));
    // Matches inside the type name, such as generic arguments, are rewritten with text ending in
    // the loaded common assembly version. The assembly name is replaced whole.
    if (commonPattern.IsMatch(typeName))
      typeName = commonPattern.Replace(typeName, StringResolver.A(-1284901429) + commonAssembly.Version.ToString());
    if (commonPattern.IsMatch(assemblyName))
      assemblyName = commonAssemblyName;

    // Two different substrings map to the same replacement in both names. This runs before the
    // executing-assembly check, so that check sees the rewritten names.
    typeName = typeName.Replace(StringResolver.A(-1284901424), StringResolver.A(-1284901403));
    assemblyName = assemblyName.Replace(StringResolver.A(-1284901424), StringResolver.A(-1284901403));
    typeName = typeName.Replace(StringResolver.A(-1284901493), StringResolver.A(-1284901403));
    assemblyName = assemblyName.Replace(StringResolver.A(-1284901493), StringResolver.A(-1284901403));

    // The pattern begins with the executing assembly's simple name, so it follows whatever name
    // this program is built under.
    System.Text.RegularExpressions.Regex executingPattern = new System.Text.RegularExpressions.Regex(executingAssembly.Name + StringResolver.A(-1284901480));
    if (executingPattern.IsMatch(assemblyName))
      assemblyName = executingAssemblyName;
    // Replace is applied unconditionally. It leaves the type name unchanged when nothing matches.
    typeName = executingPattern.Replace(typeName, executingAssembly.Name + StringResolver.A(-1284901452) + executingAssembly.Version.ToString());

    System.Text.RegularExpressions.Regex displayPattern = new System.Text.RegularExpressions.Regex(StringResolver.A(-1284901285));
    if (displayPattern.IsMatch(assemblyName))
      assemblyName = displayAssembly.ToString();
    typeName = displayPattern.Replace(typeName, StringResolver.A(-1284901371) + displayAssembly.Version.ToString());

    // Type.GetType returns null when the combined name cannot be resolved. Under a debugger
    // execution pauses first, but null is still returned to the formatter.
    System.Type result = System.Type.GetType(string.Format(StringResolver.A(-1284901318), typeName, assemblyName));
    if (result == null && Debugger.IsAttached)
      Debugger.Break();
    return result;
  }
  /// <summary>
  /// Writing keeps the default names. Only reading goes through the rewriting above.
  /// </summary>
  public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
  {
    base.BindToName(serializedType, out assemblyName, out typeName);
  }
}
/// <summary>
/// Loads a children collection by key through MTDB and imports one back, returning the key produced
/// by the import.
/// </summary>
internal sealed class DataViewChildrenStore: LORRIRIA.Helper_Classes.DataFetcherStore< LORRIRIA.Reports.DataViewChildrenCollection>
{
  protected override LORRIRIA.Reports.DataViewChildrenCollection GetItemFromDatabase(long key)
  {
    return LORRIRIA.MTDB.GetDataViewChildrenCollection(key);
  }
  protected override long PutItemToDatabase(LORRIRIA.Reports.DataViewChildrenCollection item)
  {
    return LORRIRIA.MTDB.ImportDataViewChildrenCollection(item);
  }
}
/// <summary>
/// Same pattern as the children store, for view state objects.
/// </summary>
internal sealed class ViewStateStore: LORRIRIA.Helper_Classes.DataFetcherStore< LORRIRIA.Reports.DSViewStates.ViewStateBase>
{
  protected override LORRIRIA.Reports.DSViewStates.ViewStateBase GetItemFromDatabase(long key)
  {
    return LORRIRIA.MTDB.GetDatasetViewState(key);
  }
  protected override long PutItemToDatabase(LORRIRIA.Reports.DSViewStates.ViewStateBase item)
  {
    return LORRIRIA.MTDB.ImportViewState(item);
  }
}
internal sealed class DelayEntryGenerator: EntryGeneratorBase<System.TimeSpan>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(TimeSpan delay)
  {
    // TimeSpan.ToString uses its invariant form, so a five-minute delay prints as 00:05:00
    // regardless of culture.
    return new LORRIRIA.Printing.GridListEntry() { Name = LORRIRIA.Properties.Resources.DelayColon, Value = delay.ToString() };
  }
}
internal sealed class NextCalDueEntryGenerator: EntryGeneratorBase< VelleNix.Device>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(VelleNix.Device device)
  {
    LORRIRIA.Printing.GridListEntry entry = new LORRIRIA.Printing.GridListEntry() { Name = LORRIRIA.Properties.Resources.NextCalibrationDueColon };
    // The converter is called directly with the current culture, so the date text matches what a
    // binding through the same converter would show.
    entry.Value = (string)LORRIRIA.DeviceToNextCalDueDateStringConverter.Instance.Convert(device, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
    return entry;
  }
}
internal sealed class PasswordEntryGenerator: EntryGeneratorBase< VelleNix.Device>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(VelleNix.Device device)
  {
    LORRIRIA.Printing.GridListEntry entry = new LORRIRIA.Printing.GridListEntry() { Name = LORRIRIA.Properties.Resources.PasswordColon };
    // Only whether a password exists is printed, never the password itself.
    entry.Value = device.IsPasswordSet ? LORRIRIA.Properties.Resources.Set : LORRIRIA.Properties.Resources.Notset;
    return entry;
  }
}
internal sealed class TriggerEntryGenerator: EntryGeneratorBase< VelleNix.Device>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(VelleNix.Device device)
  {
    VelleNix.Device.TriggerFeatures triggerFeatures = device.Features.TriggerFeatures;
    // The trigger count is shown only when the device has a trigger and its trigger type displays
    // counts. Every other device gets a readings row instead.
    if (triggerFeatures.HasTrigger && VelleNix.Extensions.DisplaysTriggerCount(triggerFeatures.TriggerType))
      return new LORRIRIA.Printing.GridListEntry(LORRIRIA.Properties.Resources.TriggersColon, device.TriggerCount.ToString());
    return new LORRIRIA.Printing.GridListEntry(LORRIRIA.Properties.Resources.ReadingsColon, device.Readings.ToString());
  }
}
internal sealed class EnabledEntryGenerator: ParameterizedEntryGenerator< double, string, bool>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(string source, double value, string units, bool enabled)
  {
    LORRIRIA.Printing.GridListEntry entry = new LORRIRIA.Printing.GridListEntry();
    entry.Name = source;
    // The row name is the caller-supplied source. The value combines the number, its units and a
    // localized enabled or disabled word.
    entry.Value = string.Format(StringResolver.A(-1284926275), value, units, enabled ? LORRIRIA.Properties.Resources.Enabled : LORRIRIA.Properties.WorkflowsRes.Disabled);
    return entry;
  }
}
internal sealed class WraparoundEntryGenerator: EntryGeneratorBase< VelleNix.Device>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(VelleNix.Device device)
  {
    LORRIRIA.Printing.GridListEntry entry = new LORRIRIA.Printing.GridListEntry();
    entry.Name = LORRIRIA.Properties.Resources.WraparoundColon;
    // With wrap on, the value joins the On text with the converted wrap count. With wrap off, only
    // Off is shown and the count is ignored.
    if (device.IsWrapEnabled)
      entry.Value = string.Format(StringResolver.A(-1284926143), LORRIRIA.Properties.Resources.On, (string)LORRIRIA.WrapCountToStringConverter.Instance.Convert(device.Wraps, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture));
    else
      entry.Value = LORRIRIA.Properties.Resources.Off;
    return entry;
  }
}
internal static class ChannelHeadingFormatter
{
  internal static string ToHeadingFormat(this VelleNix.Channels.Channel channel, int number)
  {
    // A null, empty or whitespace channel name adds no suffix, so the heading carries only the
    // number and the description.
    string nameSuffix = string.IsNullOrWhiteSpace(channel.Name) ? string.Empty : string.Format(StringResolver.A(-1284928647), channel.Name);
    return string.Format(LORRIRIA.Properties.Resources.ChannelTitleFormat, number, channel.Description + nameSuffix);
  }
}
