/*
 * Wraps dataset view states in selectable items that also have an enabled flag, which a list can
 * bind to.
 */
namespace LORRIRIA.Reports.DSViewStates
{

    public class SelectedEnableItemCollectionVM : MTControls.ViewModels.SelectedItemCollectionVM<DatasetViewState>
    {
        public SelectedEnableItemCollectionVM(System.Collections.Generic.IEnumerable<DatasetViewState> items) : base(items)
        {
        }

        protected override MTControls.ViewModels.SelectedItemVM<DatasetViewState> GetItemContainer(DatasetViewState item)
        {
            // Each item gets this enable-aware container, so every item in the collection starts
            // out enabled.
            return new SelectedEnableItemVM { Item = item };
        }
    }

    public class SelectedEnableItemVM : MTControls.ViewModels.SelectedItemVM<DatasetViewState>
    {
        private bool _IsEnabled = true;
        public bool IsEnabled
        {
            get { return this._IsEnabled; }
            set
            {
                // Returning early on an unchanged value means PropertyChanged is raised only for
                // real changes.
                if (value == this._IsEnabled) return;
                this._IsEnabled = value;

                base.OnPropertyChanged("IsEnabled");
            }
        }
    }
}
