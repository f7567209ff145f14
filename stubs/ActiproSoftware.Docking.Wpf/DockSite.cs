// Stand-in for the docking library's DockSite: a plain content host that keeps the list of open
// document windows and shows the active one. It lays out nothing more than WPF gives it.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public class DockSite : ContentControl
    {
        public ObservableCollection<DocumentWindow> DocumentWindows { get; } = new ObservableCollection<DocumentWindow>();
    }

    public class DocumentWindow : ContentControl
    {
        public string Title { get; set; }
    }
}

namespace ActiproSoftware.Windows.Controls.Docking.Serialization
{
    // The program imports this namespace and uses nothing from it.
    internal static class Namespace
    {
    }
}
