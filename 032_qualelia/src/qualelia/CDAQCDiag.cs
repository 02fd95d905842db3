using System;

namespace qualelia
{
    /// <summary>
    /// Diagnose data of a DAQ box (the latest diagnose the DAQ box page (iomagi) requests): its hex switch, temperature,
    /// system LEDs (run, PDA, error: lit or not) and user LEDs (licence, data, PDA2, PDA1: their colour index).
    /// </summary>
    [Serializable]
    public class CDAQCDiag
    {
        public byte HexSwitch { get; set; }
        public float Temperature { get; set; }
        public bool SysLED_Run { get; set; }
        public bool SysLED_PDA { get; set; }
        public bool SysLED_Error { get; set; }
        public int UserLED_Lic { get; set; }
        public int UserLED_Dat { get; set; }
        public int UserLED_PDA2 { get; set; }
        public int UserLED_PDA1 { get; set; }
    }
}
