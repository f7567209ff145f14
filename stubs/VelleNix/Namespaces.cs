// Stand-in for the device library: namespaces the program imports without using any of their
// members; each needs a type to exist.
namespace VelleNix.Aui
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace VelleNix.Utility
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace VelleNix.Reports
{
    internal static class NamespacePlaceholder
    {
    }
}
