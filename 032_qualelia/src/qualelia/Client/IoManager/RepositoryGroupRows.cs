// What the data type combo of a symbol grid column (RepositoryGroup) reads: the data types by value
// and name, and the grid's rows, a channel signal with its operand and the channel's module.
using System.Collections.Generic;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A signal data type (a qualelia.DataType value) under the name the grids show: "INT", "FLOAT",
    /// strings and char arrays with their length ("STRING[32]", "CHAR[4]").
    /// </summary>
    public class NewDataType
    {
        private readonly DataType type;

        private NewDataType(DataType type)
        {
            this.type = type;
        }

        public string Name { get { return type.ConvertToString(); } }

        public bool IsString() { return type.IsStringWithLength(); }
        public bool IsChar() { return type.IsCharArray(); }

        /// <summary>The values of the named types (those a name reads back to), in value order.</summary>
        public static int[] AllDataTypes()
        {
            List<int> values = new List<int>();
            for (DataType t = DataType.dtBool; t <= DataType.dtWGS84; t++)
            {
                bool ok;
                if (DataTypeExt.ConvertFromString(t.ConvertToString(), out ok) == t && ok)
                    values.Add((int)t);
            }
            return values.ToArray();
        }

        public static NewDataType GetByValue(int value)
        {
            return new NewDataType((DataType)value);
        }

        /// <summary>The type of a name ("DINT", "STRING[20]"); null for a text that names none.</summary>
        public static NewDataType GetByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            bool ok;
            DataType t = DataTypeExt.ConvertFromString(name, out ok);
            return ok ? new NewDataType(t) : null;
        }
    }

    /// <summary>A signal's operand: the data types it can be read as, and those a time server adds.</summary>
    public class ChannelOperand
    {
        private readonly int[] dataTypes;
        private readonly int[] timeServerTypes;

        public ChannelOperand(int[] dataTypes, int[] timeServerTypes)
        {
            this.dataTypes = dataTypes ?? new int[0];
            this.timeServerTypes = timeServerTypes ?? new int[0];
        }

        public int[] ListDataTypes(bool includeTimeServer)
        {
            if (!includeTimeServer)
                return dataTypes;
            List<int> all = new List<int>(dataTypes);
            all.AddRange(timeServerTypes);
            return all.ToArray();
        }
    }

    /// <summary>A module or a slot of one that channels belong to; some can take a time server's types.</summary>
    public class ModuleOrSlot
    {
        public bool SupportsTimeServer { get; set; }
    }

    /// <summary>A channel of a module (a ModuleOrSlot, or another module object).</summary>
    public class ConfigChannel
    {
        public object Module { get; set; }
    }

    /// <summary>A grid row: a channel signal with its I/O configuration item; the combo reads its operand.</summary>
    public class ChannelSignalNameWithIoConfigItem
    {
        public ChannelOperand Operand { get; set; }
    }

    /// <summary>The row of an analog channel's signal, which knows its channel.</summary>
    public class AnalogChannelSignalWithIoConfigItem : ChannelSignalNameWithIoConfigItem
    {
        public ConfigChannel Channel { get; set; }
    }
}
