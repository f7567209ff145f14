using MTControls.Helpers;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// A list view model whose dialog adds and removes items.
    /// </summary>
    public interface IAddRemove
    {
        bool AddOnLoad { get; set; }
        RelayCommand AddCommand { get; }
        RelayCommand RemoveCommand { get; }
    }

    public interface ISelectedItem<T>
    {
        T SelectedItem { get; set; }
    }

    /// <summary>
    /// A list whose selected entry is the view model of one of its items.
    /// </summary>
    public interface ISelectedVM<T>
    {
        MTControls.ViewModels.ViewModelBase<T> SelectedItem { get; set; }
    }
}
