using System.Collections.Generic;

namespace qualelia.Utility
{
    public static class IEnumerableExt
    {
        /// <summary>The single item as a sequence of one.</summary>
        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }
    }
}
