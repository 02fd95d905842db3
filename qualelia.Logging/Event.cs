using System;
using System.Threading;

namespace qualelia.Logging
{
    /// <summary>One logged message with its level, time and the thread that logged it.</summary>
    public class Event
    {
        public Event(Level level, string message)
        {
            Level = level;
            Message = message;
            Timestamp = DateTime.Now;
            ThreadId = Thread.CurrentThread.ManagedThreadId;
            ThreadName = Thread.CurrentThread.Name ?? string.Empty;
        }

        public Level Level { get; }

        public string Message { get; }

        public DateTime Timestamp { get; }

        public int ThreadId { get; }

        public string ThreadName { get; }
    }
}
