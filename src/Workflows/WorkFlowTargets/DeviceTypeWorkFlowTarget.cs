using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VelleNix;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;
using DeviceModel = VelleNix.Device.DeviceModel;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
  /// <summary>
  ///   The device type work flow target.
  /// </summary>
  [Serializable]
  public partial class DeviceTypeWorkFlowTarget : WorkFlowTarget, IEquatable<DeviceTypeWorkFlowTarget>
  {
    #region Constants and Fields

    /// <summary>
    ///   The device model property string.
    /// </summary>
    private const String DeviceModelPropertyString = "DeviceModel";

    /// <summary>
    ///   The _model name.
    /// </summary>
    private String _modelName;

    /// <summary>
    ///   The _device model.
    /// </summary>
    private DeviceModel _DeviceModel;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    ///   Initializes static members of the <see cref="DeviceTypeWorkFlowTarget" /> class. Initializes the <see cref="DeviceTypeWorkFlowTarget" /> class.
    /// </summary>
    static DeviceTypeWorkFlowTarget()
    {
      // The list is filled once, when the type is first used. An exception thrown here makes every
      // later use of the type fail with TypeInitializationException.
      Devices = PrivateLabel.PrivateLabel.LabelingInformation.GetSupportedDevicesList();
    }

    public DeviceTypeWorkFlowTarget(DeviceModel model)
    {
      DeviceModel = model;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceTypeWorkFlowTarget"/> class.
    /// </summary>
    /// <param name="info">The info.</param>
    /// <param name="context">The context.</param>
    protected DeviceTypeWorkFlowTarget(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      SerializationInfoEnumerator enumer = info.GetEnumerator();
      while (enumer.MoveNext())
      {
        SerializationEntry entry = enumer.Current;
        if (entry.Name == DeviceModelPropertyString)
        {
          // Assigning through the setter rebuilds _modelName from the labeling information,
          // because only the model is stored.
          DeviceModel = (DeviceModel) info.GetValue(entry.Name, typeof (DeviceModel));
        }
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///   Gets Devices.
    /// </summary>
    public static Dictionary<DeviceModel, string> Devices
    {
      get;
      private set;
    }

    /// <summary>
    ///   Gets a description of what this target object stands for.
    /// </summary>
    public override String Name
    {
      // A null _modelName is formatted as an empty string.
      get { return String.Format(WorkflowsRes.TypeTargetNameFormat, _modelName); }
    }

    /// <summary>
    ///   Gets ModelString.
    /// </summary>
    public String ModelString
    {
      get { return _modelName; }
    }

    /// <summary>
    ///   Gets or sets the device model.
    /// </summary>
    /// <value> The device model. </value>
    public DeviceModel DeviceModel
    {
      get { return _DeviceModel; }
      set
      {
        // An unchanged value returns early, so no name lookup runs and no notifications fire.
        if (value == _DeviceModel)
        {
          return;
        }
        _DeviceModel = value;
        _modelName = PrivateLabel.PrivateLabel.LabelingInformation.GetDefaultDeviceName(value);
        OnPropertyChanged(DeviceModelPropertyString);
        // Name is built from _modelName, so bindings on Name are told to refresh as well.
        OnPropertyChanged("Name");
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Determines whether the rule includes device.
    /// </summary>
    /// <param name="d">The device.</param>
    /// <returns><c>true</c> if the rule with this target should check the validity of the device; otherwise <c>false</c></returns>
    public override bool IncludeInRule(Device d)
    {
      // Every device of this model matches, whatever its serial or ID. d and its ModelInformation
      // must not be null.
      return d.ModelInformation.Model == DeviceModel;
    }

    /// <summary>
    ///   Gets a description of why/where belongs.
    /// </summary>
    public override String GetDescription()
    {
      return Name;
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns></returns>
    public override WorkFlowTarget Clone()
    {
      return new DeviceTypeWorkFlowTarget(DeviceModel);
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
      // This target overlaps an all-devices target, a type target of the same model, or a
      // model-and-serial target of the same model. Serial-only and ID targets are never similar
      // here.
      if (target is AllDevicesWorkFlowTarget)
      {
        return true;
      }

      if (target is DeviceTypeWorkFlowTarget && (target as DeviceTypeWorkFlowTarget).DeviceModel == DeviceModel)
      {
        return true;
      }

      if (target is DeviceAndSerialWorkFlowTarget && ((target as DeviceAndSerialWorkFlowTarget).Model == DeviceModel))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Gets the object data.
    /// </summary>
    /// <param name="info">The info.</param>
    /// <param name="context">The context.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Base data first, as the constructor passes info to the base. Only the model is stored
      // here; the display name is rebuilt by the setter on load.
      base.GetObjectData(info, context);
      info.AddValue(DeviceModelPropertyString, DeviceModel);
    }

    /// <summary>
    /// Equalses the specified obj.
    /// </summary>
    /// <param name="obj">The obj.</param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
      return Equals(obj as DeviceTypeWorkFlowTarget);
    }

    /// <summary>
    /// Equalses the specified other.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns></returns>
    public bool Equals(DeviceTypeWorkFlowTarget other)
    {
      if (other == null)
      {
        return false;
      }

      // Equality is decided by the model alone.
      return DeviceModel == other.DeviceModel;
    }

    #endregion
  }
}
