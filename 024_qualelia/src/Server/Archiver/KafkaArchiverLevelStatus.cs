using System;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// minimal status for kafka archiver levels (storage types KafkaHistorical and KafkaTime)
    /// </summary>
    [Serializable]
    public class KafkaArchiverLevelStatus
    {
        /// <summary>Gets or sets the dataStoreType of the archiver level.</summary>
        public DataStoreType DataStoreType;

        /// <summary>Gets or sets the active flag of the archiver level.</summary>
        public bool Active;

        /// <summary>Gets or sets the name of the archiver level.</summary>
        public string Name;

        /// <summary>Gets or sets the unconditional start flag status of the archiver level.</summary>
        public bool UnconditionalStart;

        /// <summary>Gets or sets the cluster address of the archiver level.</summary>
        public string ClusterAddress;

        /// <summary>Gets or sets the record status of the archiver level.</summary>
        public ArchiverFileStatusEnum RecordingStatus;

        /// <summary>Gets or sets the recorded time of the current archiver file.</summary>
        public TimeSpan RecordedTime;

        /// <summary>Gets or sets the connection status of the archiver level.</summary>
        public bool Connected;

        /// <summary>Gets or sets the data write speed of the archiver level.</summary>
        public float ActWriteSpeed;

        /// <summary>Gets or sets the error message of the archiver level.</summary>
        public string ErrorMsg;
    }
}
