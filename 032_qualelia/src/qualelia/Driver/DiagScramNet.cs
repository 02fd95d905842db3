using System;

namespace qualelia.Driver
{
    /// <summary>The state of a Scramnet card's network as the server reports it (DiagnoseRequestType.ScramNetDiag): the card's node id, the number of nodes in the ring, the error indicator bits and a counter that shows the card is alive.</summary>
    [Serializable]
    public class DiagScramNet
    {
        public uint NodeId { get; set; }
        public uint NodeCount { get; set; }
        public uint ErrorIndicators { get; set; }
        public uint LifeCounter { get; set; }
    }
}
