// S7 operands as an S7 request module reads them: "MW10", "E1.2", "DB5.DBD8"; English I/Q work like E/A.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace qualelia.IoConfiguration
{
    /// <summary>Data types of S7 operands; the values are the data type ids of S7OpTypes.CreateDataTypeItem.</summary>
    public enum S7DataTypeEnum
    {
        None = -1,
        BOOL = 0,
        BYTE = 1,
        CHAR = 2,
        WORD = 3,
        INT = 4,
        DWORD = 5,
        DINT = 6,
        REAL = 7,
        STRING = 8,
        ARRAY = 9,
        S5TIME = 10,
        TIME = 11,
        COUNTER = 12,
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

    /// <summary>The operand types by S7Operand.GetOperandType() (an S7OpTypes id; null where no type has the id).</summary>
    public static class S7OperandTable
    {
        public static readonly S7OperandType[] Entries = Build();

        private static S7OperandType[] Build()
        {
            int max = 0;
            foreach (int id in S7OpTypes.All.Keys)
                max = Math.Max(max, id);
            S7OperandType[] entries = new S7OperandType[max + 1];
            foreach (S7OpTypes.OpType op in S7OpTypes.All.Values)
            {
                S7OpTypes.OpType parent = op.GetParent();
                int transport = op.Size == 0 ? 1 : op.Size == 1 ? 2 : op.Size == 2 ? 4 : 6;
                entries[op.Id] = new S7OperandType(op.Name, op.Area, parent != null ? parent.Name : null, transport);
            }
            return entries;
        }
    }

    /// <summary>
    /// An S7 operand: its type (an S7OpTypes id), address (data-block operands: 0 the block number,
    /// 1 the byte address; others: 0 the address), bit number and data type, for one CPU family.
    /// </summary>
    public class S7Operand
    {
        private int type = -1;
        private int bitNr;
        private readonly int[] address = new int[2];
        private int error;
        private S7CPUType cpuType = S7CPUType.S7_300_400;
        private int dataType = -1;
        private string dataTypeText = "";

        public S7Operand(string text)
        {
            SetName(text);
        }

        /// <summary>An input (E) or output (A) operand: a bit (E1.2) or, by the data type's size, a byte, word or double word (EB1, EW1, ED1).</summary>
        public S7Operand(bool output, int address, int bitnr, qualelia.DataType dataType)
        {
            string area = output ? "A" : "E";
            string size;
            switch (dataType)
            {
                case qualelia.DataType.dtByte: case qualelia.DataType.dtSInt8: size = "B"; break;
                case qualelia.DataType.dtInt16: case qualelia.DataType.dtUInt16: case qualelia.DataType.dtInt16Big: case qualelia.DataType.dtUInt16Big: size = "W"; break;
                default: size = "D"; break;
            }
            SetName(dataType == qualelia.DataType.ioTBit ? area + address + "." + bitnr : area + size + address);
        }

        /// <summary>Addresses are shown in English mnemonics (I/Q) whatever the UI language (a configuration that says so).</summary>
        public static bool English { get; set; }

        public S7Operand(string text, S7CPUType cpuType)
        {
            this.cpuType = cpuType;
            SetName(text);
        }

        /// <summary>An operand of the CPU family with the data type of that id.</summary>
        public S7Operand(string text, int dataType, S7CPUType cpuType) : this(text, cpuType)
        {
            SetDataType(dataType);
        }

        /// <summary>A copy of an operand: its name, CPU family and data type.</summary>
        public S7Operand(S7Operand other)
        {
            cpuType = other.cpuType;
            SetName(other.Text);
            dataType = other.dataType;
            dataTypeText = other.dataTypeText;
        }

        public string Text { get; private set; }

        /// <summary>Takes another operand by its name (as the constructor reads it; English I/Q as E/A).</summary>
        public void SetName(string text)
        {
            Text = (text ?? "").Trim().ToUpperInvariant();
            type = -1;
            bitNr = 0;
            address[0] = address[1] = 0;
            error = Parse(Text) ? 0 : 1;
            // A valid operand keeps its name in the German mnemonics ("I1.2" is kept as "E1.2").
            if (error == 0)
                UpdateName();
        }

        public string GetName() { return Text; }

        /// <summary>Another CPU family reads the name again with its own operand types.</summary>
        public void SetCpuType(S7CPUType cpuType)
        {
            this.cpuType = cpuType;
            SetName(Text);
        }

        public string DataType { get { return GetDataTypeAsString(); } }

        /// <summary>0 for a valid operand.</summary>
        public int GetError() { return error; }
        public int GetOperandType() { return type; }

        /// <summary>Bytes of one element of the operand's type: 0 a bit, -1 a data block itself or no type.</summary>
        public int GetOperandTypeSize() { return type < 0 ? -1 : S7OpTypes.All[type].Size; }
        public int GetBitNr() { return bitNr; }

        /// <summary>Data-block operands: 0 is the block number, 1 the byte address; others: 0 is the byte address.</summary>
        public int GetAddress(int index) { return address[index]; }

        /// <summary>The data type's text ("STRING[20]" with its length); with none set the one of the operand's size.</summary>
        public string GetDataTypeAsString()
        {
            if (error != 0)
                return "";
            int id = GetDataType();
            return id == dataType && dataTypeText != "" ? dataTypeText : S7OpTypes.CreateDataTypeItem(id).Name;
        }

        /// <summary>The operand's data type as an S7DataTypeEnum value (None for an invalid operand): the one set if
        /// the operand's type lists it, else the first the type lists.</summary>
        public int GetDataType()
        {
            if (error != 0)
                return (int)S7DataTypeEnum.None;
            int[] types = ListDataTypes(false);
            if (Array.IndexOf(types, dataType) >= 0)
                return dataType;
            return types.Length > 0 ? types[0] : (int)S7DataTypeEnum.None;
        }

        public void SetDataType(int id)
        {
            dataType = id;
            dataTypeText = id < 0 ? "" : S7OpTypes.CreateDataTypeItem(id).Name;
        }

        /// <summary>Takes a data type by its text; a string or array keeps its length ("STRING[20]").</summary>
        public void SetDataTypeAsString(string text)
        {
            S7OpTypes.DataTypeItem item = S7OpTypes.CreateDataTypeItem(text);
            dataType = item.Id;
            dataTypeText = item.Id < 0 ? "" : item.Name;
        }

        /// <summary>
        /// The data types the operand's type can be read as (S7DataTypeEnum values): timers, counters,
        /// high-speed counters and pulse outputs their own; a bit BOOL; other types those of the same
        /// element size, or with <paramref name="checkByteSize"/> false also the larger ones; no type (or a data block
        /// itself) every data type.
        /// </summary>
        public int[] ListDataTypes(bool checkByteSize)
        {
            switch (type)
            {
                case 28: return new[] { (int)S7DataTypeEnum.DWORD, (int)S7DataTypeEnum.DINT };
                case 29: return new[] { (int)S7DataTypeEnum.WORD, (int)S7DataTypeEnum.INT };
                case 30: return new[] { (int)S7DataTypeEnum.WORD, (int)S7DataTypeEnum.S5TIME };
                case 31: return new[] { (int)S7DataTypeEnum.WORD, (int)S7DataTypeEnum.COUNTER };
            }
            int size = GetOperandTypeSize();
            List<int> list = new List<int>();
            for (int id = 0; S7OpTypes.CreateDataTypeItem(id).Id >= 0; id++)
            {
                int typeSize = S7OpTypes.CreateDataTypeItem(id).Size;
                if (size < 0 || (size == 0 ? typeSize == 0 : (checkByteSize ? typeSize == size : typeSize >= size)))
                    list.Add(id);
            }
            return list.ToArray();
        }

        /// <summary>Clears type, address and bit (the data type stays for the next operand).</summary>
        public void Reset()
        {
            type = -1;
            bitNr = 0;
            address[0] = address[1] = 0;
            error = 1;
            Text = "";
        }

        public void SetOperandType(int id) { type = S7OpTypes.All.ContainsKey(id) ? id : -1; }
        public void SetAddress(int index, int value) { address[index] = value; }
        public void SetBitNr(int bit) { bitNr = bit; }

        /// <summary>Writes the name from type, address and bit ("MW10", "DB5.DBX8.1").</summary>
        public void UpdateName()
        {
            if (type < 0)
            {
                Text = "";
                error = 1;
                return;
            }
            S7OpTypes.OpType op = S7OpTypes.All[type];
            S7OpTypes.OpType parent = op.GetParent();
            string name = parent != null ? parent.Name + address[0] + "." + op.Name + address[1] : op.Name + address[0];
            if (op.Size == 0)
                name += "." + bitNr;
            Text = name;
            error = 0;
        }

        /// <summary>
        /// Moves to the operand after this one: a bit to the next bit, a timer, counter or pulse output
        /// to the next number, else the address by the data type's length (a string its two header
        /// bytes more).
        /// </summary>
        public void AdvanceAddress()
        {
            if (type < 0)
                return;
            S7OpTypes.OpType op = S7OpTypes.All[type];
            int slot = op.GetParent() != null ? 1 : 0;
            if (op.Size == 0)
            {
                if (++bitNr > (op.Area == 132 ? 15 : 7))
                {
                    bitNr = 0;
                    address[slot]++;
                }
            }
            else if (type >= 28 && type <= 31)
                address[slot]++;
            else
            {
                int step = op.Size;
                S7OpTypes.DataTypeItem item = S7OpTypes.CreateDataTypeItem(GetDataTypeAsString());
                int bracket = item.Name.IndexOf('[');
                int length;
                if ((item.IsString() || item.IsArray()) && bracket > 0
                    && int.TryParse(item.Name.Substring(bracket + 1).TrimEnd(']'), NumberStyles.None, CultureInfo.InvariantCulture, out length))
                    step = Math.Max(step, item.IsString() ? length + 2 : length);
                else
                    step = Math.Max(step, item.Size);
                address[slot] += step;
            }
            UpdateName();
        }

        /// <summary>The operand in the mnemonics of the UI language: German E/A, otherwise I/Q.</summary>
        public string GetLocalizedName()
        {
            if (error != 0 || cpuType == S7CPUType.Logo || !English && CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de")
                return Text;
            if (Text.StartsWith("E"))
                return "I" + Text.Substring(1);
            if (Text.StartsWith("A"))
                return "Q" + Text.Substring(1);
            return Text;
        }

        public override string ToString() { return Text; }

        /// <summary>The longest name of a type of this CPU (of the data block <paramref name="parent"/>) that starts
        /// <paramref name="text"/> and is followed by a digit.</summary>
        private S7OpTypes.OpType Match(string text, S7OpTypes.OpType parent, bool block)
        {
            S7OpTypes.OpType found = null;
            foreach (S7OpTypes.OpType op in S7OpTypes.ForCpu(cpuType))
            {
                if (op.GetParent() != parent || (op.Size == -1) != block)
                    continue;
                if (text.StartsWith(op.Name) && text.Length > op.Name.Length && char.IsDigit(text[op.Name.Length])
                    && (found == null || op.Name.Length > found.Name.Length))
                    found = op;
            }
            return found;
        }

        private bool Parse(string text)
        {
            string rest = text;
            if (cpuType != S7CPUType.Logo && rest.Length > 0 && (rest[0] == 'I' || rest[0] == 'Q'))
                rest = (rest[0] == 'I' ? "E" : "A") + rest.Substring(1);
            S7OpTypes.OpType block = null;
            int dot = rest.IndexOf('.');
            if (dot > 0)
                block = Match(rest.Substring(0, dot), null, true);
            int blockNr = 0;
            if (block != null)
            {
                if (!int.TryParse(rest.Substring(block.Name.Length, dot - block.Name.Length), NumberStyles.None, CultureInfo.InvariantCulture, out blockNr))
                    return false;
                rest = rest.Substring(dot + 1);
            }
            S7OpTypes.OpType op = Match(rest, block, false);
            if (op == null)
                return false;
            string[] numbers = rest.Substring(op.Name.Length).Split('.');
            bool isBit = op.Size == 0;
            if (numbers.Length != (isBit ? 2 : 1))
                return false;
            int byteAddress, bit = 0;
            if (!int.TryParse(numbers[0], NumberStyles.None, CultureInfo.InvariantCulture, out byteAddress))
                return false;
            if (isBit && (!int.TryParse(numbers[1], NumberStyles.None, CultureInfo.InvariantCulture, out bit) || bit > (op.Area == 132 ? 15 : 7)))
                return false;
            type = op.Id;
            bitNr = bit;
            if (block != null)
            {
                address[0] = blockNr;
                address[1] = byteAddress;
            }
            else
                address[0] = byteAddress;
            return true;
        }
    }
}
