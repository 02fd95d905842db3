using System;
using System.Collections.Generic;

namespace qualelia
{
    /// <summary>The server's event history, oldest event first.</summary>
    [Serializable]
    public class qualeliaEventCollection : List<qualeliaEvent>
    {
        public qualeliaEventCollection()
        {
        }

        public qualeliaEventCollection(IEnumerable<qualeliaEvent> events) : base(events)
        {
        }
    }

    /// <summary>A message the server logged, sent to the clients that advised MessageLogged.</summary>
    [Serializable]
    public class MessageLoggedEventArgs : EventArgs
    {
        public qualeliaEvent Event;

        public MessageLoggedEventArgs(qualeliaEvent ev)
        {
            Event = ev;
        }
    }
}
