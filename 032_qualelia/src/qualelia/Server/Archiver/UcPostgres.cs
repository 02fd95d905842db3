using System;
using qualelia.Client;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// The PostgreSQL page of the connection dialog (iomabv): the PostgreSQL connection panel under
    /// the names the dialog uses; opening its database list asks the dialog for the server's databases.
    /// </summary>
    public class UcPostgres : PostgresConnectionCtrl, UiAdapter, IDriveByDb
    {
        public string IP { get => Address; set => Address = value; }

        public string TxtName { get => DatabaseName; set => DatabaseName = value; }

        public string TxtUserName { get => DBUser; set => DBUser = value; }

        public string TxtPassword { get => DBPassword; set => DBPassword = value; }

        public event EventHandler TestConnectionRequested { add => TestConnectionClicked += value; remove => TestConnectionClicked -= value; }

        public event EventHandler ConnectionNameChanged { add => ConnectionChanged += value; remove => ConnectionChanged -= value; }

        public string DefaultConnectionName => Connection;

        public string ButtonText => TestConnectionButtonLabel;

        public event EventHandler ConnectionDataChanged { add => DropDown += value; remove => DropDown -= value; }

        public void UpdateDatabases(string[] databases) => SetDbNames(databases);
    }
}
