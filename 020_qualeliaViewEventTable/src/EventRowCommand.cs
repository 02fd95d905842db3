using System;
using System.Collections.Generic;
using qualelia.Client.View;

namespace qualelia.View.EventTable
{
    /// <summary>
    /// The event of a table row, sent to linked views on a row command or an auto-triggered rule. It is also a
    /// time stamp: views taking stamp commands (the rules' view tree filters on them) or event rows get it.
    /// </summary>
    public class EventRowCommand : IViewCommand
    {
        /// <summary>A signal the receiving trend view shows: graph and y axis it goes to.</summary>
        public class TrendSignal
        {
            public string SignalId;
            public int GraphIndex;
            public int YAxisIndex;
            public string YAxisConfig;
        }

        public ViewCommandType Type { get { return ViewCommandType.EventRow | ViewCommandType.Stamp; } }

        public string Server, Store, Folder, Id;
        public string Name, Comment1, Comment2;
        public string Message;
        public DateTime Stamp;
        public bool Ack, TriggerIn, TriggerOut;
        public int Priority;
        public string[] Texts;
        public float[] Floats;
        /// <summary>Time the receiving view shows before and after the stamp; zero leaves its own span.</summary>
        public TimeSpan PreSpanX, PostSpanX;
        /// <summary>Null when the event's signal asks for no trend signals.</summary>
        public List<TrendSignal> TrendSignals;
    }
}
