using System;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// Topic check result
    /// </summary>
	[Serializable]
    public class KafkaTopicsCheckResult
    {
        /// <summary>
        /// Result of the check
        /// </summary>
        public KafkaTopicsCheckResultStatus Status;
        /// <summary>
        /// Error message if an error occured
        /// </summary>
        public string ErrorMsg;

        /// <summary>
        /// List of missing topics
        /// </summary>
        public string[] MissingTopics;
    }
}
