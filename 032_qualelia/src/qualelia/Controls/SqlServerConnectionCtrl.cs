/*
 * A Windows Forms control that gathers SQL Server or Azure SQL connection settings (server,
 * database, authentication type, user, password) and exposes them as properties and events to a
 * hosting form. Picking an authentication type enables, disables or hides the user and password
 * fields. Text or enabled changes on the address, user and database boxes rerun one check that
 * enables the test button and raises ConnectionStringChanged. Opening the database list raises
 * LoadingDbNameList so the host can fill it through AddDbs, and the test button is passed on as
 * TestConnectionClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Server.Archiver;
using qualelia.View.Utility;

namespace qualelia.Controls
{
    public partial class SqlServerConnectionCtrl : UserControl
    {
        public SqlServerConnectionCtrl()
        {
            InitializeComponent();
            // The password editor must exist before SelectedIndex is set, because that assignment
            // raises SelectedIndexChanged, whose handler dereferences pwPasswordEdit.
            pwPasswordEdit = PasswordEdit.ReplaceControl(this.tbPassDummy);
            cboAuthentication.SelectedIndex = 1;
            ComboBoxAutoSizer.AutoSizeDropDown(this.cboAuthentication);
        }

        [Category("qualelia"), Description("The server name for the SQL Server or Azure connection")]
        public string ServerName
        {
            get { return cbAddress.Text; }
            set { cbAddress.Text = value; }
        }

        [Category("qualelia"), Description("Authentication type to use for connection with SQL Server or Azure SQL")]
        public qualelia.Server.Archiver.MsSqlServerAuthenticationType CredentialType
        {
            // Relies on the combo items being listed in the same order as the enum values, since
            // the index is cast directly to and from the enum.
            get { return (MsSqlServerAuthenticationType)cboAuthentication.SelectedIndex; }
            set { cboAuthentication.SelectedIndex = (int)value; }
        }

        [Category("qualelia"), Description("User name for the connection to SQL Server or Azure SQL")]
        public string User
        {
            // A disabled user box, as with Windows or integrated authentication, reports an empty
            // user even if text remains in it.
            get { return tbUser.Enabled ? tbUser.Text : String.Empty; }
            set { tbUser.Text = value; }
        }

        [Category("qualelia"), Description("Name of the SQL Server or Azure SQL database to connect to")]
        public string DbName
        {
            get { return cbDbName.Text; }
            set { cbDbName.Text = value; }
        }


        [Category("qualelia"), Description("The password to use for the connection to SQL Server or Azure SQL")]
        public string Password
        {
            // Same rule as User: a disabled password editor yields an empty string.
            get { return pwPasswordEdit.Enabled ? pwPasswordEdit.Password : String.Empty; }
            set { pwPasswordEdit.Password = value; }
        }

        public string TestConnectionButtonText
        {
            get { return btTestConn.Text; }
        }


        public event EventHandler AuthenticationPlatformChanged;
        private void cboAuthentication_SelectedIndexChanged(object sender, EventArgs e)
        {
            MsSqlServerAuthenticationType authType = (MsSqlServerAuthenticationType)cboAuthentication.SelectedIndex;
            // Raised before the fields are toggled, so handlers still see the previous enabled and
            // visible states.
            AuthenticationPlatformChanged?.Invoke(this, e);
            switch (authType)
            {
                case MsSqlServerAuthenticationType.WindowsAuthentication:
                case MsSqlServerAuthenticationType.ActiveDirectoryIntegrated:
                    tbUser.Enabled = false;
                    pwPasswordEdit.Enabled = false;
                    pwPasswordEdit.Visible = true;
                    tbPassDummy.Visible = true;
                    lblPassword.Visible = true;
                    break;
                case MsSqlServerAuthenticationType.ActiveDirectoryPassword:
                case MsSqlServerAuthenticationType.SqlServerAuthentication:
                    tbUser.Enabled = true;
                    pwPasswordEdit.Enabled = true;
                    pwPasswordEdit.Visible = true;
                    tbPassDummy.Enabled = true;
                    tbPassDummy.Visible = true;
                    lblPassword.Visible = true;
                    break;
                // Azure authentication takes a user name but no password, so the whole password
                // row is hidden.
                case MsSqlServerAuthenticationType.AzureAuthentication:
                    tbUser.Enabled = true;
                    pwPasswordEdit.Enabled = false;
                    pwPasswordEdit.Visible = false;
                    tbPassDummy.Enabled = false;
                    tbPassDummy.Visible = false;
                    lblPassword.Visible = false;
                    break;
                // An index that matches no listed type leaves every field as it was.
                default:
                    break;
            }
            lblUserName.Enabled = tbUser.Enabled;
            // The label counts as enabled only when the editor is both enabled and visible, so it
            // follows the hidden Azure case too.
            lblPassword.Enabled = pwPasswordEdit.Enabled && pwPasswordEdit.Visible;
        }

        private void CheckTestConnectionPermissions(object sender, EventArgs e)
        {
            // For example, a database "db1" with the user box disabled enables the button; with
            // the user box enabled and blank it stays disabled. The server address is not part of
            // this check.
            btTestConn.Enabled = !string.IsNullOrWhiteSpace(cbDbName.Text)
                                    && (!tbUser.Enabled || !string.IsNullOrWhiteSpace(tbUser.Text));
            // Every input change that reaches this check also notifies listeners that the
            // connection string may differ.
            this.CheckConnectionStringChanged(sender, e);
        }

        public event EventHandler TestConnectionClicked;
        private void btTestConn_Click(object sender, EventArgs e)
        {
            TestConnectionClicked?.Invoke(this, e);
        }

        public void AddDbs(string[] dbs)
        {
            // Clearing first replaces the list, so repeated loads never pile up duplicate names.
            this.ClearDbs();
            cbDbName.Items.AddRange(dbs);
        }

        public void ClearDbs()
        {
            cbDbName.Items.Clear();
        }


        public event EventHandler LoadingDbNameList;
        private void cbDbName_DropDown(object sender, EventArgs e)
        {
            // Raised as the list opens, giving the host a chance to call AddDbs before the items
            // are shown.
            LoadingDbNameList?.Invoke(this, new EventArgs());
        }

        public void AddServersToLastUsedList(string[] servers)
        {
            // The previous server list is dropped and replaced with the supplied one.
            cbAddress.Items.Clear();
            cbAddress.Items.AddRange(servers);
        }


        public event EventHandler ConnectionStringChanged;

        public string ConnectionString
        {
            // User, server and database are joined, and a disabled user box adds no user name:
            // "u1", "srv" and "db1" give "u1@srv/db1".
            get { return User + "@" + cbAddress.Text + "/" + cbDbName.Text; }
        }

        private void CheckConnectionStringChanged(object sender, EventArgs e)
        {
            ConnectionStringChanged?.Invoke(this, new EventArgs());
        }
    }
}
