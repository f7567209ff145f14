// Stand-in for the controls library's ViewModelBase<T>: a view model wrapping one item.
using MTCommon;

namespace MTControls.ViewModels
{
    public class ViewModelBase<T> : NotifyPropertyChangedBase
    {
        public ViewModelBase(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }
}
