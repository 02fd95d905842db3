/*
 * Static entry points that forward to the one Logger set on the class. Every overload ends in
 * Log(Level, string), which does nothing while Logger is null.
 */
using System;
using qualelia.Logging.Messages;

namespace qualelia.Logging
{
    /// <summary>The process-wide log. Without a Logger set every call does nothing.</summary>
    public static class qualeliaLogger
    {
        public static Logger Logger { get; set; }

        public static void Log(Level level, string message)
        {
            Logger?.Log(level, message);
        }

        public static void Log(string message)
        {
            Log(Level.Info, message);
        }

        public static void Log(Exception ex)
        {
            Log(Level.Exception, ex.ToString());
        }

        public static void Log(Exception ex, string message)
        {
            // The exception's full text follows the message after a colon and a space.
            Log(Level.Exception, message + ": " + ex);
        }

        public static void Log(string message, Exception ex)
        {
            Log(ex, message);
        }

        public static void LogFormat(Level level, string format, params object[] args)
        {
            // Checked first so no text is built when nothing is logged; LogMessage.Format falls
            // back to the raw format plus its arguments when they do not fit.
            if (Logger != null)
                Log(level, LogMessage.Format(format, args));
        }

        public static void DebugFormat(string format, params object[] args)
        {
            LogFormat(Level.Debug, format, args);
        }
    }
}
