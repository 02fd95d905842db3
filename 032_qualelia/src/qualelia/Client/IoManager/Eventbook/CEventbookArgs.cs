using System;

namespace qualelia.Client.IoManager.Eventbook
{
    /// <summary>Which entries to read (DiagCommandType.GetEventbookEntries): those of the eventbook at the address newer than the timestamp (0: all).</summary>
    [Serializable]
    public class CEventbookArgs
    {
        public CEventbookArgs(string address, long lastTimestamp)
        {
            Address = address;
            LastTimestamp = lastTimestamp;
        }

        public string Address { get; }
        public long LastTimestamp { get; }
    }
}
