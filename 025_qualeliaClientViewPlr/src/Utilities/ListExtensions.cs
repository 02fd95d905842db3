using System.Collections.Generic;

namespace qualelia.Client.View.Plr
{
    internal static class ListExtensions
    {
        /// <summary>The item at the index; false (and the default) for an index outside the list.</summary>
        public static bool TryGetValue<T>(this List<T> list, int index, out T value)
        {
            if (list != null && index >= 0 && index < list.Count)
            {
                value = list[index];
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
