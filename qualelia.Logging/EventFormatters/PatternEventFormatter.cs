using System.Text;

namespace qualelia.Logging.EventFormatters
{
    /// <summary>
    /// Formats an event from a pattern with the fields {ts} (time stamp), {ln} (level name),
    /// {ti} (thread id), {tn} (thread name) and {msg} (message). Without context the thread fields are empty.
    /// </summary>
    public class PatternEventFormatter
    {
        public PatternEventFormatter(string pattern)
        {
            Pattern = pattern;
        }

        public string Pattern { get; }

        public string Format(Event e, bool withContext)
        {
            return new StringBuilder(Pattern)
                .Replace("{ts}", e.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff"))
                .Replace("{ln}", e.Level.Name)
                .Replace("{ti}", withContext ? e.ThreadId.ToString() : string.Empty)
                .Replace("{tn}", withContext ? e.ThreadName : string.Empty)
                .Replace("{msg}", e.Message)
                .ToString();
        }
    }
}
