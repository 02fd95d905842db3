// Links and signals of a module as the driver library (027) reads them: a link's physical address and its
// analog and digital signals; the S7 request signals carry the S7 operand they read.
using System;

namespace qualelia.IoConfiguration
{
    public abstract class IoSignalBase
    {
        public string Name { get; set; } = "";
        public bool Active { get; set; }
        public string Unit { get; set; } = "";
        public string Comment1 { get; set; } = "";
        public IoSignalDirection Direction { get; set; }
    }

    public class IoLink
    {
        public PhysId PhysicalId { get; set; }

        /// <summary>The arrays keep the element type of their signals (e.g. S7OutputSignal[]).</summary>
        public IoSignalBase[] AnalogSignals { get; set; } = new IoSignalBase[0];
        public IoSignalBase[] DigitalSignals { get; set; } = new IoSignalBase[0];

        /// <summary>The channel objects of the link (a camera module's link: its cameras), in the element type they were made with.</summary>
        public IoSignalBase[] Channels { get; set; } = new IoSignalBase[0];

        /// <summary>The link as the diagnose requests address it (its packed physical address).</summary>
        public IoLinkRef RefObject { get { return new IoLinkRef(PhysicalId); } }
    }

    /// <summary>What an S7 request entry shows of its operand.</summary>
    public interface S7SignalEntry
    {
        string S7OperandName { get; }
        S7DataTypeEnum S7DataType { get; }
        string S7Symbol { get; }
    }

    /// <summary>A signal read from an S7 CPU; valid when its operand parsed without error.</summary>
    public abstract class S7Signal : IoSignalBase, S7SignalEntry
    {
        public S7Operand Operand { get; set; }
        public string S7Symbol { get; set; } = "";

        public bool Valid { get { return Operand != null && Operand.GetError() == 0; } }
        public string S7OperandName { get { return Operand != null ? Operand.Text : ""; } }
        public S7DataTypeEnum S7DataType { get { return Operand != null ? (S7DataTypeEnum)Operand.GetDataType() : S7DataTypeEnum.None; } }

        /// <summary>Reads the symbol's operand from now on; with setName the signal also takes the symbol's name.</summary>
        public void SetS7Connector(iocayz symbol, bool setName)
        {
            S7Symbol = symbol.GetFullSymbolName();
            Operand = new S7Operand(symbol.iokz);
            if (setName)
                Name = symbol.GetFullSymbolName();
        }
    }

    /// <summary>Analog S7 request signal.</summary>
    public class S7OutputSignal : S7Signal { }

    /// <summary>Digital S7 request signal.</summary>
    public class S7InputSignal : S7Signal { }

    /// <summary>
    /// One operand word of a 512-bit digital S7 module: 16 digital signals, one per bit of the operand.
    /// </summary>
    public class CS7Dig512Connector : S7SignalEntry, iocna
    {
        public S7DisplayTypeEnum S7DisplayType { get; set; }
        private readonly IoSignalBase[] signals;

        public CS7Dig512Connector(IoSignalBase[] signals)
        {
            this.signals = signals;
        }

        public string Name { get; set; } = "";
        /// <summary>Non-zero when the connector is read.</summary>
        public int Active { get; set; }
        public S7Operand Operand { get; set; }
        public string S7Symbol { get; set; } = "";
        public string S7OperandName { get { return Operand != null ? Operand.Text : ""; } }
        public S7DataTypeEnum S7DataType { get { return Operand != null ? (S7DataTypeEnum)Operand.GetDataType() : S7DataTypeEnum.None; } }

        public IoSignalBase[] GetSignals()
        {
            return signals;
        }
    }
}
