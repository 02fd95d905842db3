using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Diagnostics of a Modbus master connection; times in ms, a minimum never measured stays at int.MinValue.</summary>
    [Serializable]
    public class CModbusMasterConnectionDiag
    {
        public string Name { get; set; }
        public bool Connected { get; set; }
        public uint ReadErrors { get; set; }
        public int MsgPerCycle { get; set; }
        public int UpdateTime { get; set; }
        public int ActCycle { get; set; }
        public int AvgCycle { get; set; }
        public int MinCycle { get; set; } = int.MinValue;
        public int MaxCycle { get; set; }
    }
}
