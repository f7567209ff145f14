// Stand-in for the controls library's selectable item view model and its change arguments.
using System;

namespace MTControls.ViewModels
{
    public class SelectedItemVM2<T> : ViewModelBase<T>
    {
        private bool _isSelected;

        public SelectedItemVM2(T item) : base(item)
        {
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
