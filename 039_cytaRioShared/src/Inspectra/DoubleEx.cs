using System;

namespace cytaRio.Shared.Inspectra
{
    unsafe struct DoubleEx
    {
        // IEEE 754 representation of negative and positive infinity is all exponent bits set, and sign and mantissa bits not.
        const long ExponentMask = 0x7FF0000000000000;

        public static bool IsNaNOrInfinity(double d)
        {
            // Reads the raw bits without conversion, which needs the unsafe context.
            long value = *(long*)&d;
            return (value & Int64.MaxValue) >= ExponentMask;
            // if all exponent bits are set, number is either NaN or +/- Infinity. This check works for positive and negative NaN and Infinity.
        }
    }

    unsafe struct SingleEx
    {
        // IEEE 754 representation of negative and positive infinity is all exponent bits set, and sign and mantissa bits not.
        const int ExponentMask = 0x7F800000;

        public static bool IsNaNOrInfinity(float f)
        {
            // Same check for single precision: an 8-bit exponent and a 23-bit mantissa.
            int value = *(int*)&f;
            return (value & Int32.MaxValue) >= ExponentMask;
            // if all exponent bits are set, number is either NaN or +/- Infinity. This check works for positive and negative NaN and Infinity.
        }
    }

    public struct Int32Ex
    {
        public static bool IsMaxOrMin(int number)
            {
            if (number == int.MaxValue || number == int.MinValue)
            {
                return true;
            }

            return false;
        }
    }
}
