/*
 * Sends each message to the global qualelia logger and also to a bounded LogMessageCollection that
 * the GUI shows. Additions to the collection are posted to the SynchronizationContext that was
 * captured at construction. The collection and its ListChanged events are therefore touched only
 * on that thread, whichever thread calls Log. The LogFormat overloads format the text and then
 * pass it to Log.
 */
using System.Threading;

namespace qualelia.View.GraphMan.Logging
{
    class Logger
    {
        private LogMessageCollection messages;
        private SynchronizationContext guiThread;
        public bool ShowDebugMessages;

        public Logger(int maxSize)
        {
            messages = new LogMessageCollection(maxSize);
            // Captures the context of the constructing thread, so the Logger must be created on
            // the GUI thread.
            guiThread = SynchronizationContext.Current;
        }

        public LogMessageCollection Messages
        {
            get { return messages; }
        }

        public void Log(qualelia.Logging.Level msgType, string message)
        {
            qualelia.Logging.qualeliaLogger.LogFormat(msgType, "OfflineTrend: {0}", message);

            try
            {
                LogMessage logMessage = new LogMessage(msgType, message);
                // Post is asynchronous, so the message shows up in Messages later, not when Log
                // returns.
                guiThread.Post(delegate(object o)
                {
                    this.messages.Add(o as LogMessage);
                }, logMessage);
            }
            catch (System.Exception exc)
            {
                // If posting fails, the message has still reached the global logger, and the
                // failure is recorded there as well.
                qualelia.Logging.qualeliaLogger.LogFormat(qualelia.Logging.Level.Exception, "Failed to log message on GUI thread: {0}", exc.Message);
            }
        }

        public void LogFormat(qualelia.Logging.Level msgType, string message, object obj1)
        {
            // The formatting happens outside Log's try block, so a bad format string throws to the
            // caller.
            Log(msgType, string.Format(message, obj1));
        }

        public void LogFormat(qualelia.Logging.Level msgType, string message, object obj1, object obj2)
        {
            Log(msgType, string.Format(message, obj1, obj2));
        }

        public void LogFormat(qualelia.Logging.Level msgType, string message, object obj1, object obj2, object obj3)
        {
            Log(msgType, string.Format(message, obj1, obj2, obj3));
        }

        public void LogFormat(qualelia.Logging.Level msgType, string message, params object[] objs)
        {
            Log(msgType, string.Format(message, objs));
        }
    }
}
