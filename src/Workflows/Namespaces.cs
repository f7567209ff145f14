// Namespaces the workflow files import and use nothing from; a namespace exists only through a
// type, hence these empty ones.
namespace LORRIRIA.Downloads
{
    internal static class Namespace
    {
    }
}

namespace LORRIRIA.ExchangeLink
{
    internal static class Namespace
    {
    }
}

namespace LORRIRIA.Logging
{
    internal static class Namespace
    {
    }
}

namespace LORRIRIA.Reporting
{
    internal static class Namespace
    {
    }
}

namespace LORRIRIA.Usages.Collections.Remote
{
    internal static class Namespace
    {
    }
}
