using System;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// A database panel that lists the databases of its server: it asks for them
    /// (ConnectionDataChanged) and the connection dialog hands the names found back (UpdateDatabases).
    /// </summary>
    public interface IDriveByDb
    {
        event EventHandler ConnectionDataChanged;

        void UpdateDatabases(string[] databases);
    }
}
