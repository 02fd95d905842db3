using qualelia.IoConfiguration;

namespace qualelia.Plugins
{
    /// <summary>
    /// The diagnose panel of the SQL database interface page: the SQL statistics grid (SqlDiagnoseControl, the
    /// SQL modules' statements, rows and response times), asked for by the main window; Configuration is the
    /// interface the page shows, whose options the page writes back through it.
    /// </summary>
    public class DiagnoseControl : qualelia.Client.IoManager.SqlDiagnoseControl
    {
        public DiagnoseControl()
        {
            mainForm = iomjp.ape;
        }

        public SqlDatabaseConfiguration Configuration { get; set; }

        public void AddDiagnoseEntry(string key, int request, object[] results) => UpdateDiagnoseInfo(key, request, results);
    }
}
