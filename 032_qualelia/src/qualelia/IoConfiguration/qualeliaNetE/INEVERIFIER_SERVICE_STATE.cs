using System;

namespace qualelia.IoConfiguration.qualeliaNetE
{
    /// <summary>
    /// The state of one licence verifier service of a qualeliaNetE device, the second answer of the
    /// device diagnostics panel's requests when its licence debug box is on: its own and its
    /// destination's service id, its state, its credit, the op code it handles, whether it is
    /// offline, its service counters (INEVERIFIER_SERVICECOUNT) and per op code (4) the requests
    /// and responses in all and since the last entrance and the responses lost in sequence.
    /// </summary>
    [Serializable]
    public class INEVERIFIER_SERVICE_STATE
    {
        [Serializable]
        public class OpcodeState
        {
            public ulong Requests;
            public ulong Responses;
            public ulong Req;
            public ulong Resp;
            public ulong LostInSeq;
        }

        public uint OwnSrvId;
        public uint DestSrvId;
        public int State;
        public long Credit;
        public uint CurrOpcode;
        public uint Offline;
        public uint[] Counters = new uint[Enum.GetValues(typeof(INEVERIFIER_SERVICECOUNT)).Length];
        public OpcodeState[] Opcode = { new OpcodeState(), new OpcodeState(), new OpcodeState(), new OpcodeState() };
    }
}
