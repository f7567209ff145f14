/*
 * Holds three style values, each of which raises a change notification only when the new value
 * differs from the stored one. Setting Value also writes the new number to the console.
 */
using System;
using System.Windows.Media;
using MTCommon;

/// <summary>
/// Holds the value, brush and thickness used to draw a series.
/// </summary>
internal sealed class SeriesStyle : NotifyPropertyChangedBase
{
  private double _value;
  private Brush _brush;
  private double _thickness;

  public double Value
  {
    get { return _value; }
    set
    {
      if (value == _value)
        return;
      _value = value;
      Console.WriteLine(StringResolver.A(-1285001154) + Value.ToString());
      OnPropertyChanged(StringResolver.A(-1284929243));
    }
  }

  public Brush Brush
  {
    get { return _brush; }
    set
    {
      // Brushes are compared by reference, so an equal but separate brush still raises a
      // notification.
      if (value == _brush)
        return;
      _brush = value;
      OnPropertyChanged(StringResolver.A(-1285001015));
    }
  }

  public double Thickness
  {
    get { return _thickness; }
    set
    {
      if (value == _thickness)
        return;
      _thickness = value;
      OnPropertyChanged(StringResolver.A(-1284962855));
    }
  }
}
