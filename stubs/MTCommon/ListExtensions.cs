// Stand-in for the common library's list extensions: the members the program calls.
using System.Collections.Generic;

namespace MTCommon
{
    public static class ListExtensions
    {
        /// <summary>The first item of a list, or the default when it is empty.</summary>
        public static T ListFirstOrDefault<T>(this IList<T> list)
        {
            return list.Count > 0 ? list[0] : default(T);
        }
    }
}
