using System;

namespace qualelia.Utility
{
    public unsafe struct SingleEx
    {
        // All exponent bits set means NaN or +/- infinity, whatever the sign and mantissa.
        const int ExponentMask = 0x7F800000;

        public static bool IsNaNOrInfinity(float f)
        {
            int value = *(int*)&f;
            return (value & Int32.MaxValue) >= ExponentMask;
        }
    }
}
