/*
 * Integer constants for reading device flag words bit by bit. They come as masks grouped by
 * meaning (persistency, consistency with set device data, state, diagnosis, options, mode, error),
 * as byte masks for bits 0–7, and as offsets and counts for bit fields. Several groups reuse the
 * same bit values, so a constant means something only together with the field it is tested
 * against. Device node styling tests cOnlineController, cError and cWrongName against a device's
 * Flags.
 */
namespace qualelia.Controls
{
    internal class PNDeviceFlags
    {
        // Bit offsets
        public const int cEffectBase = 8;
        public const int cEffectBitCount = 4;
        public const int cOnlineBitsOffset = 12;

        // Persistency flags
        public const int cNamePersistent = 1;
        public const int cAddressPersistent = 2;
        public const int cBusNrPersistent = 3;            // = cNamePersistent | cAddressPersistent
        /// <summary>
        /// 128 is bit 7, the same value as cState7, cMode7 and cBit7.
        /// </summary>
        public const int cOnlineController = 128;
        /// <summary>
        /// 15 covers the low four bits.
        /// </summary>
        public const int cPersistencyMask = 15;

        // Consistency with set device data
        public const int cEqualModAndSubmodTypes = 1;
        public const int cEqualModAndSubmodNumbers = 2;
        /// <summary>
        /// 3 combines cEqualModAndSubmodTypes and cEqualModAndSubmodNumbers.
        /// </summary>
        public const int cEqualModAndSubmod = 3;
        public const int cEqualApis = 4;
        public const int cEqualConnectionStatus = 8;
        /// <summary>
        /// 13 = 1 + 4 + 8: types, APIs and connection status, without module numbers.
        /// </summary>
        public const int cEqualTypesApisAndStatus = 13;
        /// <summary>
        /// 15 sets all four consistency bits.
        /// </summary>
        public const int cEqualAll = 15;

        /// <summary>
        /// 240 covers bits 4–7.
        /// </summary>
        public const int cStateMask = 240;
        public const int cState5 = 32;
        public const int cState6 = 64;
        public const int cState7 = 128;

        public const int cDiagnoseFlag0 = 1;
        public const int cDiagnoseFlag1 = 2;
        public const int cDiagnoseFlag2 = 4;
        public const int cDiagnoseFlag3 = 8;
        public const int cDiagnoseFlag4 = 16;
        public const int cDiagnoseFlag5 = 32;

        public const int cOptionOffset = 1;
        public const int cOptionCount = 6;
        public const int cOption4 = 16;
        public const int cOption5 = 32;
        public const int cModeShift = 6;
        public const int cModeNone = 0;
        public const int cMode1 = 2;
        public const int cMode2 = 4;
        public const int cMode6 = 64;
        public const int cMode7 = 128;

        public const int cErrorMask = 3;                  // = cError | cWrongName
        public const int cError = 1;
        public const int cWrongName = 2;

        public const byte cBit0 = 1;
        public const byte cBit1 = 2;
        public const byte cBit2 = 4;
        public const byte cBit3 = 8;
        public const byte cBit4 = 16;
        public const byte cBit5 = 32;
        public const byte cBit6 = 64;
        public const byte cBit7 = 128;
    }
}
