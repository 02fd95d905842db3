// The operand areas and data types the S7 operand dialog lists. An operand's type
// (S7Operand.GetOperandType()) is an OpType Id; data-block areas (Size -1) are parents whose
// entries (DBX, DBB, ...) give the byte address inside the block.
using System;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    public static class S7OpTypes
    {
        /// <summary>
        /// An operand area: Size 0 bit-addressed, 1/2/4 bytes per element, -1 a data block whose
        /// entries are the child types; Area the S7 area code (LOGO areas 128..134); CpuType the
        /// CPU family that has the area.
        /// </summary>
        public class OpType
        {
            private readonly OpType parent;

            public OpType(int id, string name, int size, int area, S7CPUType cpuType, OpType parent)
            {
                Id = id;
                Name = name;
                Size = size;
                Area = area;
                CpuType = cpuType;
                this.parent = parent;
            }

            public int Id { get; private set; }
            public string Name { get; private set; }
            public int Size { get; private set; }
            public int Area { get; private set; }
            public S7CPUType CpuType { get; private set; }

            /// <summary>The data block area of an entry (DBW: DB), null for a main area.</summary>
            public OpType GetParent() { return parent; }

            public override string ToString() { return Name; }
        }

        private const int Pe = 0x80, In = 0x81, Out = 0x82, Flags = 0x83, Db = 0x84, Di = 0x85, Counter = 0x1C, Timer = 0x1D,
            Hsc = 0x1E, Pulse = 0x1F;

        /// <summary>All areas by Id.</summary>
        public static readonly Dictionary<int, OpType> All = new Dictionary<int, OpType>();

        static S7OpTypes()
        {
            S7CPUType s7 = S7CPUType.S7_300_400, s200 = S7CPUType.S7_200, logo = S7CPUType.Logo;
            Add(0, "E", 0, In, s7); Add(1, "A", 0, Out, s7); Add(2, "M", 0, Flags, s7);
            Add(3, "EB", 1, In, s7); Add(4, "AB", 1, Out, s7); Add(5, "MB", 1, Flags, s7);
            Add(6, "EW", 2, In, s7); Add(7, "AW", 2, Out, s7); Add(8, "MW", 2, Flags, s7);
            Add(9, "ED", 4, In, s7); Add(10, "AD", 4, Out, s7); Add(11, "MD", 4, Flags, s7);
            Add(12, "PEB", 1, Pe, s7); Add(13, "PEW", 2, Pe, s7); Add(14, "PED", 4, Pe, s7);
            // Data blocks are numbered from 1.
            OpType db = Add(15, "DB", -1, Db, s7);
            OpType di = Add(16, "DI", -1, Di, s7);
            Add(17, "DBX", 0, Db, s7, db); Add(18, "DBB", 1, Db, s7, db); Add(19, "DBW", 2, Db, s7, db); Add(20, "DBD", 4, Db, s7, db);
            Add(21, "DIX", 0, Di, s7, di); Add(22, "DIB", 1, Di, s7, di); Add(23, "DIW", 2, Di, s7, di); Add(24, "DID", 4, Di, s7, di);
            Add(25, "PAB", 1, Pe, s7); Add(26, "PAW", 2, Pe, s7); Add(27, "PAD", 4, Pe, s7);
            // Counters, timers and the S7-200 high-speed counters and pulse outputs hold 2 or 4 byte values.
            Add(28, "HC", 4, Hsc, s200); Add(29, "PLS", 2, Pulse, s200);
            Add(30, "T", 2, Timer, s7); Add(31, "Z", 2, Counter, s7);
            // LOGO!: analog inputs/outputs, digital inputs, outputs/markers, analog markers and V memory.
            Add(38, "AI", 2, 128, logo); Add(39, "AQ", 2, 129, logo); Add(40, "I", 0, 130, logo);
            Add(41, "Q", 0, 131, logo); Add(42, "M", 0, 131, logo); Add(43, "AM", 2, 132, logo);
            Add(44, "VB", 1, 133, logo); Add(45, "VW", 2, 134, logo);
        }

        /// <summary>The areas of a CPU family by Id: LOGO! its own, S7-200 the S7 ones and its counters and pulses, others the S7 ones.</summary>
        public static List<OpType> ForCpu(S7CPUType cpuType)
        {
            List<OpType> list = new List<OpType>();
            foreach (OpType op in All.Values)
            {
                if (cpuType == S7CPUType.Logo ? op.CpuType == S7CPUType.Logo
                    : op.CpuType == S7CPUType.S7_300_400 || (cpuType == S7CPUType.S7_200 && op.CpuType == S7CPUType.S7_200))
                    list.Add(op);
            }
            list.Sort((a, b) => a.Id.CompareTo(b.Id));
            return list;
        }

        private static OpType Add(int id, string name, int size, int area, S7CPUType cpu, OpType parent = null)
        {
            OpType t = new OpType(id, name, size, area, cpu, parent);
            All[id] = t;
            return t;
        }

        /// <summary>
        /// A data type of the type list: Id, its text (a string or array with its length,
        /// "STRING[254]"), and the element size in bytes it fits (0 a bit). Items are equal by Id,
        /// so a typed "STRING[20]" selects the list's STRING.
        /// </summary>
        public class DataTypeItem
        {
            internal DataTypeItem(int id, string name, int size)
            {
                Id = id;
                Name = name;
                Size = size;
            }

            public int Id { get; private set; }
            public string Name { get; private set; }
            public int Size { get; private set; }

            public bool IsString() { return Id == StringId; }
            public bool IsArray() { return Id == ArrayId; }

            public override bool Equals(object obj)
            {
                DataTypeItem other = obj as DataTypeItem;
                return other != null && other.Id == Id;
            }

            public override int GetHashCode() { return Id; }
            public override string ToString() { return Name; }
        }

        private const int StringId = 8, ArrayId = 9;

        // Index = data type id; strings and arrays get their length in brackets.
        private static readonly string[] TypeNames = { "BOOL", "BYTE", "CHAR", "WORD", "INT", "DWORD", "DINT", "REAL", "STRING", "ARRAY", "S5TIME", "TIME", "COUNTER" };
        private static readonly int[] TypeSizes = { 0, 1, 1, 2, 2, 4, 4, 4, 1, 1, 2, 4, 2 };

        public static DataTypeItem CreateDataTypeItem(int id)
        {
            if (id < 0 || id >= TypeNames.Length)
                return new DataTypeItem(-1, "", -1);
            string name = TypeNames[id];
            if (id == StringId)
                name += "[254]";
            else if (id == ArrayId)
                name += "[1]";
            return new DataTypeItem(id, name, TypeSizes[id]);
        }

        /// <summary>The item of a type text ("INT", "STRING[20]" keeps its length); an unknown text gives Id -1.</summary>
        public static DataTypeItem CreateDataTypeItem(string text)
        {
            string t = (text ?? "").Trim().ToUpperInvariant();
            int bracket = t.IndexOf('[');
            int id = Array.IndexOf(TypeNames, bracket > 0 ? t.Substring(0, bracket) : t);
            return new DataTypeItem(id, t, id < 0 ? -1 : TypeSizes[id]);
        }
    }
}
