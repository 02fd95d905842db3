// Stand-in for Belikov.GenuineChannels' OperationException and its message localization.
using System;
using System.Runtime.Serialization;

namespace Belikov.GenuineChannels
{
    /// <summary>A remote call failed in the channel (host unreachable, connection lost, time-out), not in the called object.</summary>
    [Serializable]
    public class OperationException : Exception
    {
        internal OperationException(string key, string defaultText, Exception innerException, params object[] arguments)
            : base(Exceptions.GenuineExceptions.Text(key, defaultText, arguments), innerException)
        {
        }

        protected OperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

namespace Belikov.GenuineChannels.Exceptions
{
    public interface IGenuineExceptionLocalizer
    {
        /// <summary>The text for the key, or null to keep the channel's own text.</summary>
        string Localize(string key, params object[] arguments);
    }

    public static class GenuineExceptions
    {
        public static IGenuineExceptionLocalizer IGenuineExceptionLocalizer { get; set; }

        internal static string Text(string key, string defaultText, object[] arguments)
        {
            IGenuineExceptionLocalizer localizer = IGenuineExceptionLocalizer;
            string text = localizer == null ? null : localizer.Localize(key, arguments);
            return text ?? string.Format(defaultText, arguments);
        }
    }
}
