using System;
using System.Runtime.Serialization;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
  /// <summary>
  ///   Workflow target that checks that the device exactly matches a given device id.
  /// </summary>
  [Serializable]
  public partial class DeviceIDWorkFlowTarget : WorkFlowTarget, IEquatable<DeviceIDWorkFlowTarget>
  {
    /// <summary>
    ///   The device id property string.
    /// </summary>
    public const String DeviceIDPropertyString = "DeviceID";

    private String _DeviceID;

    public DeviceIDWorkFlowTarget()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceIDWorkFlowTarget"/> class.
    /// </summary>
    /// <param name="info">The info.</param>
    /// <param name="context">The context.</param>
    public DeviceIDWorkFlowTarget(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Only the DeviceID entry is read here; the base constructor receives the same info. A
      // missing entry leaves DeviceID null.
      SerializationInfoEnumerator enumer = info.GetEnumerator();
      while (enumer.MoveNext())
      {
        SerializationEntry entry = enumer.Current;
        if (entry.Name == DeviceIDPropertyString)
        {
          DeviceID = info.GetString(entry.Name);
        }
      }
    }

    /// <summary>
    ///   Gets or sets the device id.
    /// </summary>
    /// <value> The device id. </value>
    public String DeviceID
    {
      get { return _DeviceID; }
      set
      {
        // An unchanged value returns early, so no change notification fires.
        if (value == _DeviceID)
        {
          return;
        }
        _DeviceID = value;
        OnPropertyChanged(DeviceIDPropertyString);
      }
    }

    /// <summary>
    ///   Gets a description of what this target object stands for.
    /// </summary>
    public override String Name
    {
      // The same resource string is used for every ID. GetDescription returns the ID itself.
      get { return WorkflowsRes.IDTargetName; }
    }

    /// <summary>
    ///   Gets a description of why/where belongs.
    /// </summary>
    public override String GetDescription()
    {
      return DeviceID;
    }

    /// <summary>
    /// Determines whether this instance is valid.
    /// </summary>
    /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
    public override bool IsValid()
    {
      // A valid target needs a non-blank ID. IncludeInRule and IsSimilar call methods on DeviceID,
      // so a null ID throws there.
      return !String.IsNullOrWhiteSpace(DeviceID);
    }

    /// <summary>
    /// Determines whether the rule includes device.
    /// </summary>
    /// <param name="d">The device.</param>
    /// <returns><c>true</c> if the rule with this target should check the validity of the device; otherwise <c>false</c></returns>
    public override bool IncludeInRule(Device d)
    {
      // Matching is ordinal and case-sensitive. A target "ab" therefore does not include a device
      // whose ID is "AB", even though Equals and IsSimilar ignore case.
      return DeviceID.Equals(d.ID);
    }

    /// <summary>
    ///   Makes a copy of this object.
    /// </summary>
    /// <returns></returns>
    public override WorkFlowTarget Clone()
    {
      // Only the ID is copied onto the new instance; nothing else is set here.
      DeviceIDWorkFlowTarget copy = new DeviceIDWorkFlowTarget();
      copy.DeviceID = DeviceID;
      return copy;
    }

    #region Similarity Methods

    /// <summary>
    /// Determines whether the specified target is similar.
    /// </summary>
    /// <param name="target">The target.</param>
    /// <returns>
    ///   <c>true</c> if the specified target is similar; otherwise, <c>false</c>.
    /// </returns>
    public override bool IsSimilar(WorkFlowTarget target)
    {
      // Only all-devices targets and targets with the same ID (case ignored) count as similar.
      // Model and serial targets never do.
      if (target is AllDevicesWorkFlowTarget)
      {
        return true;
      }

      DeviceIDWorkFlowTarget wt = target as DeviceIDWorkFlowTarget;

      if (wt != null)
      {
        if (String.Equals(wt.DeviceID, DeviceID, StringComparison.OrdinalIgnoreCase)) //We're done. This is the same device.
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>Sets the <see cref="System.Runtime.Serialization.SerializationInfo"/> with the data of this target.</summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    /// <exception cref="System.Security.SecurityException">
    ///   The caller does not have the required permission.
    /// </exception>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Base data is written first, then the ID. The constructor mirrors this: it passes info to
      // the base, then looks for the ID entry.
      base.GetObjectData(info, context);
      info.AddValue(DeviceIDPropertyString, DeviceID);
    }

    /// <summary>
    /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      return Equals(obj as DeviceIDWorkFlowTarget);
    }

    /// <summary>
    /// Determines whether the specified <see cref="DeviceIDWorkFlowTarget"/> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="DeviceIDWorkFlowTarget"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="DeviceIDWorkFlowTarget"/> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(DeviceIDWorkFlowTarget other)
    {
      if (other == null)
      {
        return false;
      }

      // Case is ignored, and two null IDs are equal.
      return String.Equals(DeviceID, other.DeviceID, StringComparison.OrdinalIgnoreCase);
    }

    #endregion
  }
}
