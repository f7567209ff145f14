// The entry generators of AppMain.cs, kept apart until the rest of that file builds.
using System;
using LORRIRIA;

internal sealed class DelayEntryGenerator: EntryGeneratorBase<System.TimeSpan>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(TimeSpan delay)
  {
    return new LORRIRIA.Printing.GridListEntry() { Name = LORRIRIA.Properties.Resources.DelayColon, Value = delay.ToString() };
  }
}
internal sealed class NextCalDueEntryGenerator: EntryGeneratorBase< VelleNix.Device>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(VelleNix.Device device)
  {
    LORRIRIA.Printing.GridListEntry entry = new LORRIRIA.Printing.GridListEntry() { Name = LORRIRIA.Properties.Resources.NextCalibrationDueColon };
    // The converter returns an object, so the result is cast to string; the text shown depends on
    // the current culture.
    entry.Value = (string)LORRIRIA.DeviceToNextCalDueDateStringConverter.Instance.Convert(device, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
    return entry;
  }
}
internal sealed class PasswordEntryGenerator: EntryGeneratorBase< VelleNix.Device>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(VelleNix.Device device)
  {
    LORRIRIA.Printing.GridListEntry entry = new LORRIRIA.Printing.GridListEntry() { Name = LORRIRIA.Properties.Resources.PasswordColon };
    // Only whether a password is set is printed, never the password itself.
    entry.Value = device.IsPasswordSet ? LORRIRIA.Properties.Resources.Set : LORRIRIA.Properties.Resources.Notset;
    return entry;
  }
}
internal sealed class TriggerEntryGenerator: EntryGeneratorBase< VelleNix.Device>
{
  public LORRIRIA.Printing.GridListEntry GenerateEntry(VelleNix.Device device)
  {
    // Trigger-capable devices whose trigger type displays a count report triggers; all others fall
    // back to the reading count.
    VelleNix.Device.TriggerFeatures triggerFeatures = device.Features.TriggerFeatures;
    if (triggerFeatures.HasTrigger && VelleNix.Extensions.DisplaysTriggerCount(triggerFeatures.TriggerType))
      return new LORRIRIA.Printing.GridListEntry(LORRIRIA.Properties.Resources.TriggersColon, device.TriggerCount.ToString());
    return new LORRIRIA.Printing.GridListEntry(LORRIRIA.Properties.Resources.ReadingsColon, device.Readings.ToString());
  }
}
internal sealed class EnabledEntryGenerator: ParameterizedEntryGenerator< double, string, bool>
{
  /// <summary>
  /// Source becomes the row name and the value, units and enabled state are combined into one value
  /// text.
  /// </summary>
  public LORRIRIA.Printing.GridListEntry GenerateEntry(string source, double value, string units, bool enabled)
  {
    LORRIRIA.Printing.GridListEntry entry = new LORRIRIA.Printing.GridListEntry();
    entry.Name = source;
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
    // The wrap count is shown only while wraparound is on; otherwise the row just reads off.
    if (device.IsWrapEnabled)
      entry.Value = string.Format(StringResolver.A(-1284926143), LORRIRIA.Properties.Resources.On, (string)LORRIRIA.WrapCountToStringConverter.Instance.Convert(device.Wraps, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture));
    else
      entry.Value = LORRIRIA.Properties.Resources.Off;
    return entry;
  }
}
