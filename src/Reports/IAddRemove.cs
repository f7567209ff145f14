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
}
