using MTCommon;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// A choice in a print settings list: the icon and text shown for it.
    /// </summary>
    public class IconAndTextHolder : NotifyPropertyChangedBase
    {
        private object _icon;
        private string _text;

        public object Icon
        {
            get { return _icon; }
            set { if (_icon == value) return; _icon = value; OnPropertyChanged("Icon"); }
        }

        public string Text
        {
            get { return _text; }
            set { if (_text == value) return; _text = value; OnPropertyChanged("Text"); }
        }
    }
}
