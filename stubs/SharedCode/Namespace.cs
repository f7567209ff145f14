// Stand-in for the maker's shared code library: AppMain.cs has 'using SharedCode;' and uses nothing
// from it. A namespace exists in an assembly only through a type.
namespace SharedCode
{
    internal static class Namespace
    {
    }
}
