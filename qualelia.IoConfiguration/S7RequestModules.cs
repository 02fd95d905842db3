// The S7 request modules the driver library (027) lays out in the board's process image, the Profibus
// (L2B) interface with its slaves and slots, and the per-entry state read back for the diagnostics.
using System;

namespace qualelia.IoConfiguration
{
    /// <summary>A module that requests S7 operands through a fieldbus slave.</summary>
    public class S7RequestModule : IoModule
    {
        public override ModuleType Type { get { return ModuleType.S7Ana; } }

        /// <summary>The signals are taken from the S7 symbols of the CPU CPUName.</summary>
        public bool UsesS7Symbols { get; set; }
        public string CPUName { get; set; } = "";
    }

    /// <summary>The 512-bit digital request module: 32 connectors of 16 bits each.</summary>
    public class S7DigitalModule : S7RequestModule
    {
        private readonly CS7Dig512Connector[] connectors;

        public S7DigitalModule(CS7Dig512Connector[] connectors)
        {
            this.connectors = connectors;
        }

        public override ModuleType Type { get { return ModuleType.cL2Bp; } }

        public object GetConnectors()
        {
            return connectors;
        }
    }

    public enum SlaveStartMode
    {
        cLocalStart = 0,
        cRemoteStart = 1,
    }

    public class L2BSlave
    {
        public bool Enabled { get; set; }
        public int Mode { get; set; }
        public int ModeParameter { get; set; }
        public SlaveStartMode StartMode { get; set; }
        public int SlaveNr { get; set; }
        public int SubAddress { get; set; }
    }

    public class IoSlot
    {
        public IoModule Module { get; set; }
    }

    /// <summary>An interface of a board: its address and the module slots it carries.</summary>
    public partial class IoInterface
    {
        public PhysId Id { get; set; }
        public IoSlot[] Slots { get; set; } = new IoSlot[0];
    }

    /// <summary>A Profibus interface: slave i is configured for the module in slot i.</summary>
    public class L2BInterface : IoInterface
    {
        public L2BSlave[] Slaves { get; set; } = new L2BSlave[0];
    }

    /// <summary>The live state of an S7 request entry (the S7 request grid's value column).</summary>
    public class S7RequestDynamicSignalInfo
    {
        /// <summary>0 when the value was read, the board's error byte otherwise, -1 when no answer.</summary>
        public int Error;
        /// <summary>The text of error -1 (empty: the grid's general error text).</summary>
        public string ErrorMsg = "";
        public float Value;
    }

    public class S7RequestSignalInfo
    {
        public bool Active;
        public string Name;
        public string[] SignalNames;
        public string Unit;
        public string Comment;
        public string S7Operand;
        public S7DataTypeEnum S7DataType = S7DataTypeEnum.None;
        public string S7Symbol;
        public S7RequestDynamicSignalInfo Dynamic = new S7RequestDynamicSignalInfo();
    }
}
