using System.Collections.Generic;

namespace LORRIRIA
{
    internal static class ListHelper
    {
        /// <summary>
        /// Whether the list holds any item; a null list holds none.
        /// </summary>
        internal static bool ListAny<T>(IList<T> list)
        {
            return list != null && list.Count > 0;
        }
    }
}
