using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Controls
{
    /// <summary>
    /// A decorator that controls its own desired size by controlling the 
    /// size of its child and the passed in constraint size. It will NOT scale its 
    /// children.
    /// </summary>
    public class RestrictDesiredSizeDecorator : Decorator
    {
        /// <summary>
        /// Starts at infinity so the first measure is bounded by the constraint alone.
        /// </summary>
        private Size lastArrangeSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

        protected override Size MeasureOverride(Size constraint)
        {
            // The child is measured against the smaller of its last arranged size and the
            // constraint, but a desired size of zero is reported, so the child never asks the
            // parent for more space.
            base.MeasureOverride(new Size(Math.Min(lastArrangeSize.Width, constraint.Width),
                                              Math.Min(lastArrangeSize.Height, constraint.Height)));
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // When the arranged size changes, the child is measured again against it before
            // arranging.
            if (lastArrangeSize != arrangeSize)
            {
                lastArrangeSize = arrangeSize;
                base.MeasureOverride(arrangeSize);
            }

            return base.ArrangeOverride(arrangeSize);
        }
    }
}
