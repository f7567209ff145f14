// Stand-in for the editors library's namespace: the program has
// 'using ActiproSoftware.Windows.Controls.Editors;' and uses nothing from it. A namespace exists
// in an assembly only through a type, hence this empty one.
namespace ActiproSoftware.Windows.Controls.Editors
{
    internal static class Namespace
    {
    }
}
