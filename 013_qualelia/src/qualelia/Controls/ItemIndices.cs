/*
 * Named integer index constants, with Unset as -1 and every other entry between 0 and 56. The
 * values do not follow the order of the names and are not unique: Entry08 and Entry43 are both 36,
 * and Entry52, Entry54 and Entry56 are all 49, so a value cannot be mapped back to a single name.
 */
namespace qualelia.Controls
{
    /// <summary>
    /// The fields are static readonly rather than const, so they are read at run time and cannot
    /// serve as case labels in a switch; compare them with if statements instead.
    /// </summary>
    internal static class ItemIndices
    {
        /// <summary>
        /// -1 lies below every other entry's range, so it can mark an index that has not been set.
        /// </summary>
        public static readonly int Unset = -1;
        public static readonly int Entry01 = 0;
        public static readonly int Entry02 = 1;
        public static readonly int Entry03 = 2;
        public static readonly int Entry04 = 3;
        public static readonly int Entry05 = 4;
        public static readonly int Entry06 = 5;
        /// <summary>
        /// Values jump from 5 to 35 here; position comes from the value, not from declaration
        /// order.
        /// </summary>
        public static readonly int Entry07 = 35;
        public static readonly int Entry08 = 36;
        public static readonly int Entry09 = 37;
        public static readonly int Entry10 = 38;
        public static readonly int Entry11 = 39;
        public static readonly int Entry12 = 40;
        public static readonly int Entry13 = 41;
        public static readonly int Entry14 = 42;
        public static readonly int Entry15 = 43;
        public static readonly int Entry16 = 9;
        public static readonly int Entry17 = 13;
        public static readonly int Entry18 = 14;
        public static readonly int Entry19 = 34;
        public static readonly int Entry20 = 46;
        public static readonly int Entry21 = 15;
        public static readonly int Entry22 = 6;
        public static readonly int Entry23 = 7;
        public static readonly int Entry24 = 8;
        public static readonly int Entry25 = 10;
        public static readonly int Entry26 = 11;
        public static readonly int Entry27 = 12;
        public static readonly int Entry28 = 24;
        public static readonly int Entry29 = 25;
        public static readonly int Entry30 = 26;
        public static readonly int Entry31 = 27;
        public static readonly int Entry32 = 33;
        public static readonly int Entry33 = 16;
        public static readonly int Entry34 = 17;
        public static readonly int Entry35 = 18;
        public static readonly int Entry36 = 19;
        public static readonly int Entry37 = 20;
        public static readonly int Entry38 = 21;
        public static readonly int Entry39 = 22;
        public static readonly int Entry40 = 23;
        public static readonly int Entry41 = 47;
        public static readonly int Entry42 = 51;
        public static readonly int Entry43 = 36;
        public static readonly int Entry44 = 28;
        public static readonly int Entry45 = 29;
        public static readonly int Entry46 = 30;
        public static readonly int Entry47 = 31;
        public static readonly int Entry48 = 32;
        public static readonly int Entry49 = 44;
        public static readonly int Entry50 = 45;
        public static readonly int Entry51 = 48;
        public static readonly int Entry52 = 49;
        public static readonly int Entry53 = 50;
        public static readonly int Entry54 = 49;
        public static readonly int Entry55 = 52;
        public static readonly int Entry56 = 49;
        public static readonly int Entry57 = 53;
        public static readonly int Entry58 = 54;
        public static readonly int Entry59 = 55;
        public static readonly int Entry60 = 56;
    }
}
