using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A subslot served by a PROFINET AR: slot and subslot number, module and submodule id, the
    /// properties bits (0x01/0x08 input, 0x02/0x10 output, 0x04 shared) and the length and offsets of
    /// its data and consumer status in the input and output frames.
    /// </summary>
    [Serializable]
    public class CPNSubSlotInfo
    {
        public ushort SlotNr { get; set; }
        public ushort SubSlotNr { get; set; }
        public uint ModId { get; set; }
        public uint SubModId { get; set; }
        public ushort Props { get; set; }
        public ushort LengthIn { get; set; }
        public ushort LengthOut { get; set; }
        public ushort OffsetIn { get; set; }
        public ushort OffsetInCS { get; set; }
        public ushort OffsetOut { get; set; }
        public ushort OffsetOutCS { get; set; }
    }
}
