/*
 * Packs a signal identity into one 64-bit value: module number, signal number, a sub-signal flag,
 * a sub-signal number and two digital flags, each read and written through shift-and-mask
 * properties on compactNr. Equality, hashing and ordering compare only the raw value, so order
 * follows bit position: module first, then the parent-digital bit, then signal number, sub-signal
 * flag, digital bit and sub-signal number. The text form is "module:signal" or
 * "module:signal:sub", with '.' in place of ':' to mark digital, and Parse reads that form back
 * through a small state machine. Plain signals set both digital bits as a pair, while sub-signals
 * set them separately; Parse, ParentId and the constructors rely on this.
 */
using System;

namespace qualelia
{
    [Serializable]
    public struct SignalId : IComparable, IComparable<SignalId>
    {
        // -------- IOID-6612, Signal-Collections und Signal-Lookup --------
        // INFO: This code and definition should match "qualelia::qualeliaAnalyzer::Analog::Data::Eu_t::Eu_t()"

        // The values for the "dig" bit-field IN SIGNAL-ID can be calculated using this formula:
        //      DIG_VALUE_IN_SIGID = [dig == d]<<14
        //
        // The values for the "dig" or "pidig" bit-fields IN COLLECTION-ID can be calculated using these formulas:
        //      DIG_VALUE_IN_COLID = [dig == d]<<34 ||| [pidig == d]<<14
        private static ulong maskDig    = 0x0000000000004000UL;	// See also:	"static"            in   "tDig := 0x00004000, // 1 << 14"
        private static ulong maskParDig = 0x0000000800000000UL;	// See also:	"static"            in   "tPiDig := 0x800000000, // => 1 << (indexDig + 14)"
        /// <summary>
        /// Both digital bits together; plain signals set or clear them as a pair so that Digital
        /// and ParentDigital read the same.
        /// </summary>
        private static ulong maskTotalDig = 0x0000000800004000UL;	// Used only in PROP-SETTERS

        // SignalID: a 64 bit structure that contains the complete
        // signalid using the following bit-field layout:
        // bits 55..36: module number (including source nr.),
        // bits 34..16: signal number
        // bit  15: is subsignal
        // bit  14: digital signal
        // bits 13..0: subsignal number
        // collectionid: a 64 bit structure that contains a unique id for collection
        // bits 55..36: module number
        // bits 34..16: signal number
        // bit  15: is subsignal
        // bit  35: parent is digital
        // bit  14: digital signal
        // bits 13..0: subsignal number
        private static ulong maskMod    = 0x00FFFFF000000000UL;	// 20 bits -> << 36
        private static ulong maskSig    = 0x00000007FFFF0000UL;	// See also:	"static"            in   "tSig := 0x7ffFF0000,     // 19 bits -> << 16"
        private static ulong maskIsSub  = 0x0000000000008000UL;	// Inherited by "public static"     in   "static bool is_subsignal(uint32_t val, uint32_t bits)" -- 1 << 15
        private static ulong maskSub    = 0x0000000000003FFFUL;	// Inherited by "public static"     in   "static uint16_t subsignal(uint32_t val, uint32_t bits)"

        // --------  (END)  IOID-6612, Signal-Collections und Signal-Lookup  (END)  --------


        //CompactNr
        private ulong compactNr;
        public ulong CompactNr { get { return compactNr; } set { compactNr = value; } }//Note: this will break the class members digital and issubsignal

        //ModuleNr
        public uint ModuleNr {
            get { return (uint)((compactNr & maskMod) >> 36); }
            // Keeps the low 20 bits of value and places them at bits 36 to 55, leaving the other
            // fields intact. Example: 0x100005 is stored as 5.
            set { compactNr = (compactNr & ~maskMod) | (((ulong)value) & 0x000FFFFF) << 36; }
        }

        //SignalNr
        public uint SignalNr {
            get { return (uint)((compactNr & maskSig) >> 16); }
            // Stores 19 bits at bits 16 to 34; bit 35 is outside the mask, so setting the signal
            // number keeps the parent-digital flag. Example: 0x80003 is stored as 3.
            set { compactNr = (compactNr & ~maskSig) | (((ulong)value) & 0x0007FFFF) << 16; }
        }

        //SubSignalNr
        public uint SubSignalNr {
            get { return (uint)(compactNr & maskSub); }
            // Only bits 0 to 13 change, so the sub-signal flag and the digital bit are kept.
            set { compactNr = (compactNr & ~maskSub) | (((ulong)value) & 0x00003FFF); }
        }

        //Digital
        public bool Digital {
            get { return (compactNr & maskDig) != 0; }
            // The effect depends on IsSubSignal at the time of the call, so IsSubSignal must be
            // set before Digital; Parse follows that order.
            set {
                if (IsSubSignal) {
                    if (value)
                        compactNr |= maskDig;
                    else
                        compactNr &= ~maskDig;
                }
                else {
                    // On a plain signal both bit 14 and bit 35 change, which keeps ParentId and
                    // the text form consistent.
                    if (value)
                        compactNr |= maskTotalDig;
                    else
                        compactNr &= ~maskTotalDig;
                }
            }
        }

        //Parent digital
        public bool ParentDigital {
            get { return (compactNr & maskParDig) != 0; }
            // Same pairing rule as Digital: on a sub-signal only bit 35 changes, on a plain signal
            // both bits change.
            set {
                if (IsSubSignal) {
                    if (value)
                        compactNr |= maskParDig;
                    else
                        compactNr &= ~maskParDig;
                }
                else {
                    if (value)
                        compactNr |= maskTotalDig;
                    else
                        compactNr &= ~maskTotalDig;
                }
            }
        }

        //IsSubSignal
        public bool IsSubSignal {
            get { return (compactNr & maskIsSub) != 0; }
            set {
                if (value)
                    compactNr |= maskIsSub;
                else
                    compactNr &= ~maskIsSub;
            }
        }

        //ParentId
        public SignalId ParentId {
            get {
                // Clears the sub-signal number and flag and keeps the module, the signal and bit
                // 35, then sets bit 14 to match bit 35, so the parent is a plain signal with both
                // digital bits equal. Example: 3.12:5 yields 3.12.
                ulong nonSubMask = maskSub | maskIsSub;
                ulong parBits = compactNr & ~nonSubMask;
                if (ParentDigital)
                    return new SignalId(parBits | maskDig);
                else
                    return new SignalId(parBits & ~maskDig);

            }
        }

        //Id String
        public string IdString {
            get { return InternalToString(); }
        }


        /// <summary>
        /// Takes the packed value unchecked; any bits above bit 55 are kept as they are.
        /// </summary>
        public SignalId(ulong compactNr)
        {
            this.compactNr = compactNr;
        }

        public SignalId(int modNr, int sigNr, bool dig)
        {
            // Starting from zero makes IsSubSignal false, so the Digital setter writes both
            // digital bits. Example: (7, 42, true) gives the text 7.42 with bits 14 and 35 set.
            compactNr = 0;
            ModuleNr = (uint)modNr;
            SignalNr = (uint)sigNr;
            Digital = dig;
        }

        public SignalId(SignalId parent, int subNr, bool dig)
        {
            // Takes the parent's module, signal and bit 35, so ParentDigital follows the parent,
            // then sets the sub-signal flag and a 14-bit sub number and sets bit 14 from dig
            // alone. Example: parent 7.42 with subNr 3 and dig false gives 7.42:3.
            compactNr = (parent.compactNr & ~maskSub) | maskIsSub | (((ulong)subNr) & 0x00003FFF);
            if (dig)
                compactNr |= maskDig;
            else
                compactNr &= ~maskDig;
        }


        // Unassigned :
        /// <summary>
        /// Represents an unassigned signal id.
        /// </summary>
        public static readonly SignalId Unassigned = new SignalId(0xFFFE, 0x0003F5D7, false);


        // SOME OPERATORS
        public override string ToString()
        {
            // Wraps the text form in brackets, which the default Parse overloads expect.
            return string.Format("[{0}]", InternalToString());
        }

        private string InternalToString()
        {
            // A sub-signal prints the parent-digital bit as its first separator and its own
            // digital bit as the second; a plain signal prints only the digital bit. Example:
            // 3.12:5 has a digital parent and an analog sub-signal.
            if (IsSubSignal)
                return string.Format("{0}{1}{2}{3}{4}", ModuleNr, ParentDigital ? '.' : ':', SignalNr, Digital ? '.' : ':', SubSignalNr);
            else
                return string.Format("{0}{1}{2}", ModuleNr, Digital ? '.' : ':', SignalNr);
        }

        public static SignalId Parse(string idString)
        {
            bool flag;
            // Brackets are required and the success flag is dropped, so a failed parse returns
            // whatever was filled in so far.
            return Parse(idString, out flag, true);
        }

        public static SignalId Parse(string idString, bool bUseBrackets)
        {
            bool flag;
            return Parse(idString, out flag, bUseBrackets);
        }

        public static SignalId Parse(string idString, out bool ok)
        {
            return Parse(idString, out ok, true);
        }

        public static SignalId Parse(string idString, out bool ok, bool bUseBrackets)
        {
            SignalId result = new SignalId();
            // ok stays false unless the whole text is consumed and the scan ends inside a signal
            // number or sub-signal number.
            ok = false;

            try
            {
                // Empty text fails here; null text throws on Length, and that exception is caught
                // below, also leaving ok false.
                if (idString.Length == 0) return result;

                int first = 0;
                int last = idString.Length;
                if (bUseBrackets)
                {
                    // With brackets on, the first and last characters must be '[' and ']' and are
                    // left out of the scan. Example: "[]" leaves nothing to scan and fails because
                    // no module number was read.
                    if (idString[0] != '[' || idString[idString.Length - 1] != ']') return result;
                    first++;
                    last--;
                }

                ParseState state = ParseState.FirstModuleNr;
                // Collects the decimal digits of the current number as an int; it is cast to uint
                // on storage and cut to field width by the setter.
                int parsedNumber = 0;

                for (int i = first; i < last; i++)
                {
                    char c = idString[i];

                    switch (state)
                    {
                        case SignalId.ParseState.FirstModuleNr:
                            if (!char.IsDigit(c)) return result;
                            parsedNumber = c - '0';
                            state = ParseState.NextModuleNr;
                            break;

                        case SignalId.ParseState.NextModuleNr:
                            if (char.IsDigit(c))
                                parsedNumber = parsedNumber * 10 + (c - '0');
                            else if (c == ':')
                            {
                                result.ModuleNr = (uint)parsedNumber;
                                // The separator after the module goes into ParentDigital; since
                                // IsSubSignal is still false, this sets both digital bits, so for
                                // a plain signal it also becomes Digital. Example: "[7.42]" yields
                                // Digital true.
                                result.ParentDigital = false;
                                state = ParseState.FirstSignalNr;
                            }
                            else if (c == '.')
                            {
                                result.ModuleNr = (uint)parsedNumber;
                                result.ParentDigital = true;
                                state = ParseState.FirstSignalNr;
                            }
                            else return result;
                            break;

                        case SignalId.ParseState.FirstSignalNr:
                            if (!char.IsDigit(c)) return result;
                            parsedNumber = c - '0';
                            state = ParseState.NextSignalNr;
                            break;

                        case SignalId.ParseState.NextSignalNr:
                            if (char.IsDigit(c))
                                parsedNumber = parsedNumber * 10 + (c - '0');
                            else if (c == ':')
                            {
                                result.SignalNr = (uint)parsedNumber;
                                // IsSubSignal is set before Digital so that the setter changes
                                // only bit 14 and keeps the parent-digital bit from the first
                                // separator.
                                result.IsSubSignal = true;
                                result.Digital = false;
                                state = ParseState.FirstSubSignalNr;
                            }
                            else if (c == '.')
                            {
                                result.SignalNr = (uint)parsedNumber;
                                result.IsSubSignal = true;
                                result.Digital = true;
                                state = ParseState.FirstSubSignalNr;
                            }
                            else return result;
                            break;

                        case SignalId.ParseState.FirstSubSignalNr:
                            if (!char.IsDigit(c)) return result;
                            parsedNumber = c - '0';
                            state = ParseState.NextSubSignalNr;
                            break;

                        case SignalId.ParseState.NextSubSignalNr:
                            // No third separator is accepted, so any non-digit after the
                            // sub-signal number fails.
                            if (!char.IsDigit(c)) return result;
                            parsedNumber = parsedNumber * 10 + (c - '0');
                            break;
                    }

                }

                // Ending in NextSignalNr or NextSubSignalNr counts as success; ending right after
                // a separator or still in the module number fails. Example: "[3.12:5]" ends in
                // NextSubSignalNr with SubSignalNr 5, while "[3:]" ends in FirstSignalNr and
                // fails.
                if (state == ParseState.NextSignalNr)
                    result.SignalNr = (uint)parsedNumber;
                else if (state == ParseState.NextSubSignalNr)
                    result.SubSignalNr = (uint)parsedNumber;
                else
                    return result;

                ok = true;
            }
            catch (System.Exception)
            {
            }

            // On failure the partly filled result is still returned, so callers have to check ok.
            return result;
        }

        private enum ParseState { FirstModuleNr = 0, NextModuleNr, FirstSignalNr, NextSignalNr, FirstSubSignalNr, NextSubSignalNr }


        public override int GetHashCode()
        {
            return CompactNr.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            SignalId sid = (SignalId)obj;
            return compactNr == sid.compactNr;
        }

        public bool Equals(SignalId id)
        {
            return compactNr == id.compactNr;
        }

        public static bool operator ==(SignalId id1, SignalId id2)
        {
            return id1.compactNr == id2.compactNr;
        }

        public static bool operator !=(SignalId id1, SignalId id2)
        {
            return id1.compactNr != id2.compactNr;
        }

        /// <summary>
        /// Compares the raw packed value. Example: 7.1 &gt; 7:500, because the digital pair sets
        /// bit 35, which lies above all signal-number bits.
        /// </summary>
        public static bool operator <(SignalId id1, SignalId id2)
        {
            return id1.compactNr < id2.compactNr;
        }

        public static bool operator <=(SignalId id1, SignalId id2)
        {
            return id1.compactNr <= id2.compactNr;
        }

        public static bool operator >(SignalId id1, SignalId id2)
        {
            return id1.compactNr > id2.compactNr;
        }

        public static bool operator >=(SignalId id1, SignalId id2)
        {
            return id1.compactNr >= id2.compactNr;
        }

        #region IComparable Members
        public int CompareTo(object obj)
        {
            return CompareTo((SignalId)obj);
        }

        /// <summary>
        /// Returns -1, 0 or 1 instead of a difference, since subtracting two 64-bit values could
        /// not be returned as an int without overflow.
        /// </summary>
        public int CompareTo(SignalId id)
        {
            if (compactNr > id.compactNr)
                return 1;
            if (compactNr < id.compactNr)
                return -1;
            return 0;
        }
        #endregion
    }
}
