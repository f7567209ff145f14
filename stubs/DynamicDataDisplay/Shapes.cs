// Stand-in for the charting library's lines, viewport panels and annotations: plain WPF elements
// that keep their values (a line's value, a child's data position, an annotation's view model).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>A line at one value, vertical or horizontal; the user may drag it when allowed.</summary>
    public abstract class SimpleLine : Shape
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(SimpleLine), new FrameworkPropertyMetadata(0.0));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public bool CanDrag { get; set; }

        public bool IsDragging { get; protected set; }

        protected override Geometry DefiningGeometry
        {
            get { return Geometry.Empty; }
        }
    }

    public class HorizontalLine : SimpleLine
    {
    }

    public class VerticalLine : SimpleLine
    {
    }

    /// <summary>A panel whose children are placed at data coordinates.</summary>
    public class ViewportPanel : Canvas
    {
        public static readonly DependencyProperty XProperty =
            DependencyProperty.RegisterAttached("X", typeof(double), typeof(ViewportPanel), new FrameworkPropertyMetadata(double.NaN));

        public static readonly DependencyProperty YProperty =
            DependencyProperty.RegisterAttached("Y", typeof(double), typeof(ViewportPanel), new FrameworkPropertyMetadata(double.NaN));

        public static void SetX(DependencyObject element, double x)
        {
            element.SetValue(XProperty, x);
        }

        public static void SetY(DependencyObject element, double y)
        {
            element.SetValue(YProperty, y);
        }
    }

    public class ViewportHostPanel : ViewportPanel
    {
        /// <summary>Children added after this are laid out together; this panel lays out each as added.</summary>
        public void BeginBatchAdd()
        {
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Shapes
{
    /// <summary>A note on the chart showing its view model's AnnotationText.</summary>
    public class Annotation : ContentControl
    {
        public Annotation(object viewModel)
        {
            DataContext = viewModel;
            SetBinding(ContentProperty, "AnnotationText");
        }

        /// <summary>The resource key of the font the note is shown in.</summary>
        public string ContentFontResourceKey { get; set; }
    }
}
