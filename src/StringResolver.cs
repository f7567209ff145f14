using System.Globalization;

/// <summary>
/// Stand-in for the resolver of the program's hidden strings. The strings stay hidden: each key
/// resolves to its own decimal text, with no table and no decoding behind it.
/// </summary>
internal static class StringResolver
{
    public static string A(int key)
    {
        return key.ToString(CultureInfo.InvariantCulture);
    }
}
