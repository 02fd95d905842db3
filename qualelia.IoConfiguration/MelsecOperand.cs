// MELSEC (MC protocol) operands of the Melsec module page and its operand browser: a device
// ("D", "X", "ZR", ...), a device number shown in the page's address mode, and for word devices
// an optional bit ("D100.F", the bit as one hex digit). Names are stored in decimal.
using System;
using System.Collections.Generic;
using System.Globalization;
using MelsecAddressMode = iocaju;

namespace qualelia.IoConfiguration
{
    /// <summary>Bit devices hold one bit per address, word devices 16 bits.</summary>
    public enum MelsecDataType
    {
        Bit,
        Word,
    }

    /// <summary>What the operands are used for: Read lists every device, Write only writable ones.</summary>
    public enum MelsecCmdType
    {
        Read,
        Write,
    }

    public static class MelsecTypeInfo
    {
        /// <summary>A device type: its prefix, data type, bits per address (0: a bit device) and whether it can be written.</summary>
        public class OperandType
        {
            public OperandType(int ordinal, string name, string description, MelsecDataType dataType, bool writable)
            {
                Ordinal = ordinal;
                Name = name;
                Description = description;
                DataType = dataType;
                BitCount = dataType == MelsecDataType.Word ? 16 : 0;
                Writable = writable;
            }

            public int Ordinal { get; private set; }
            public string Name { get; private set; }
            public string Description { get; private set; }
            public MelsecDataType DataType { get; private set; }
            public int BitCount { get; private set; }
            public bool Writable { get; private set; }

            public override string ToString()
            {
                return Name + " - " + Description;
            }
        }

        /// <summary>The device types; an operand's OperandType is the index into this list.</summary>
        public static readonly List<OperandType> OperandTypes = new List<OperandType>
        {
            new OperandType(0, "X", "Input", MelsecDataType.Bit, false),
            new OperandType(1, "Y", "Output", MelsecDataType.Bit, true),
            new OperandType(2, "M", "Internal relay", MelsecDataType.Bit, true),
            new OperandType(3, "L", "Latch relay", MelsecDataType.Bit, true),
            new OperandType(4, "F", "Annunciator", MelsecDataType.Bit, true),
            new OperandType(5, "B", "Link relay", MelsecDataType.Bit, true),
            new OperandType(6, "SM", "Special relay", MelsecDataType.Bit, false),
            new OperandType(7, "TS", "Timer contact", MelsecDataType.Bit, false),
            new OperandType(8, "CS", "Counter contact", MelsecDataType.Bit, false),
            new OperandType(9, "D", "Data register", MelsecDataType.Word, true),
            new OperandType(10, "W", "Link register", MelsecDataType.Word, true),
            new OperandType(11, "R", "File register", MelsecDataType.Word, true),
            new OperandType(12, "ZR", "File register (serial)", MelsecDataType.Word, true),
            new OperandType(13, "SD", "Special register", MelsecDataType.Word, false),
            new OperandType(14, "TN", "Timer current value", MelsecDataType.Word, true),
            new OperandType(15, "CN", "Counter current value", MelsecDataType.Word, true),
        };

        /// <summary>The device type whose prefix starts the text (the longest one: "SD" before "D"), null for none.</summary>
        public static OperandType Find(string text)
        {
            OperandType found = null;
            foreach (OperandType ot in OperandTypes)
                if (text.StartsWith(ot.Name, StringComparison.Ordinal) && (found == null || ot.Name.Length > found.Name.Length))
                    found = ot;
            return found;
        }

        /// <summary>A PLC type (index of the connection's PLC type list) and the operand use its command set allows.</summary>
        public class SeriesData
        {
            private SeriesData(int plcType, MelsecCmdType cmdType)
            {
                PlcType = plcType;
                CmdType = cmdType;
            }

            public int PlcType { get; private set; }
            public MelsecCmdType CmdType { get; private set; }

            /// <summary>The series of a PLC type; null when no PLC type is chosen (a negative index).</summary>
            public static SeriesData GetSeries(int plcType)
            {
                // Every series the connection offers talks the MC protocol's batch read and write
                // commands, so its operands can be written.
                return plcType < 0 ? null : new SeriesData(plcType, MelsecCmdType.Write);
            }
        }
    }

    public class MelsecOperand
    {
        public MelsecOperand()
        {
            Reset();
        }

        public MelsecOperand(MelsecOperand other)
        {
            if (other == null)
            {
                Reset();
                return;
            }
            OperandType = other.OperandType;
            Address = other.Address;
            BitNr = other.BitNr;
            Error = other.Error;
            Name = other.Name;
        }

        /// <summary>Index into MelsecTypeInfo.OperandTypes, -1 for none.</summary>
        public int OperandType { get; set; }
        public int Address { get; set; }
        /// <summary>Bit of a word device, -1 for the whole word.</summary>
        public int BitNr { get; set; }
        /// <summary>Set when the text given last did not parse (or nothing was given).</summary>
        public bool Error { get; set; }
        /// <summary>The operand as stored: the device number in decimal (or the text that did not parse).</summary>
        public string Name { get; set; }

        private MelsecTypeInfo.OperandType Type
        {
            get { return OperandType >= 0 && OperandType < MelsecTypeInfo.OperandTypes.Count ? MelsecTypeInfo.OperandTypes[OperandType] : null; }
        }

        /// <summary>A bit device, or a bit of a word device.</summary>
        public bool IsDigital
        {
            get
            {
                MelsecTypeInfo.OperandType ot = Type;
                return ot != null && (ot.DataType == MelsecDataType.Bit || BitNr >= 0);
            }
        }

        public void Reset()
        {
            OperandType = -1;
            Address = 0;
            BitNr = -1;
            Error = true;
            Name = "";
        }

        /// <summary>Rebuilds Name from the device, number and bit.</summary>
        public void UpdateName()
        {
            Name = Error || Type == null ? "" : Format(MelsecAddressMode.Decimal);
        }

        /// <summary>The operand with its device number in the given mode; an invalid operand gives its text as it was.</summary>
        public string GetDisplayName(MelsecAddressMode mode)
        {
            if (Error || Type == null)
                return Name ?? "";
            return Format(mode);
        }

        private string Format(MelsecAddressMode mode)
        {
            MelsecTypeInfo.OperandType ot = Type;
            string s = ot.Name + Convert.ToString(Address, Radix(mode)).ToUpperInvariant();
            if (ot.DataType != MelsecDataType.Bit && BitNr >= 0)
                s += "." + BitNr.ToString("X");
            return s;
        }

        private static int Radix(MelsecAddressMode mode)
        {
            switch (mode)
            {
                case MelsecAddressMode.Octal: return 8;
                case MelsecAddressMode.Hexadecimal: return 16;
                default: return 10;
            }
        }

        /// <summary>
        /// Parses "device number[.bit]" with the number in the given mode; text that does not
        /// parse leaves an empty operand with Error set and the text as Name.
        /// </summary>
        public bool TryParse(string text, MelsecAddressMode mode)
        {
            Reset();
            string s = (text ?? "").Trim().ToUpperInvariant();
            Name = s;
            MelsecTypeInfo.OperandType ot = MelsecTypeInfo.Find(s);
            if (ot == null)
                return false;
            string rest = s.Substring(ot.Name.Length);
            string bit = null;
            int dot = rest.IndexOf('.');
            if (dot >= 0)
            {
                bit = rest.Substring(dot + 1);
                rest = rest.Substring(0, dot);
                if (ot.DataType == MelsecDataType.Bit)
                    return false;
            }
            int address, bitNr = -1;
            if (!TryParseNumber(rest, Radix(mode), out address) || address > ushort.MaxValue)
                return false;
            if (bit != null && (!TryParseNumber(bit, 16, out bitNr) || bitNr >= ot.BitCount))
                return false;

            OperandType = ot.Ordinal;
            Address = address;
            BitNr = bitNr;
            Error = false;
            UpdateName();
            return true;
        }

        public static bool TryParse(string text, MelsecAddressMode mode, out MelsecOperand operand)
        {
            operand = new MelsecOperand();
            return operand.TryParse(text, mode);
        }

        private static bool TryParseNumber(string digits, int radix, out int value)
        {
            value = 0;
            if (digits.Length == 0 || digits.Length > 8)
                return false;
            foreach (char c in digits)
            {
                int d = c >= '0' && c <= '9' ? c - '0' : c >= 'A' && c <= 'F' ? c - 'A' + 10 : 99;
                if (d >= radix)
                    return false;
                value = value * radix + d;
            }
            return true;
        }

        /// <summary>
        /// Moves to the next operand of the same kind: the next bit of a word (after bit 15 bit 0
        /// of the next word), otherwise the next device number.
        /// </summary>
        public void AdvanceAddress()
        {
            MelsecTypeInfo.OperandType ot = Type;
            if (Error || ot == null)
                return;
            if (ot.DataType != MelsecDataType.Bit && BitNr >= 0)
            {
                BitNr++;
                if (BitNr >= ot.BitCount)
                {
                    BitNr = 0;
                    Address++;
                }
            }
            else
                Address++;
            UpdateName();
        }

        /// <summary>Shown in the mode the Melsec module page set for its grids.</summary>
        public override string ToString()
        {
            return GetDisplayName(global::iocajv.ioca);
        }
    }
}
