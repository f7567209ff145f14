#region

using System;
using System.Runtime.Serialization;
using VelleNix;
using LORRIRIA.Properties;

#endregion

namespace LORRIRIA.Workflows.WorkFlowTargets
{
  /// <summary>
  ///   Checker that always returns true if IncludeInRule is called.
  /// </summary>
  [Serializable]
  public class AllDevicesWorkFlowTarget : WorkFlowTarget, IEquatable<AllDevicesWorkFlowTarget>
  {
    public AllDevicesWorkFlowTarget()
    {
    }

    protected AllDevicesWorkFlowTarget(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #region overrides

    /// <summary>
    ///   Gets a description of what this target object stands for.
    /// </summary>
    public override string Name
    {
      get { return WorkflowsRes.AllTargetName; }
    }

    /// <summary>
    /// Determines whether [include in rule] [the specified d].
    /// </summary>
    /// <param name="d">The d.</param>
    /// <returns><c>true</c> if [include in rule] [the specified d]; otherwise, <c>false</c>.</returns>
    public override bool IncludeInRule(Device d)
    {
      // Every device matches, whatever its model, serial or ID. The device is never read, so even
      // null gives true.
      return true;
    }

    /// <summary>
    ///   Gets a description of why/where belongs.
    /// </summary>
    public override string GetDescription()
    {
      return Name;
    }

    /// <summary>
    ///   Makes a copy of this object.
    /// </summary>
    /// <returns></returns>
    public override WorkFlowTarget Clone()
    {
      // Returns this same instance, not a copy. No member shown here reads per-instance state.
      return this;
    }

    #endregion

    #region Comparison methods

    /// <summary>
    /// Determines whether the specified target is similar.
    /// </summary>
    /// <param name="target">The target.</param>
    /// <returns>
    ///   <c>true</c> if the specified target is similar; otherwise, <c>false</c>.
    /// </returns>
    public override bool IsSimilar(WorkFlowTarget target)
    {
      // An all-devices target overlaps every target. The other target types also return true when
      // given an all-devices target, so the relation holds in both directions.
      return true;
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
      // Null and targets of other types give false.
      return Equals(obj as AllDevicesWorkFlowTarget);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Determines whether the specified <see cref="AllDevicesWorkFlowTarget" /> is equal to this instance.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="AllDevicesWorkFlowTarget" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(AllDevicesWorkFlowTarget other)
    {
      // Every non-null instance equals every other, since this target holds no data to compare.
      return other != null;
    }

    #endregion
  }
}
