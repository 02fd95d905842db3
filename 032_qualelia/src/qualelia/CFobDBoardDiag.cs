using System;

namespace qualelia
{
    /// <summary>
    /// Diagnose data of a FobD board (DiagnoseRequestType.FobDBoardDiag) as the FobD board page (iomaij) shows it:
    /// board and FPGA versions, whether the gold (fallback) FPGA image is active, the board clock (0.1 µs), the
    /// PCI bridge text (null: none), the FPGA type the firmware dialog is given and whether the board's hardware key
    /// failed (the firmware tab then shows a hardware error).
    /// </summary>
    [Serializable]
    public class CFobDBoardDiag
    {
        public string BoardVersion { get; set; }
        public string FPGAVersion { get; set; }
        public bool IsGold { get; set; }
        public uint BoardClk { get; set; }
        public string BridgeInfo { get; set; }
        public int FPGAType { get; set; }
        public bool HwKeyError { get; set; }
    }
}
