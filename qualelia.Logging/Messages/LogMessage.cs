using System;

namespace qualelia.Logging.Messages
{
    /// <summary>Builds a message text from a format and its arguments.</summary>
    public static class LogMessage
    {
        /// <summary>
        /// The formatted text; a message whose format does not fit its arguments (callers often pass a
        /// finished text that holds braces) is logged as it is, followed by its arguments.
        /// </summary>
        public static string Format(string format, object[] args)
        {
            if (args == null || args.Length == 0)
                return format;
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format + " " + string.Join(", ", args);
            }
        }
    }
}
