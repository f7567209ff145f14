using System.Windows;
using LORRIRIA;

/// <summary>
/// Container adorner associated with a key value.
/// </summary>
internal sealed class KeyAdorner : ContainerAdorner
{
  /// <summary>
  /// Holds only the associated value. The adorner's layout and behaviour come from
  /// ContainerAdorner.
  /// </summary>
  private DBox _key;

  public KeyAdorner(UIElement adornedElement)
    : base(adornedElement)
  {
  }

  public DBox Key
  {
    get { return _key; }
    set { _key = value; }
  }
}
