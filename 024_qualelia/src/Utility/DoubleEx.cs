/*
 * True only for NaN or for positive or negative infinity.
 */
namespace qualelia.Utility
{
    public static class DoubleEx
    {
        public static bool IsNaNOrInfinity(double d)
        {
            return double.IsNaN(d) || double.IsInfinity(d);
        }
    }
}
