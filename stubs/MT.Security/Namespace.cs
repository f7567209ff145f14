// Stand-in for the security library's namespace: the program has 'using MT.Security;' and uses
// nothing from it. A namespace exists in an assembly only through a type, hence this empty one.
namespace MT.Security
{
    internal static class Namespace
    {
    }
}
