/*
 * Extension method that overwrites every slot of an array with one value, in index order.
 */
namespace qualelia.Utility
{
    public static class ArrayHelper
    {
        public static void Fill<T>(this T[] array, T value)
        {
            for (int i = 0; i < array.Length; ++i)
            {
                array[i] = value;
            }
        }
    }
}
