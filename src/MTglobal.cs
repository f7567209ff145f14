/// <summary>
/// Names shared across the program, used through <c>using static MTglobal;</c>: the keys graph
/// lines are saved under.
/// </summary>
public static class MTglobal
{
    public const string DisplayLabelKey = "DisplayLabel";
    public const string LabelPositionKey = "LabelPosition";
    public const string LineColorKey = "LineColor";
}

namespace LORRIRIA
{
    /// <summary>
    /// Keys of the members a derived class adds to what its base class saves.
    /// </summary>
    public static class MemberKeys
    {
        /// <summary>The key of the numbered member: 4 gives "Member4".</summary>
        public static string Numbered(int number)
        {
            return "Member" + number;
        }
    }
}
