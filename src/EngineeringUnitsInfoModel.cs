using System.Collections.Generic;
using LORRIRIA.Wizards;

/// <summary>
/// Wizard information model holding the engineering units being configured.
/// </summary>
internal sealed class EngineeringUnitsInfoModel : WizardInfoModel
{
  /// <summary>
  /// Null until SetEngineeringUnits is called. The list is stored and returned by reference, so
  /// callers share it.
  /// </summary>
  private List<EngineeringUnitModel> _engineeringUnits;

  internal List<EngineeringUnitModel> GetEngineeringUnits()
  {
    return _engineeringUnits;
  }

  internal void SetEngineeringUnits(List<EngineeringUnitModel> engineeringUnits)
  {
    _engineeringUnits = engineeringUnits;
  }
}
