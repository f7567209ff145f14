#region

using System;
using System.Runtime.Serialization;
using VelleNix;
using LORRIRIA.PrivateLabel;
using DeviceModel = VelleNix.Device.DeviceModel;

#endregion

namespace LORRIRIA.Workflows.WorkFlowTargets
{
  /// <summary>
  ///   Workflow target that checks that the device exactly matches a given device.
  /// </summary>
  [Serializable]
  public partial class DeviceAndSerialWorkFlowTarget : WorkFlowTarget, IEquatable<DeviceAndSerialWorkFlowTarget>
  {
    /// <summary>
    ///   The serial property string.
    /// </summary>
    private const String SerialPropertyString = "Serial";

    /// <summary>
    ///   The model property string.
    /// </summary>
    private const String ModelPropertyString = "Model";

    /// <summary>
    ///   The _id.
    /// </summary>
    private String _id;
    /// <summary>
    ///   The _device name.
    /// </summary>
    private String _deviceName;
    /// <summary>
    ///   The _ model.
    /// </summary>
    private DeviceModel _Model;
    /// <summary>
    ///   The _ serial.
    /// </summary>
    private String _Serial;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceAndSerialWorkFlowTarget"/> class.
    /// </summary>
    /// <param name="device">The device.</param>
    public DeviceAndSerialWorkFlowTarget(Device device)
      : this(device.ModelInformation.Model, device.SerialNumber)
    {
      // The chained constructor sets model and serial first, so device must not be null. The ID is
      // used only by Name and ShortName. It is not serialized, compared, or passed on by Clone.
      _id = device.ID;
    }

    public DeviceAndSerialWorkFlowTarget(DeviceModel model, String serial)
    {
      Model = model;
      Serial = serial;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceAndSerialWorkFlowTarget"/> class.
    /// </summary>
    /// <param name="info">The info.</param>
    /// <param name="context">The context.</param>
    protected DeviceAndSerialWorkFlowTarget(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Entries are matched by name. A missing entry leaves Serial or Model unset.
      SerializationInfoEnumerator enumer = info.GetEnumerator();
      while (enumer.MoveNext())
      {
        SerializationEntry entry = enumer.Current;
        switch (entry.Name)
        {
          case SerialPropertyString:
            Serial = info.GetString(entry.Name);
            break;
          case ModelPropertyString:
            // Assigning through the Model setter rebuilds _deviceName from the labeling
            // information, because the display name itself is not stored.
            Model = (DeviceModel) info.GetValue(entry.Name, typeof (DeviceModel));
            break;
        }
      }
    }

    /// <summary>
    ///   Gets a description of what this target object stands for.
    /// </summary>
    public override String Name
    {
      get
      {
        // A blank or whitespace-only ID counts as none. Example: serial "A100", device name "X"
        // and ID "42" give "A100 X (42)". With no ID they give "A100 X".
        if (!String.IsNullOrWhiteSpace(_id))
        {
          return String.Format("{0} {1} ({2})", Serial, _deviceName, _id);
        }

        return String.Format("{0} {1}", Serial, _deviceName);
      }
    }

    public override String ShortName
    {
      get
      {
        // With an ID, the device name is dropped: "A100 (42)". Without one, this falls back to the
        // full Name.
        if (!String.IsNullOrWhiteSpace(_id))
        {
          return String.Format("{0} ({1})", Serial, _id);
        }

        return Name;
      }
    }

    /// <summary>
    /// Gets or sets the model.
    /// </summary>
    /// <value>
    /// The model.
    /// </value>
    public DeviceModel Model
    {
      get { return _Model; }
      set
      {
        // An unchanged value returns early, so no notifications fire and no name lookup runs.
        if (value == _Model)
        {
          return;
        }
        _Model = value;
        _deviceName = PrivateLabel.PrivateLabel.LabelingInformation.GetDefaultDeviceName(value);
        OnPropertyChanged(ModelPropertyString);
        // Name is built from _deviceName, so bindings on Name are told to refresh as well.
        OnPropertyChanged("Name");
      }
    }

    /// <summary>
    ///   Gets or sets the serial.
    /// </summary>
    /// <value> The serial. </value>
    public String Serial
    {
      get { return _Serial; }
      set
      {
        if (value == _Serial)
        {
          return;
        }
        _Serial = value;
        OnPropertyChanged(SerialPropertyString);
      }
    }

    /// <summary>
    ///   Gets a description of why/where belongs.
    /// </summary>
    public override String GetDescription()
    {
      return String.Format("{0} ({1})", Serial, _deviceName);
    }

    /// <summary>
    /// Determines whether this instance is valid.
    /// </summary>
    /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
    public override bool IsValid()
    {
      // A valid target needs a non-blank serial and a device name that the labeling information
      // resolved from the model.
      if (String.IsNullOrWhiteSpace(Serial))
      {
        return false;
      }

      return !String.IsNullOrWhiteSpace(_deviceName);
    }

    /// <summary>
    ///   Makes a copy of this object.
    /// </summary>
    /// <returns></returns>
    public override WorkFlowTarget Clone()
    {
      return new DeviceAndSerialWorkFlowTarget(Model, Serial);
    }

    /// <summary>
    /// Determines whether the rule includes device.
    /// </summary>
    /// <param name="d">The device.</param>
    /// <returns><c>true</c> if the device has this target's serial number; otherwise <c>false</c></returns>
    public override bool IncludeInRule(Device d)
    {
      // Only the serial decides inclusion; the model is not checked. String.Equals(object) is
      // ordinal and case-sensitive, and a null SerialNumber on the device throws.
      return d.SerialNumber.Equals(Serial);
    }

    /// <summary>
    /// Determines whether the specified target is similar.
    /// </summary>
    /// <param name="target">The target.</param>
    /// <returns>
    ///   <c>true</c> if the specified target is similar; otherwise, <c>false</c>.
    /// </returns>
    public override bool IsSimilar(WorkFlowTarget target)
    {
      // Similar targets can select the same device. That holds for an all-devices target, the same
      // model and serial, a type target of the same model, or a serial target with the same
      // serial. Serials are compared ignoring case.
      if (target is AllDevicesWorkFlowTarget)
      {
        return true;
      }

      if (target is DeviceAndSerialWorkFlowTarget)
      {
        DeviceAndSerialWorkFlowTarget wt = target as DeviceAndSerialWorkFlowTarget;

        if (String.Equals(wt.Serial, Serial, StringComparison.OrdinalIgnoreCase))
        {
          if (wt.Model == Model)
          {
            return true;
          }
        }
      }
      else if (target is DeviceTypeWorkFlowTarget)
      {
        if ((target as DeviceTypeWorkFlowTarget).DeviceModel == Model)
        {
          return true;
        }
      }
      else if (target is SerialWorkFlowTarget)
      {
        if (String.Equals((target as SerialWorkFlowTarget).Serial, Serial, StringComparison.OrdinalIgnoreCase))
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
      // Only the serial and the model are stored. On load the device name is rebuilt from the
      // model, and the ID is not restored.
      info.AddValue(SerialPropertyString, Serial);
      info.AddValue(ModelPropertyString, Model);
    }

    #region Similarity Methods

    /// <summary>
    /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      return Equals(obj as DeviceAndSerialWorkFlowTarget);
    }

    /// <summary>
    /// Determines whether the specified <see cref="DeviceAndSerialWorkFlowTarget"/> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="DeviceAndSerialWorkFlowTarget"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="DeviceAndSerialWorkFlowTarget"/> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(DeviceAndSerialWorkFlowTarget other)
    {
      if (other == null)
      {
        return false;
      }

      // Equality needs the same model and the same serial ignoring case. So "ab1" and "AB1" of one
      // model are equal, and two null serials are equal too.
      if (Model == other.Model)
      {
        return String.Equals(Serial, other.Serial, StringComparison.OrdinalIgnoreCase);
      }

      return false;
    }

    #endregion
  }
}
