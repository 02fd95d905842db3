/*
 * Edits the settings of a MySQL DbTime storage configuration, using the connection control and
 * time table control that InitializeComponent creates and wires. iomax accepts a
 * DBTimeLevelConfiguration only for MySql with DbTime storage. It copies address, database,
 * credentials, port and table settings into the controls, and iomay writes them back into the same
 * object. The test-connection, table-check and catalog-lookup handlers each call iomay first.
 * ibaby and the handlers read the configuration field, which only iomax sets, so a load has to
 * come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.Utility;

public partial class ibahb : UserControl, ibagl, iomeg, ibagm
{
    /// <summary>
    /// True once ibat has run. iomax checks it before asking for a provider.
    /// </summary>
    private bool diagnoseProviderSet;
    #pragma warning disable 0169, 0649
    private System.ComponentModel.IContainer components;
    #pragma warning restore 0169, 0649
    private iomdb connectionCtrl;
    private DBTimeLevelConfiguration configuration;
    private ibahx timeTableCtrl;
    public ibahb()
    {
        this.InitializeComponent();
    }
    public void iomax(object data)
    {
        var config = data as DBTimeLevelConfiguration;
        // Other objects, database types or store types leave the form and the stored configuration
        // untouched.
        if (config != null && config.DbType == DBType.MySql && config.StoreType == DataStoreType.DbTime)
        {
            // The provider is fetched on MySQL loads until one is found; the flag stops the lookup
            // handler being attached twice.
            if (!this.diagnoseProviderSet)
            {
                IArchiverDiagnoseProvider provider = ibagn.Instance.CreateDiagnoseProvider();
                if (provider != null)
                    this.ibat(provider);
            }
            this.configuration = config;
            this.connectionCtrl.ServerAddress = this.configuration.DbAddress;
            this.connectionCtrl.DatabaseName = this.configuration.DbName;
            this.connectionCtrl.UserName = this.configuration.DbUser;
            this.connectionCtrl.Password = this.configuration.DbPassword;
            var mysqlConfig = this.configuration.DbExtra as DbMysqlConfiguration;
            // The port is loaded only when DbExtra holds MySQL settings. Otherwise the control
            // keeps its current port, which is 3306 after InitializeComponent.
            if (mysqlConfig != null)
                this.connectionCtrl.Port = mysqlConfig.Port;
            this.timeTableCtrl.ibaa(ModifierKeys.HasFlag(Keys.Shift));
            this.timeTableCtrl.ibaa = this.configuration.TableName;
            this.timeTableCtrl.ibaa = (decimal)this.configuration.Timebase.TotalSeconds;
            this.timeTableCtrl.ibaa = this.configuration.BatchSize;
            this.timeTableCtrl.ibaa = !this.configuration.Recording.SingleSampleOnSignalChange;
        }
    }
    public void iomay()
    {
        this.configuration.DbAddress = this.connectionCtrl.ServerAddress;
        this.configuration.DbName = this.connectionCtrl.DatabaseName;
        this.configuration.DbUser = this.connectionCtrl.UserName;
        this.configuration.DbPassword = this.connectionCtrl.Password;
        var mysqlConfig = this.configuration.DbExtra as DbMysqlConfiguration;
        if (mysqlConfig != null)
            mysqlConfig.Port = this.connectionCtrl.Port;
        this.configuration.TableName = this.timeTableCtrl.ibaa;
        // Decimal seconds times 10,000,000 gives ticks, so 2 s becomes 20,000,000. The cast
        // truncates fractions of a tick.
        this.configuration.Timebase = TimeSpan.FromTicks((long)(this.timeTableCtrl.ibaa * 10000000));
        this.configuration.BatchSize = this.timeTableCtrl.ibaa;
    }
    public void ibaby()
    {
        this.Enabled = !this.configuration.Locked;
    }
    private void OnTestConnection(object sender, EventArgs e)
    {
        // Syncing before the test means CreateConnectArgs sees the current inputs.
        this.iomay();
        try
        {
            IArchiverDiagnoseProvider provider = ibagn.Instance.CreateDiagnoseProvider();
            if (provider == null)
                return;
            // The cursor is restored on leaving the block, before any exception reaches the catch.
            using (new WaitCursor())
            {
                DBConnectArgs connectArgs = this.configuration.CreateConnectArgs();
                DBTablesList tablesList = provider.DoCommandEx(ArchiverDiagCommandType.GetTableNames, connectArgs) as DBTablesList;
                // A null result, whether from the provider or a failed cast, skips both branches
                // and shows nothing.
                if (!String.IsNullOrEmpty(tablesList?.ErrorMessage))
                {
                    qualeliaLogger.DebugFormat("Failed to connect to DB at {0}: {1}", this.configuration.DbAddress, tablesList.ErrorMessage);
                    MessageBox.Show(this, tablesList.ErrorMessage, this.connectionCtrl.TestConnectionText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else if (tablesList?.TableNames != null)
                {
                    // The table list is replaced only on success, so after an error it keeps the
                    // earlier names.
                    this.timeTableCtrl.ibaa.Clear();
                    this.timeTableCtrl.ibaa.AddRange(tablesList.TableNames.ToArray());
                    if (tablesList.ServerVersion == null)
                    {
                        MessageBox.Show(this, qualelia.Client.ClientResources.ibaei, this.connectionCtrl.TestConnectionText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format(qualelia.Client.ClientResources.ibaej, tablesList.ServerVersion), this.connectionCtrl.TestConnectionText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            qualeliaLogger.DebugFormat("Failed to test connection: {0}", ex);
            MessageBox.Show(this, ex.Message, this.connectionCtrl.TestConnectionText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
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
        // The lambda keeps the provider passed in and runs on every UpdateCatalogs event. It syncs
        // the form, builds a connection string from DbExtra, and hands the returned database names
        // to the connection control. Those names are null when the result is not a string[].
        this.connectionCtrl.UpdateCatalogs += (sender, e) => 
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
            connectionCtrl.SetDatabaseNames(record);
        };
    }
    /// <summary>
    /// Has no body, so the call does nothing here.
    /// </summary>
    public void ibau(string text, int value, object[] args)
    {
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }
    /// <summary>
    /// Creates both child controls and gives them their starting values, including 3306, MySQL's
    /// default port, and a time table value of 1. It hooks TestConnectionClicked to
    /// OnTestConnection and the time table event to OnTimeTableClick. SuspendLayout and
    /// ResumeLayout(false) hold off layout while the properties are set.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibahb));
        this.connectionCtrl = new iomdb();
        this.timeTableCtrl = new ibahx();
        this.SuspendLayout();
        this.connectionCtrl.DatabaseName = "";
        resources.ApplyResources(this.connectionCtrl, "ctConn");
        this.connectionCtrl.Name = "ctConn";
        this.connectionCtrl.Password = "";
        this.connectionCtrl.Port = 3306;
        this.connectionCtrl.ServerAddress = "";
        this.connectionCtrl.UserName = "";
        this.connectionCtrl.TestConnectionClicked += new EventHandler(this.OnTestConnection);
        this.timeTableCtrl.ibaa = 1;
        resources.ApplyResources(this.timeTableCtrl, "ctTimeTable");
        this.timeTableCtrl.ibaa = true;
        this.timeTableCtrl.Name = "ctTimeTable";
        this.timeTableCtrl.ibaa = "";
        this.timeTableCtrl.ibaa = new decimal(new int[] { 1, 0, 0, 0 });
        this.timeTableCtrl.ibaa += new EventHandler(this.OnTimeTableClick);
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.timeTableCtrl);
        this.Controls.Add(this.connectionCtrl);
        this.Name = "DBMySqlConfigCtrl";
        this.ResumeLayout(false);
    }
}
