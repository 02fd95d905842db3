using System;

namespace qualelia.Driver
{
    /// <summary>What the server needs to load a PcLink card's firmware (DiagCommandType.LoadPcLinkFirmware): the card's interface number, the firmware, the drop number and drop depth it starts with.</summary>
    [Serializable]
    public class CPcLinkFWArgs
    {
        public CPcLinkFWArgs(int interfaceNr, string firmware, int dropNr, int dropDepth)
        {
            InterfaceNr = interfaceNr;
            Firmware = firmware;
            DropNr = dropNr;
            DropDepth = dropDepth;
        }

        public int InterfaceNr { get; }
        public string Firmware { get; }
        public int DropNr { get; }
        public int DropDepth { get; }
    }
}
