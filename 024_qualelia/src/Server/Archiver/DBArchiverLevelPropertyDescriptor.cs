using System;
using System.Collections.Generic;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// arguments describing a connection with a database
    /// </summary>
    [Serializable]
    public class DBConnectArgs
    {
        //Constructors
        public DBConnectArgs()
        { }

        /// <summary>
        /// Data store type of the level this connection belongs to.
        /// </summary>
        public DataStoreType StoreType;

        /// <summary>
        /// the type of the database
        /// </summary>
        public DBType DbType;
        /// <summary>
        /// the connection string
        /// </summary>
        public string ConnectionString;

        /// <summary>
        /// Timeout used when opening the connection.
        /// </summary>
        public int ConnectionTimeout;
    }

    /// <summary>
    /// Describes the tables of a database
    /// </summary>
    [Serializable]
    public class DBTablesList
    {
        /// <summary>
        /// Set by the error constructor; TableNames then stays null.
        /// </summary>
        public string ErrorMessage;
        public List<string> TableNames;
        public string ServerVersion;

        public DBTablesList()
        {
            TableNames = new List<string>();
        }

        /// <summary>
        /// Leaves TableNames null, so readers must check ErrorMessage before using the list.
        /// </summary>
        public DBTablesList(string error)
        {
            ErrorMessage = error;
        }
    }
}
