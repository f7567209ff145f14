/*
 * Adorner that marks the four corners of the adorned element with small translucent green circles
 * outlined in navy, redrawn on each render pass in the element's own coordinates.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows;

namespace LORRIRIA.Controls
{
    /// <summary>
    /// Draws a small circle at each corner of the adorned element.
    /// </summary>
    public class SimpleCircleAdorner : Adorner
    {
        public SimpleCircleAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The rectangle starts at 0,0 with the element's RenderSize, so each circle is centred
            // on a corner and half of it extends outside the element.
            Rect adornedElementRect = new Rect(this.AdornedElement.RenderSize);

            SolidColorBrush renderBrush = new SolidColorBrush(Colors.Green);
            renderBrush.Opacity = 0.2;
            Pen renderPen = new Pen(new SolidColorBrush(Colors.Navy), 1.5);
            // A radius of 5 with a 1.5 pen makes each circle about 11.5 units across, outline
            // included.
            double renderRadius = 5.0;

            // Draw a circle at each corner.
            drawingContext.DrawEllipse(renderBrush, renderPen, adornedElementRect.TopLeft, renderRadius, renderRadius);
            drawingContext.DrawEllipse(renderBrush, renderPen, adornedElementRect.TopRight, renderRadius, renderRadius);
            drawingContext.DrawEllipse(renderBrush, renderPen, adornedElementRect.BottomLeft, renderRadius, renderRadius);
            drawingContext.DrawEllipse(renderBrush, renderPen, adornedElementRect.BottomRight, renderRadius, renderRadius);
        }
    }
}
