using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Server.Archiver;

namespace qualelia.Controls
{
    public partial class SqlServerConnectionCtrl
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SqlServerConnectionCtrl));
            this.gbDatabaseConnection = new GroupBox();
            this.cboAuthentication = new ComboBox();
            this.lblAuthenticationType = new Label();
            this.lblAddress = new Label();
            this.btTestConn = new Button();
            this.cbAddress = new ComboBox();
            this.cbDbName = new ComboBox();
            this.lblDatabase = new Label();
            this.tbPassDummy = new TextBox();
            this.lblUserName = new Label();
            this.lblPassword = new Label();
            this.tbUser = new TextBox();
            this.gbDatabaseConnection.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDatabaseConnection
            // 
            this.gbDatabaseConnection.Controls.Add(this.cboAuthentication);
            this.gbDatabaseConnection.Controls.Add(this.lblAuthenticationType);
            this.gbDatabaseConnection.Controls.Add(this.lblAddress);
            this.gbDatabaseConnection.Controls.Add(this.btTestConn);
            this.gbDatabaseConnection.Controls.Add(this.cbAddress);
            this.gbDatabaseConnection.Controls.Add(this.cbDbName);
            this.gbDatabaseConnection.Controls.Add(this.lblDatabase);
            this.gbDatabaseConnection.Controls.Add(this.tbPassDummy);
            this.gbDatabaseConnection.Controls.Add(this.lblUserName);
            this.gbDatabaseConnection.Controls.Add(this.lblPassword);
            this.gbDatabaseConnection.Controls.Add(this.tbUser);
            resources.ApplyResources(this.gbDatabaseConnection, "gbDatabaseConnection");
            this.gbDatabaseConnection.Name = "gbDatabaseConnection";
            this.gbDatabaseConnection.TabStop = false;
            // 
            // cboAuthentication
            // 
            resources.ApplyResources(this.cboAuthentication, "cboAuthentication");
            this.cboAuthentication.FormattingEnabled = true;
            this.cboAuthentication.Items.AddRange(new object[] {
            resources.GetString("cboAuthentication.Items"),
            resources.GetString("cboAuthentication.Items1"),
            resources.GetString("cboAuthentication.Items2"),
            resources.GetString("cboAuthentication.Items3"),
            resources.GetString("cboAuthentication.Items4")});
            this.cboAuthentication.Name = "cboAuthentication";
            this.cboAuthentication.SelectedIndexChanged += new EventHandler(this.cboAuthentication_SelectedIndexChanged);
            // 
            // lblAuthenticationType
            // 
            resources.ApplyResources(this.lblAuthenticationType, "lblAuthenticationType");
            this.lblAuthenticationType.Name = "lblAuthenticationType";
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // btTestConn
            // 
            resources.ApplyResources(this.btTestConn, "btTestConn");
            this.btTestConn.Name = "btTestConn";
            this.btTestConn.UseVisualStyleBackColor = true;
            this.btTestConn.Click += new EventHandler(this.btTestConn_Click);
            // 
            // cbAddress
            // 
            resources.ApplyResources(this.cbAddress, "cbAddress");
            this.cbAddress.Name = "cbAddress";
            this.cbAddress.EnabledChanged += new EventHandler(this.CheckTestConnectionPermissions);
            this.cbAddress.TextChanged += new EventHandler(this.CheckTestConnectionPermissions);
            // 
            // cbDbName
            // 
            resources.ApplyResources(this.cbDbName, "cbDbName");
            this.cbDbName.Items.AddRange(new object[] {
            resources.GetString("cbDbName.Items")});
            this.cbDbName.Name = "cbDbName";
            this.cbDbName.DropDown += new EventHandler(this.cbDbName_DropDown);
            this.cbDbName.TextChanged += new EventHandler(this.CheckTestConnectionPermissions);
            // 
            // lblDatabase
            // 
            resources.ApplyResources(this.lblDatabase, "lblDatabase");
            this.lblDatabase.Name = "lblDatabase";
            // 
            // tbPassDummy
            // 
            resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
            this.tbPassDummy.Name = "tbPassDummy";
            this.tbPassDummy.UseSystemPasswordChar = true;
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // tbUser
            // 
            resources.ApplyResources(this.tbUser, "tbUser");
            this.tbUser.Name = "tbUser";
            this.tbUser.EnabledChanged += new EventHandler(this.CheckTestConnectionPermissions);
            this.tbUser.TextChanged += new EventHandler(this.CheckTestConnectionPermissions);
            // 
            // SqlServerConnectionCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbDatabaseConnection);
            this.Name = "SqlServerConnectionCtrl";
            this.gbDatabaseConnection.ResumeLayout(false);
            this.gbDatabaseConnection.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private GroupBox gbDatabaseConnection;
        private ComboBox cboAuthentication;
        private Label lblAuthenticationType;
        private Label lblAddress;
        private Button btTestConn;
        private ComboBox cbAddress;
        private ComboBox cbDbName;
        private Label lblDatabase;
        private Label lblUserName;
        private Label lblPassword;
        private TextBox tbUser;
        private qualelia.View.Utility.PasswordEdit pwPasswordEdit;
        private TextBox tbPassDummy;
    }
}
