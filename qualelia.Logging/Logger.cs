using System;
using System.Collections.Generic;
using System.Threading;
using qualelia.Logging.EventFormatters;
using qualelia.Logging.Loggers;

namespace qualelia.Logging
{
    /// <summary>
    /// Base of all loggers. Events below Level are dropped. With buffering enabled, events are kept
    /// until BufferSize of them are waiting, AutoFlushInterval milliseconds have passed, or the logger
    /// is closed; without it each event is written at once. IsContextEnabled adds the thread to the text.
    /// </summary>
    public abstract class Logger
    {
        private readonly List<Event> buffer = new List<Event>();
        private readonly object sync = new object();
        private Timer flushTimer;

        public Level Level { get; set; } = Level.All;

        public bool IsBufferingEnabled { get; set; }

        public bool IsContextEnabled { get; set; }

        public int BufferSize { get; set; } = 100;

        /// <summary>Milliseconds between automatic flushes of the buffer; 0 switches them off.</summary>
        public int AutoFlushInterval { get; set; }

        public PatternEventFormatter EventFormatter { get; set; } = new PatternEventFormatter("{ts} [{ln}] {msg}");

        public static FileLogger CreateFileLogger(string path, string pattern)
        {
            return new FileLogger(path) { EventFormatter = new PatternEventFormatter(pattern) };
        }

        public static Logger CreateCompositeLogger(params Logger[] loggers)
        {
            return new CompositeLogger(loggers);
        }

        public virtual void Open()
        {
            if (IsBufferingEnabled && AutoFlushInterval > 0)
                flushTimer = new Timer(_ => Flush(), null, AutoFlushInterval, AutoFlushInterval);
        }

        public virtual void Close()
        {
            flushTimer?.Dispose();
            flushTimer = null;
            Flush();
        }

        public void Log(Level level, string message)
        {
            Log(new Event(level, message));
        }

        public void Log(Exception ex)
        {
            Log(Level.Exception, ex.ToString());
        }

        public virtual void Log(Event e)
        {
            if (e.Level.ID < Level.ID)
                return;
            if (!IsBufferingEnabled)
            {
                lock (sync)
                    Write(e);
                return;
            }
            bool full;
            lock (sync)
            {
                buffer.Add(e);
                full = buffer.Count >= BufferSize;
            }
            if (full)
                Flush();
        }

        public void Flush()
        {
            lock (sync)
            {
                foreach (Event e in buffer)
                    Write(e);
                buffer.Clear();
                FlushOutput();
            }
        }

        /// <summary>The event's text as the formatter makes it.</summary>
        protected string Format(Event e)
        {
            return EventFormatter.Format(e, IsContextEnabled);
        }

        protected abstract void Write(Event e);

        protected virtual void FlushOutput()
        {
        }
    }
}
