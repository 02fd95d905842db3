/*
 * Edits the settings of an MS SQL Server DbTime storage configuration through a connection control
 * and a time table control. iomax accepts a DBTimeLevelConfiguration only when it targets
 * MsSqlServer with DbTime storage, keeps it in the configuration field and copies its values into
 * both controls. iomay copies the control values back into that same object. The test, table-check
 * and database-list handlers each call iomay first, so they act on what is typed now. ibaby and
 * the handlers read the configuration field, which only iomax sets, so a load must come first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.Utility;

public partial class ibaha : UserControl, ibagl, iomeg, ibagm
{
    /// <summary>
    /// Set by ibat. iomax checks it so it does not request another provider and subscribe a second
    /// LoadingDbNameList handler on later loads.
    /// </summary>
    private bool diagnoseProviderSet;
    #pragma warning disable 0169, 0649
    private System.ComponentModel.IContainer components;
    #pragma warning restore 0169, 0649
    private ibahx timeTableCtrl;
    private qualelia.Controls.SqlServerConnectionCtrl connectionCtrl;
    private DBTimeLevelConfiguration configuration;
    public ibaha()
    {
        this.ibaa();
    }
    public void iomax(object data)
    {
        var config = data as DBTimeLevelConfiguration;
        // Any other object, database type or store type is ignored, and the previous configuration
        // and control values stay in place.
        if (config != null && config.DbType == DBType.MsSqlServer && config.StoreType == DataStoreType.DbTime)
        {
            if (!this.diagnoseProviderSet)
            {
                IArchiverDiagnoseProvider provider = ibagn.Instance.CreateDiagnoseProvider();
                if (provider != null)
                    this.ibat(provider);
            }
            this.configuration = config;
            connectionCtrl.ServerName = this.configuration.DbAddress;
            connectionCtrl.DbName = this.configuration.DbName;
            connectionCtrl.User = this.configuration.DbUser;
            connectionCtrl.Password = this.configuration.DbPassword;
            var sqlConfig = this.configuration.DbExtra as DbMsSqlServerConfiguration;
            if (sqlConfig != null)
            {
                connectionCtrl.CredentialType = sqlConfig.AuthenticationType;
            }
            // Runs the handler directly, so the MS SQL extra settings hold the credential type the
            // control now shows. This does nothing when DbExtra is not a
            // DbMsSqlServerConfiguration.
            OnAuthenticationChanged(null, EventArgs.Empty);
            timeTableCtrl.ibaa(ModifierKeys.HasFlag(Keys.Shift));
            timeTableCtrl.ibaa = this.configuration.TableName;
            // The timebase reaches the control as decimal seconds: a 250 ms TimeSpan becomes 0.25.
            timeTableCtrl.ibaa = (decimal)this.configuration.Timebase.TotalSeconds;
            timeTableCtrl.ibaa = this.configuration.BatchSize;
            timeTableCtrl.ibaa = !this.configuration.Recording.SingleSampleOnSignalChange;
        }
    }
    public void iomay()
    {
        this.configuration.DbAddress = connectionCtrl.ServerName;
        this.configuration.DbName = connectionCtrl.DbName;
        this.configuration.DbUser = connectionCtrl.User;
        this.configuration.DbPassword = connectionCtrl.Password;
        var sqlConfig = this.configuration.DbExtra as DbMsSqlServerConfiguration;
        if (sqlConfig != null)
        {
            sqlConfig.AuthenticationType = connectionCtrl.CredentialType;
        }
        this.configuration.TableName = timeTableCtrl.ibaa;
        // Converts decimal seconds back to ticks at 10,000,000 per second, so 0.25 gives 2,500,000
        // ticks. The cast drops any fraction of a tick.
        this.configuration.Timebase = TimeSpan.FromTicks((long)(timeTableCtrl.ibaa * 10000000));
        this.configuration.BatchSize = timeTableCtrl.ibaa;
    }
    public void ibaby()
    {
        this.Enabled = !this.configuration.Locked;
    }
    private void OnTestConnection(object sender, EventArgs e)
    {
        // Syncing first makes CreateConnectArgs use the current inputs rather than the last loaded
        // values.
        this.iomay();
        try
        {
            IArchiverDiagnoseProvider provider = ibagn.Instance.CreateDiagnoseProvider();
            // Without a provider the test ends silently, with no message.
            if (provider == null)
                return;
            // The wait cursor is disposed when the block exits, also by exception, so it is gone
            // before the catch shows its message box.
            using (new WaitCursor())
            {
                DBConnectArgs connectArgs = this.configuration.CreateConnectArgs();
                DBTablesList tablesList = provider.DoCommandEx(ArchiverDiagCommandType.GetTableNames, connectArgs) as DBTablesList;
                // The null-conditional checks also cover a result that is not a DBTablesList. In
                // that case both branches are skipped and no message appears.
                if (!String.IsNullOrEmpty(tablesList?.ErrorMessage))
                {
                    qualeliaLogger.DebugFormat("Failed to connect to DB at {0}: {1}", this.configuration.DbAddress, tablesList.ErrorMessage);
                    MessageBox.Show(this, tablesList.ErrorMessage, connectionCtrl.TestConnectionButtonText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else if (tablesList?.TableNames != null)
                {
                    // A successful test replaces the table names offered by the time table
                    // control. After an error the earlier names stay.
                    timeTableCtrl.ibaa.Clear();
                    timeTableCtrl.ibaa.AddRange(tablesList.TableNames.ToArray());
                    if (tablesList.ServerVersion == null)
                    {
                        MessageBox.Show(this, ClientResources.ibaei, connectionCtrl.TestConnectionButtonText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format(ClientResources.ibaej, tablesList.ServerVersion), connectionCtrl.TestConnectionButtonText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            qualeliaLogger.DebugFormat("Failed to test connection: {0}", ex);
            MessageBox.Show(this, ex.Message, connectionCtrl.TestConnectionButtonText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
    private void OnTimeTableClick(object sender, EventArgs e)
    {
        this.iomay();
        ibahw.CheckTable(this.configuration, this);
    }
    public void ibat(IArchiverDiagnoseProvider provider)
    {
        this.diagnoseProviderSet = true;
        // Adds the provider's network protocol strings to the server list. A result that is not a
        // string[] arrives as null.
        string[] protocols = provider.DoCommandEx(ArchiverDiagCommandType.GetDBNetworkProtocols, null) as string[];
        connectionCtrl.AddServersToLastUsedList(protocols);
        // The handler captures this provider, so later lookups keep using it. Each lookup syncs
        // the form, builds a DiscoverDatabaseRequest from DbExtra's connection string and timeout,
        // and passes the returned names to the control.
        connectionCtrl.LoadingDbNameList += (sender, e) => 
        {
            iomay();
            var connectionString = this.configuration.DbExtra.GetConnectionString(this.configuration.DbAddress, this.configuration.DbUser, this.configuration.DbPassword);
            var request = new qualelia.DBCloud.Commands.DiscoverDatabaseRequest()
            {
                DbType = this.configuration.DbType,
                ConnectionString = connectionString,
                ConnectionTimeout = this.configuration.DbExtra.ConnectionTimeout
            };
            string[] record = provider.DoCommandEx(ArchiverDiagCommandType.GetDatabaseNames, request) as string[];
            connectionCtrl.AddDbs(record);
        };
    }
    /// <summary>
    /// Has no body, so calls have no effect in this control.
    /// </summary>
    public void ibau(string text, int value, object[] args)
    {
    }
    private void OnAuthenticationChanged(object sender, EventArgs e)
    {
        // Only MS SQL extra settings carry a credential type. Any other DbExtra is left as it is.
        DbMsSqlServerConfiguration sqlConfig = this.configuration.DbExtra as DbMsSqlServerConfiguration;
        if (sqlConfig != null)
        {
            sqlConfig.AuthenticationType = connectionCtrl.CredentialType;
        }
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }
}
