// Stand-in for the controls library's namespaces that the program imports and uses nothing from.
// A namespace exists in an assembly only through a type.
namespace MTControls.Enumerations
{
    internal static class Namespace
    {
    }
}
