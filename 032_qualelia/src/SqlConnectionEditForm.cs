// The add/edit database connection dialog (qualelia/Server/Archiver/iomabv.cs) under the names the SQL database
// interface page's connection list (SqlConnectionsControl) gives it: EditMode is IsEdit, Connection its
// Configuration, LoadConnection its LoadConfiguration.
global using SqlConnectionEditForm = qualelia.Server.Archiver.iomabv;
using qualelia.Server.Archiver;

public static class SqlConnectionEditFormCalls
{
    extension(iomabv form)
    {
        public bool EditMode { get => form.IsEdit; set => form.IsEdit = value; }

        public BaseDbSpecificConfiguration Connection { get => form.Configuration; set => form.Configuration = value; }

        public void LoadConnection() => form.LoadConfiguration();
    }
}
