/*
 * Edits the settings of an Oracle DbTime storage configuration. iomax accepts a
 * DBTimeLevelConfiguration only for Oracle with DbTime storage. User and password always reach the
 * connection control, but address handling, port, database name, OS authentication and the table
 * settings are loaded only when DbExtra holds Oracle settings. iomay writes values back according
 * to whether the address handling is Ez or Tns. The diagnose provider is requested once, in the
 * constructor, and supplies the OS user domain. A connection test lists the server's tables, minus
 * those under a fixed set of owner prefixes, with the current user's own prefix removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.Utility;

public partial class ibahc : UserControl, ibagl, iomeg, ibagm
{
    #pragma warning disable 0169, 0649
    private qualelia.Client.OracleConnectionCtrl connectionCtrl;
    private System.ComponentModel.IContainer components;
    #pragma warning restore 0169, 0649
    private DBTimeLevelConfiguration configuration;
    private ibahx timeTableCtrl;
    public ibahc()
    {
        this.ibaa();
        // The provider is requested only here. Without one, the connection control never receives
        // the domain information.
        IArchiverDiagnoseProvider provider = ibagn.Instance.CreateDiagnoseProvider();
        if (provider != null)
            this.ibat(provider);
    }
    public void iomax(object data)
    {
        var config = data as DBTimeLevelConfiguration;
        if (config != null && config.DbType == DBType.Oracle && config.StoreType == DataStoreType.DbTime)
        {
            this.configuration = config;
            this.connectionCtrl.DBUser = this.configuration.DbUser;
            this.connectionCtrl.DBPassword = this.configuration.DbPassword;
            var oracleConfig = this.configuration.DbExtra as DbOracleConfiguration;
            if (oracleConfig != null)
            {
                this.connectionCtrl.DbOracleAddressHandling = oracleConfig.AddressHandling;
                this.connectionCtrl.Port = oracleConfig.Port;
                this.connectionCtrl.DatabaseName = this.configuration.DbName;
                this.connectionCtrl.SetAddressPart(this.configuration.DbAddress);
                this.timeTableCtrl.ibaa(ModifierKeys.HasFlag(Keys.Shift));
                this.timeTableCtrl.ibaa = this.configuration.TableName;
                this.timeTableCtrl.ibaa = (decimal)this.configuration.Timebase.TotalSeconds;
                this.timeTableCtrl.ibaa = this.configuration.BatchSize;
                this.connectionCtrl.UseOsAuthentication = oracleConfig.UseOsAuthentication;
                this.timeTableCtrl.ibaa = !this.configuration.Recording.SingleSampleOnSignalChange;
            }
        }
    }
    public void iomay()
    {
        this.configuration.DbUser = this.connectionCtrl.DBUser;
        this.configuration.DbPassword = this.connectionCtrl.DBPassword;
        var oracleConfig = this.configuration.DbExtra as DbOracleConfiguration;
        if (oracleConfig != null)
        {
            oracleConfig.AddressHandling = this.connectionCtrl.DbOracleAddressHandling;
            // Which fields are stored depends on the address handling. Ez stores database name,
            // simple address, port and UseSid. Tns stores the TNS name as both DbAddress and
            // DbName.
            switch (this.connectionCtrl.DbOracleAddressHandling)
            {
                case DbOracleAddressHandling.Ez:
                    this.configuration.DbName = this.connectionCtrl.DatabaseName;
                    this.configuration.DbAddress = this.connectionCtrl.SimpleAddress;
                    oracleConfig.Port = this.connectionCtrl.Port;
                    oracleConfig.UseSid = this.connectionCtrl.UseSid;
                    break;
                case DbOracleAddressHandling.Tns:
                    this.configuration.DbAddress = this.connectionCtrl.DbTnsName;
                    this.configuration.DbName = this.connectionCtrl.DbTnsName;
                    break;
                default:
                    // Any other handling value leaves iomay here, before OS authentication, table
                    // name, timebase and batch size are written.
                    return;
            }
            oracleConfig.UseOsAuthentication = this.connectionCtrl.UseOsAuthentication;
        }
        this.configuration.TableName = this.timeTableCtrl.ibaa;
        // Decimal seconds become ticks at 10,000,000 per second, so 1.5 gives 15,000,000.
        this.configuration.Timebase = TimeSpan.FromTicks((long)(this.timeTableCtrl.ibaa * 10000000));
        this.configuration.BatchSize = this.timeTableCtrl.ibaa;
    }
    public void ibaby()
    {
        this.Enabled = !this.configuration.Locked;
    }
    private void OnTestConnection(object sender, EventArgs e)
    {
        // Syncing first means the connect arguments and StripOwnerPrefix use the user now typed.
        this.iomay();
        try
        {
            IArchiverDiagnoseProvider provider = ibagn.Instance.CreateDiagnoseProvider();
            if (provider == null)
                return;
            using (new WaitCursor())
            {
                DBConnectArgs connectArgs = this.configuration.CreateConnectArgs();
                DBTablesList tablesList = provider.DoCommandEx(ArchiverDiagCommandType.GetTableNames, connectArgs) as DBTablesList;
                if (!String.IsNullOrEmpty(tablesList?.ErrorMessage))
                {
                    qualeliaLogger.DebugFormat("Failed to connect to DB at {0}: {1}", this.configuration.DbAddress, tablesList.ErrorMessage);
                    MessageBox.Show(this, tablesList.ErrorMessage, this.connectionCtrl.TestConnectionButtonLabel, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else if (tablesList?.TableNames != null)
                {
                    this.timeTableCtrl.ibaa.Clear();
                    // Prefixes are compared against the lower-cased name. "apex" has no dot, so
                    // any name beginning with those letters matches.
                    var ignoreList = new[] { "system.", "apex", "sys.", "ctxsys.", "mdsys.", "xdb." };
                    bool IsUserTable(string tableOwnerName)
                    {
                        // Null names are dropped. For example, "SYS.DUAL" lowers to "sys.dual",
                        // starts with "sys." and is excluded, while "APP.DATA" is kept.
                        return tableOwnerName != null && !ignoreList.Any(o => tableOwnerName.ToLower().StartsWith(o));
                    }
                    // Filtering runs before stripping, so the owner checks still see the full
                    // owner-qualified names.
                    this.timeTableCtrl.ibaa.AddRange(tablesList.TableNames.Where(IsUserTable).Select(this.StripOwnerPrefix).ToArray());
                    if (tablesList.ServerVersion == null)
                    {
                        MessageBox.Show(this, qualelia.Client.ClientResources.ibaei, this.connectionCtrl.TestConnectionButtonLabel, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format(qualelia.Client.ClientResources.ibaej, tablesList.ServerVersion), this.connectionCtrl.TestConnectionButtonLabel, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            qualeliaLogger.DebugFormat("Failed to test connection: {0}", ex);
            MessageBox.Show(this, ex.Message, this.connectionCtrl.TestConnectionButtonLabel, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
    private void OnTimeTableClick(object sender, EventArgs e)
    {
        this.iomay();
        ibahw.CheckTable(this.configuration, this);
    }
    public void ibat(IArchiverDiagnoseProvider provider)
    {
        // A result that is not a string reaches SetDbClientInfo as null.
        string domain = provider.DoCommandEx(ArchiverDiagCommandType.GetOsUserDomain, null) as string;
        this.connectionCtrl.SetDbClientInfo(domain);
    }
    public void ibau(string text, int value, object[] args)
    {
    }
    private void OnOsAuthenticationChanged(object sender, EventArgs e)
    {
        // Mirrors the control's OS authentication choice into the Oracle settings, and does
        // nothing for other DbExtra types.
        DbOracleConfiguration oracleConfig = this.configuration.DbExtra as DbOracleConfiguration;
        if (oracleConfig != null)
            oracleConfig.UseOsAuthentication = this.connectionCtrl.UseOsAuthentication;
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }
    /// <summary>
    /// Compares without case. With DbUser "app", "APP.DATA" becomes "DATA", while "OTHER.DATA" is
    /// returned unchanged.
    /// </summary>
    private string StripOwnerPrefix(string tableName)
    {
        if (!tableName.ToLower().StartsWith(this.configuration.DbUser.ToLower() + "."))
            return tableName;
        // Length + 1 skips the user name and its dot, and the rest keeps its original case.
        return tableName.Substring(this.configuration.DbUser.Length + 1);
    }
}
