using System;

namespace qualelia.Driver
{
    /// <summary>
    /// Status of a DGM200P card (DiagnoseRequestType.Dgm200PDiag) as its diagnostic page (iomis) shows it:
    /// the status/control word (one flag a bit), the microsecond counter, the interrupt request and mask word,
    /// the port number (four characters, the high byte first), the largest message, the controller load and the
    /// software (ANSI text) and hardware version bytes (byte 1 major, byte 0 minor).
    /// </summary>
    [Serializable]
    public class DiagDgm200P
    {
        public uint StatusControl { get; set; }
        public uint UsCounter { get; set; }
        public uint IntReq_IntMask { get; set; }
        public uint PortNumber { get; set; }
        public uint MaxMessageLength { get; set; }
        public uint UcLoad { get; set; }
        public byte[] SoftwareVersion { get; set; } = new byte[0];
        public byte[] HardwareVersion { get; set; } = new byte[2];
    }
}
