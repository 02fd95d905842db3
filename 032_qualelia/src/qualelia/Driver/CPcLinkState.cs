using System;

namespace qualelia.Driver
{
    /// <summary>
    /// The state of a PcLink card as the server reports it (DiagnoseRequestType.PcLinkState): the card's id, the
    /// firmware loaded and whether it runs, the firmware files the server offers, and the card's drop number and
    /// drop depth (0: passive).
    /// </summary>
    [Serializable]
    public class CPcLinkState
    {
        public uint CardId { get; set; }
        public string Firmware { get; set; } = "";
        public bool IsLoaded { get; set; }
        public string[] AvailableFirmware { get; set; } = new string[0];
        public int DropNr { get; set; }
        public int DropDepth { get; set; }
    }
}
