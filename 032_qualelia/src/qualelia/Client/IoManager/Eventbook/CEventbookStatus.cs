using System;

namespace qualelia.Client.IoManager.Eventbook
{
    /// <summary>State of an eventbook of the server (DiagnoseRequestType.EventbookStatus): its address, state and the timestamp of its newest entry.</summary>
    [Serializable]
    public class CEventbookStatus
    {
        public string Address { get; set; }
        public iocuu State { get; set; }
        public long LastTimestamp { get; set; }
    }
}
