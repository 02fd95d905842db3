namespace cytaRio
{
    /// <summary>Reads an array slot by index the way a dictionary is read by key (qualeliaTS reads its handler slots so).</summary>
    internal static class ArrayExtensions
    {
        /// <summary>The element at index; false and the default value when index lies outside the array.</summary>
        public static bool TryGetValue<T>(this T[] array, int index, out T value)
        {
            if (array != null && index >= 0 && index < array.Length)
            {
                value = array[index];
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
