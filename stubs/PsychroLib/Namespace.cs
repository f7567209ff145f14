// Stand-in for the psychrometrics library's namespace: PrivateLabel.cs has 'using PsychroLib;' and
// uses nothing from it. A namespace exists in an assembly only through a type, hence this empty one.
namespace PsychroLib
{
    internal static class Namespace
    {
    }
}
