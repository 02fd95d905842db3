using System;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// holds the status of an archiver level
    /// </summary>
    [Serializable]
    public class DBArchiverLevelStatus
    {
        public DBArchiverLevelStatus()
        { }

        #region old members
        /// <summary>
        /// Kept so older status consumers can still read these fields.
        /// </summary>
        public DataStoreType DataStoreType;
        public bool Active;
        #endregion

        public string Name;
        public bool UnconditionalStart;

        public DBType DbType;
        /// <summary>
        /// the database connection string
        /// </summary>
        public string DbAddress;
        /// <summary>
        /// the table in the database for extern levels
        /// </summary>
        public string DbTable;

        /// <summary>
        /// tells the status of the level (Recording, Triggering, etc)
        /// </summary>
        public ArchiverFileStatusEnum RecordingStatus;

        /// <summary>
        /// the time in the currently recorded dat file
        /// </summary>
        public TimeSpan RecordedTime;
        /// <summary>
        /// Whether the level currently has a connection to its store.
        /// </summary>
        public bool Connected;

        /// <summary>
        /// Current write rate of the level.
        /// </summary>
        public float ActWriteSpeed;

        public string ErrorMsg;
    }
}
