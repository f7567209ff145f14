/*
 * Hosts one control as this adorner's only visual child, measuring it with the available space and
 * arranging it 20 units below the adorned element's top-left corner. Child must be set before
 * layout runs, because measuring and arranging use it directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

/// <summary>
/// Adorner that hosts a single control, arranged slightly below the adorned element's origin.
/// </summary>
internal class ContainerAdorner : Adorner
{
  private Control _child;

  public ContainerAdorner(UIElement adornedElement)
    : base(adornedElement)
  {
  }

  protected override int VisualChildrenCount
  {
    get { return 1; }
  }

  protected override Visual GetVisualChild(int index)
  {
    if (index != 0)
      throw new ArgumentOutOfRangeException();
    return _child;
  }

  public Control Child
  {
    get { return _child; }
    set
    {
      // The previous child is detached before the new one is attached. Assigning null only removes
      // the old child.
      if (_child != null)
        RemoveVisualChild(_child);
      _child = value;
      if (_child != null)
        AddVisualChild(_child);
    }
  }

  protected override Size MeasureOverride(Size constraint)
  {
    _child.Measure(constraint);
    return _child.DesiredSize;
  }

  protected override Size ArrangeOverride(Size finalSize)
  {
    // The whole finalSize is offered starting at y = 20, and the child's actual size is reported
    // back.
    _child.Arrange(new Rect(new Point(0d, 20d), finalSize));
    return new Size(_child.ActualWidth, _child.ActualHeight);
  }
}
