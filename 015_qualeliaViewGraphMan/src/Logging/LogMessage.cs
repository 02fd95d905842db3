/*
 * Immutable log entry that holds a severity level, its text, and the local time at which the entry
 * was created.
 */
using System.Reflection;

namespace qualelia.View.GraphMan.Logging
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    class LogMessage
    {
        private qualelia.Logging.Level messageType;
        private string message;

        private System.DateTime time; 


        public LogMessage(qualelia.Logging.Level msgType, string msg)
        {
            messageType = msgType;
            message = msg;
            time = System.DateTime.Now;
        }

        public qualelia.Logging.Level MessageType
        {
            get { return messageType; }
        }

        public string Message
        {
            get { return message; }
        }

        public System.DateTime Timestamp
        {
            get { return time; }
        }
    }
}
