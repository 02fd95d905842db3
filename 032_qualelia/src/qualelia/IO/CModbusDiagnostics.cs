using System;

namespace qualelia.IO
{
    /// <summary>
    /// The server's answer to DIAG_GET_MODBUS_STATUS for a Modbus COM port: the port's state as text
    /// and whether it works, telegram counters, and the state of each slave address (1..247).
    /// </summary>
    [Serializable]
    public class CModbusDiagnostics
    {
        public string PortStatus { get; set; } = "";
        public bool PortOk { get; set; }
        public uint MessagesReceived { get; set; }
        public uint MessagesSent { get; set; }
        public uint IncompleteMessages { get; set; }
        public uint IncorrectMessages { get; set; }
        public ModbusSlaveStatus[] SlavesStatus { get; set; } = new ModbusSlaveStatus[0];
    }

    /// <summary>State of one Modbus slave: it answers (Ok), its answers are faulty (Error); none: not polled.</summary>
    [Flags]
    public enum ModbusSlaveStatus
    {
        Ok = 1,
        Error = 2,
    }
}
