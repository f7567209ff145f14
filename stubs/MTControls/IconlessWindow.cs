// Stand-in for the controls library's IconlessWindow: a plain WPF window (the icon is left as WPF
// shows it).
using System.Windows;

namespace MTControls
{
    public class IconlessWindow : Window
    {
    }
}
