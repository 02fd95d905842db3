/*
 * Keeps recent non-debug log events in memory for display. GridLogger receives each event through
 * Write, copies its level ID, timestamp and message into a read-only LogEntry, and trims the
 * oldest entries to the size cap. It then raises ItemAdded, and callers read the live list through
 * Entries.
 */
using System;
using System.Collections.Generic;
using qualelia.Logging;
using qualelia.Logging.Loggers;

namespace qualelia.S7AnaProxy
{
    public class LogEntry
    {
        private int type;
        private DateTime stamp;
        private string message;

        public LogEntry(int type, DateTime stamp, string message)
        {
            this.type = type;
            this.stamp = stamp;
            this.message = message;
        }

        public int Type
        {
            get { return type; }
        }

        public DateTime Stamp
        {
            get { return stamp; }
        }

        public string Message
        {
            get { return message; }
        }
    }

    public class GridLogger : Logger
    {
        List<LogEntry> logList;
        int maxSize;

        public event EventHandler ItemAdded;

        public GridLogger(int maxSize)
        {
            logList = new List<LogEntry>();
            this.maxSize = maxSize;
        }

        /// <summary>
        /// Returns the list itself, not a copy, so readers see later additions and trims.
        /// </summary>
        public List<LogEntry> Entries
        {
            get { return logList; }
        }

        /// <summary>
        /// Debug events are dropped here. With maxSize 50, the 51st add gives nDelete 1 and removes
        /// index 0, so the list keeps the newest 50 in arrival order.
        /// </summary>
        protected override void Write(Event e)
        {
            if (e.Level == Level.Debug)
                return;

            logList.Add(new LogEntry(e.Level.ID, e.Timestamp, e.Message));

            int nDelete = logList.Count - maxSize;
            if (nDelete > 0)
                logList.RemoveRange(0, nDelete);

            if (ItemAdded != null)
                ItemAdded.Invoke(null, EventArgs.Empty);
        }
    }
}
