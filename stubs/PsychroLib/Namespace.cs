// Stand-in for the psychrometrics library: the program imports its namespace; a namespace exists
// in an assembly only through a type.
namespace PsychroLib
{
    internal static class Namespace
    {
    }
}
