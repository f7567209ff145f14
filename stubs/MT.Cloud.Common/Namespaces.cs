// Stand-in for the cloud library's namespaces: the program imports them ('using MT.Cloud.Common...')
// and uses nothing from them. A namespace exists in an assembly only through a type.
namespace MT.Cloud.Common
{
    internal static class Namespace
    {
    }
}

namespace MT.Cloud.Common.Database.Base
{
    internal static class Namespace
    {
    }
}

namespace MT.Cloud.Common.Database.ContextUtilities
{
    internal static class Namespace
    {
    }
}
