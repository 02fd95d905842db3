/*
 * Routes diagnostic messages to the delegate stored in the static LogAction, and when none is set
 * each overload returns without formatting, so the message is dropped.
 */
using System;

namespace qualelia.DBCloud
{
    public static class DBLogger
    {
        public static Action<string> LogAction;

        public static void Log(string msg)
        {
            if (LogAction != null)
                LogAction(msg);
        }

        public static void Log(string msg, object o1)
        {
            if (LogAction != null)
                LogAction(String.Format(msg, o1));
        }

        public static void Log(string msg, object o1, object o2)
        {
            if (LogAction != null)
                LogAction(String.Format(msg, o1, o2));
        }

        public static void Log(string msg, object o1, object o2, object o3)
        {
            if (LogAction != null)
                LogAction(String.Format(msg, o1, o2, o3));
        }

        /// <summary>
        /// If the format string has more placeholders than the supplied arguments, String.Format
        /// throws here.
        /// </summary>
        public static void Log(string msg, params object[] args)
        {
            if (LogAction != null)
                LogAction(String.Format(msg, args));
        }
    }
}
