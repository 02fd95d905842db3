// S7 operands as an S7 request module reads them: "MW10", "E1.2", "DB5.DBD8"; English I/Q work like E/A.
using System;
using System.Globalization;

namespace qualelia.IoConfiguration
{
    /// <summary>Data types of S7 operands; the values are the S7 transport sizes.</summary>
    public enum S7DataTypeEnum
    {
        None = 0,
        BOOL = 1,
        BYTE = 2,
        WORD = 4,
        DWORD = 6,
    }

    public class S7OperandType
    {
        public readonly string Prefix;
        /// <summary>S7 memory area: 0x81 inputs, 0x82 outputs, 0x83 flags, 0x84 data blocks.</summary>
        public readonly int AreaCode;
        /// <summary>"DB" for data-block operands (which carry a block number), null otherwise.</summary>
        public readonly string DbPrefix;
        /// <summary>S7 transport size: 1 bit, 2 byte, 4 word, 6 double word.</summary>
        public readonly int TransportSize;

        public S7OperandType(string prefix, int areaCode, string dbPrefix, int transportSize)
        {
            Prefix = prefix;
            AreaCode = areaCode;
            DbPrefix = dbPrefix;
            TransportSize = transportSize;
        }

        public bool IsBit { get { return TransportSize == 1; } }
    }

    public static class S7OperandTable
    {
        public static readonly S7OperandType[] Entries =
        {
            new S7OperandType("E", 0x81, null, 1), new S7OperandType("EB", 0x81, null, 2),
            new S7OperandType("EW", 0x81, null, 4), new S7OperandType("ED", 0x81, null, 6),
            new S7OperandType("A", 0x82, null, 1), new S7OperandType("AB", 0x82, null, 2),
            new S7OperandType("AW", 0x82, null, 4), new S7OperandType("AD", 0x82, null, 6),
            new S7OperandType("M", 0x83, null, 1), new S7OperandType("MB", 0x83, null, 2),
            new S7OperandType("MW", 0x83, null, 4), new S7OperandType("MD", 0x83, null, 6),
            new S7OperandType("DBX", 0x84, "DB", 1), new S7OperandType("DBB", 0x84, "DB", 2),
            new S7OperandType("DBW", 0x84, "DB", 4), new S7OperandType("DBD", 0x84, "DB", 6),
        };
    }

    public class S7Operand
    {
        private int type = -1;
        private int bitNr;
        private readonly int[] address = new int[2];
        private int error;

        public S7Operand(string text)
        {
            Text = (text ?? "").Trim().ToUpperInvariant();
            error = Parse(Text) ? 0 : 1;
        }

        public string Text { get; private set; }

        /// <summary>Takes another operand by its name (as the constructor reads it).</summary>
        public void SetName(string text)
        {
            Text = (text ?? "").Trim().ToUpperInvariant();
            type = -1;
            error = Parse(Text) ? 0 : 1;
        }

        public string DataType
        {
            get
            {
                if (error != 0)
                    return "";
                switch (S7OperandTable.Entries[type].TransportSize)
                {
                    case 1: return "BOOL";
                    case 2: return "BYTE";
                    case 4: return "WORD";
                    default: return "DWORD";
                }
            }
        }

        /// <summary>0 for a valid operand.</summary>
        public int GetError() { return error; }
        public int GetOperandType() { return type; }
        public int GetOperandTypeSize() { return S7OperandTable.Entries[type].TransportSize; }
        public int GetBitNr() { return bitNr; }

        /// <summary>Data-block operands: 0 is the block number, 1 the byte address; others: 0 is the byte address.</summary>
        public int GetAddress(int index) { return address[index]; }

        public string GetDataTypeAsString() { return DataType; }

        /// <summary>The operand's data type as an S7DataTypeEnum value (0 for an invalid operand).</summary>
        public int GetDataType()
        {
            return error != 0 ? (int)S7DataTypeEnum.None : S7OperandTable.Entries[type].TransportSize;
        }

        /// <summary>The operand in the mnemonics of the UI language: German E/A, otherwise I/Q.</summary>
        public string GetLocalizedName()
        {
            if (error != 0 || CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de")
                return Text;
            if (Text.StartsWith("E"))
                return "I" + Text.Substring(1);
            if (Text.StartsWith("A"))
                return "Q" + Text.Substring(1);
            return Text;
        }

        public override string ToString() { return Text; }

        private bool Parse(string text)
        {
            string rest = text;
            int dbNr = -1;
            if (rest.StartsWith("DB") && rest.IndexOf('.') > 2 && !rest.StartsWith("DBX") && !rest.StartsWith("DBB")
                && !rest.StartsWith("DBW") && !rest.StartsWith("DBD"))
            {
                int dot = rest.IndexOf('.');
                if (!int.TryParse(rest.Substring(2, dot - 2), NumberStyles.None, CultureInfo.InvariantCulture, out dbNr))
                    return false;
                rest = rest.Substring(dot + 1);
            }
            else if (rest.Length > 0 && (rest[0] == 'I' || rest[0] == 'Q'))
            {
                rest = (rest[0] == 'I' ? "E" : "A") + rest.Substring(1);
            }
            // The longest prefix that is followed by a digit names the type.
            int found = -1;
            for (int i = 0; i < S7OperandTable.Entries.Length; i++)
            {
                S7OperandType entry = S7OperandTable.Entries[i];
                if ((entry.DbPrefix != null) == (dbNr >= 0) && rest.StartsWith(entry.Prefix) && rest.Length > entry.Prefix.Length
                    && char.IsDigit(rest[entry.Prefix.Length]) && (found < 0 || entry.Prefix.Length > S7OperandTable.Entries[found].Prefix.Length))
                    found = i;
            }
            if (found < 0)
                return false;
            string[] numbers = rest.Substring(S7OperandTable.Entries[found].Prefix.Length).Split('.');
            bool isBit = S7OperandTable.Entries[found].IsBit;
            if (numbers.Length != (isBit ? 2 : 1))
                return false;
            int byteAddress;
            if (!int.TryParse(numbers[0], NumberStyles.None, CultureInfo.InvariantCulture, out byteAddress))
                return false;
            if (isBit && (!int.TryParse(numbers[1], NumberStyles.None, CultureInfo.InvariantCulture, out bitNr) || bitNr > 7))
                return false;
            type = found;
            if (dbNr >= 0)
            {
                address[0] = dbNr;
                address[1] = byteAddress;
            }
            else
                address[0] = byteAddress;
            return true;
        }
    }
}
