/*
 * An icon-and-text entry for a paper size that holds a PageMediaSize, a width and a height.
 * FriendlySize is derived from Width and Height converted through DisplayUnitConverter. Width and
 * Height notify both themselves and FriendlySize on change. Size is independent of them and raises
 * nothing.
 */
using System.Printing;
using MT.Cloud.Common;

namespace LORRIRIA.Printing
{
    public class PageSizeITHolder : IconAndTextHolder
    {
        private PageMediaSize _size;
        private double _Width;
        private double _Height;

        /// <summary>
        /// Rebuilt on each read with at most two decimals. For example, converted values 8.5 and
        /// 11.0 give "8.5 x 11". The decimal separator follows the current culture.
        /// </summary>
        public string FriendlySize
        {
            get
            {
                double w = DisplayUnitConverter.Convert(Width);
                double h = DisplayUnitConverter.Convert(Height);
                return w.ToString("0.##") + @" x " + h.ToString("0.##");
            }
        }

        public PageMediaSize Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public double Width
        {
            get { return _Width; }
            set
            {
                // Exact double equality is used, so a value that differs only by rounding still
                // notifies.
                if (value == _Width)
                {
                    return;
                }

                _Width = value;
                OnPropertyChanged(@"Width");
                OnPropertyChanged(@"FriendlySize");
            }
        }

        public double Height
        {
            get { return _Height; }
            set
            {
                if (value == _Height)
                {
                    return;
                }

                _Height = value;
                OnPropertyChanged(@"Height");
                OnPropertyChanged(@"FriendlySize");
            }
        }
    }
}
