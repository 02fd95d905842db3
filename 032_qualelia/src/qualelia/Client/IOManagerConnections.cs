/*
 * Two WinForms user controls collect database connection settings, one for Oracle and one for
 * Postgres, and expose them as properties that read and write their child controls directly. A
 * caller sets the properties to load a connection and reads them back to save it. The controls
 * report activity through events: ConnectionChanged when certain text boxes or the Oracle tab
 * change, TestConnectionClicked when the test button is pressed, and, depending on the control,
 * UseOsAuthenticationChanged or DropDown. Each constructor must call InitializeComponent before
 * anything else, because the password wrapper and the default port are applied to controls that
 * method creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.Console.IOManagerPlugin;
using qualelia.Controls;
using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.Server.Archiver;
using qualelia.Services;
using qualelia.Services.Reporting;
using qualelia.Utility;
using qualelia.View.Utility;



namespace qualelia.Client
{
    /// <summary>
    /// Oracle connection editor with two tab pages: tpBasic holds a server address, port, database
    /// name and SID flag, and tpTns holds a TNS name picked from a list that SetDbClientInfo fills.
    /// The selected page decides which addressing mode DbOracleAddressHandling reports.
    /// </summary>
    [ToolboxItemAttribute(false)]  //don't show me in the toolbox
    public class OracleConnectionCtrl : UserControl, IIOManagerConnectionControl
    {
        /// <summary>
        /// PasswordEdit built from the designer's tbPassDummy; DBPassword goes through it, and the
        /// OS authentication code enables or disables it.
        /// </summary>
        private PasswordEdit _tbPassDummy;
        /// <summary>
        /// Last value given to the DbOracleAddressHandling setter, TnsName at start; the property
        /// getter reports the selected tab instead of this field.
        /// </summary>
        private DbOracleAddressHandling _orAddressHandling;

        const int DefaultOraclePort = 1521;

        /// <summary>
        /// Server address held apart from tbAddress, so the value survives while the TNS tab is
        /// shown and the box is blanked; tbAddress_TextChanged copies user edits back into it.
        /// </summary>
        private string _sOrAddress;


        public OracleConnectionCtrl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates tbPassDummy.
            _tbPassDummy = PasswordEdit.ReplaceControl(tbPassDummy);
            tbPort.Text = DefaultOraclePort.ToString();
            _orAddressHandling = DbOracleAddressHandling.TnsName;
            chkUseOsAuthentication.CheckedChanged += chkUseOsAuthentication_CheckedChanged;
        }

        #region IIOManagerConnectionControl Members

  
        [Category("Contoso"), Description("Password for the Oracle connection")]
        public string DBPassword
        {
            get
            {
                return _tbPassDummy.Password;
            }
            set
            {
                _tbPassDummy.Password = value;
            }
        }

        [Category("Contoso"), Description("The name or SID of the Oracle database")]
        public string DatabaseName
        {
            get
            {
                return tbDbName.Text;
            }
            set
            {
                tbDbName.Text = value;
            }
        }

        [Category("Contoso"), Description("The port of the Oracle database server to connect to")]
        public int Port
        {
            get
            {
                int port;
                // Any text that does not parse as an int, such as "", "abc" or "99999999999", is
                // replaced by 1521, written back into the box and logged as a warning, so reading
                // Port can change what the user sees.
                if (!int.TryParse(tbPort.Text, out port))
                {
                    port = DefaultOraclePort;
                    tbPort.Text = DefaultOraclePort.ToString();
                    Utility_Shared.Logging.WriteMessage(IOManagerResources.InvalidPortDefaultUsed, EventType.Warning);
                }
                return port;
            }
            set
            {
                tbPort.Text = value.ToString();
            }
        }

        [Category("Contoso"), Description("The server address of the Oracle database if direct addressing is used")]
        public string SimpleAddress
        {
            get
            {
                return _sOrAddress;
            }
            // The field is assigned after the box on purpose: blanking tbAddress fires
            // tbAddress_TextChanged, which would store an empty string. For example, with the TNS
            // tab selected, setting "dbhost" leaves the box empty while the getter still returns
            // "dbhost".
            set
            {
                // set address only if address handling == DirectAddress
                tbAddress.Text = (DbOracleAddressHandling == DbOracleAddressHandling.ServerName)
                  ? value : string.Empty;

                // save value
                _sOrAddress = value;
            }
        }

        /// <summary>
        /// Keeps _sOrAddress in step with typing; this handler does not raise ConnectionChanged.
        /// </summary>
        private void tbAddress_TextChanged(object sender, EventArgs e)
        {
            if (_sOrAddress != tbAddress.Text)
            {
                _sOrAddress = tbAddress.Text;
            }
        }

        [Category("Contoso"), Description("The method used to handle the address to an Oracle database")]
        public DbOracleAddressHandling DbOracleAddressHandling
        {
            get
            {
                // Basic tab gives ServerName and TNS tab gives TnsName; TnsContent is returned
                // only when neither page is selected.
                DbOracleAddressHandling addressHandling = DbOracleAddressHandling.TnsContent;

                if (tabConnection.SelectedTab == tpBasic)
                {
                    addressHandling = DbOracleAddressHandling.ServerName;
                }
                else if (tabConnection.SelectedTab == tpTns)
                {
                    addressHandling = DbOracleAddressHandling.TnsName;
                }

                return addressHandling;
            }
            set
            {
                // TnsName and TnsContent both select the TNS page, so after setting TnsContent the
                // getter returns TnsName. When the page actually changes, tabConnection_Selected
                // raises ConnectionChanged. The final SimpleAddress assignment re-applies the
                // stored address, so tbAddress is filled for ServerName and blanked otherwise.
                _orAddressHandling = value;

                switch (value)
                {
                    case DbOracleAddressHandling.ServerName:
                        tabConnection.SelectTab(tpBasic);
                        break;
                    case DbOracleAddressHandling.TnsName:
                    case DbOracleAddressHandling.TnsContent:
                        tabConnection.SelectTab(tpTns);
                        break;
                    default:
                        break;
                }

                // Update address parts.
                SimpleAddress = _sOrAddress;
            }
        }


        /// <summary>
        /// Sends one address string to the field that matches the current tab and clears the other
        /// one. It reads the tab, so set DbOracleAddressHandling first. Example: with the TNS tab
        /// selected, "ORCL" gives DbTnsName "ORCL" and SimpleAddress "".
        /// </summary>
        public void SetAddressPart(string addressPart)
        {
            if (DbOracleAddressHandling == DbOracleAddressHandling.ServerName)
            {
                SimpleAddress = addressPart;

                // clear address parts for the other format of addressing
                DbTnsName = string.Empty;
            }
            else
            {
                SimpleAddress = string.Empty;
                DbTnsName = addressPart;
            }
        }



        [Category("Contoso"), Description("The TNS name of the Oracle connection")]
        public string DbTnsName
        {
            get
            {
                return cbTnsName.Text;
            }
            set
            {
                cbTnsName.Text = value;
            }
        }

        [Category("Contoso"), Description("User name for the Oracle connection")]
        public string DBUser
        {
            get
            {
                return tbUser.Text;
            }
            set
            {
                // While OS authentication is checked, every assigned user name is stored as empty.
                tbUser.Text = chkUseOsAuthentication.Checked ? string.Empty : value;
            }
        }

        [Category("Contoso"), Description("True if the database name is an Oracle SID, false if it is an Oracle service name")]
        public bool UseSid
        {
            get
            {
                return chkUseSid.Checked;
            }
            set
            {
                chkUseSid.Checked = value;
            }
        }

        [Category("Contoso"), Description("Whether OS authentication should be used to connect to the Oracle database")]
        public bool UseOsAuthentication
        {
            get
            {
                return chkUseOsAuthentication.Checked;
            }
            // When the value changes, setting Checked fires CheckedChanged, which calls
            // DoCheckedChanged, and then the explicit call runs it again, so
            // UseOsAuthenticationChanged handlers can run twice for one assignment.
            set
            {
                chkUseOsAuthentication.Checked = value;
                tbUser.Enabled = !value;
                _tbPassDummy.Enabled = !value;
                DoCheckedChanged();
            }
        }

        /// <summary>
        /// Raises UseOsAuthenticationChanged before it updates the enabled state of the user and
        /// password fields. When the box is checked, reassigning DBUser to itself sends the name
        /// through the setter, which empties it; that edit also raises ConnectionChanged through
        /// tbUser.
        /// </summary>
        private void DoCheckedChanged()
        {
            bool bChecked = chkUseOsAuthentication.Checked;
            if (UseOsAuthenticationChanged != null)
            {
                UseOsAuthenticationChanged(this, EventArgs.Empty);
            }
            label3.Enabled = !bChecked;
            label4.Enabled = !bChecked;
            tbUser.Enabled = !bChecked;
            _tbPassDummy.Enabled = !bChecked;
            if (bChecked)
            {
                DBUser = DBUser;  // for delayed loading of user name first to empty
            }
        }

        /// <summary>
        /// Occurs when the value of the UseOsAuthentication property changes.
        /// </summary>
        public event EventHandler UseOsAuthenticationChanged;

        /// <summary>
        /// Occurs when user wants to test connection.
        /// </summary>
        public event EventHandler TestConnectionClicked;

        /// <summary>
        /// Gets the text of the test connection button
        /// </summary>
        public string TestConnectionButtonLabel
        {
            get { return btTestConn.Text; }
        }


        /// <summary>
        /// Expects "client|tns1|tns2|...": the first part goes to the read-only client box and the
        /// rest are sorted into the TNS list. Example: "client|PROD|DEV" lists DEV then PROD. With
        /// no '|', the list ends up empty. A null or empty input shows the not-found message and
        /// leaves the existing list alone.
        /// </summary>
        public void SetDbClientInfo(string info)
        {
            if (string.IsNullOrEmpty(info))
            {
                TBHelper.Update(tbOracleClient, IOManagerResources.NoOracleClientFound);
            }
            else
            {
                string[] infos = info.Split('|');  // client is first, then all tnsnames.ora items
                TBHelper.Update(tbOracleClient, infos[0]);
                cbTnsName.Items.Clear();
                object[] tnsnames = new string[infos.Length-1];
                Array.Copy(infos, 1, tnsnames, 0, tnsnames.Length);
                Array.Sort(tnsnames);
                cbTnsName.Items.AddRange(tnsnames);
            }
        }

 
        #endregion

        #region IDatabaseConnectionCtrl Members

        /// <summary>
        /// Occurs when the connection parameters have been changed by the user
        /// </summary>
        public event EventHandler ConnectionChanged;

        /// <summary>
        /// The current connection displayed by the control
        /// </summary>
        public string Connection
        {
            // Builds "user@database" on the Basic tab and "user@tnsname" otherwise, for example
            // "app@ORCL"; address and port are not included.
            get
            {
                if (tabConnection.SelectedTab == tpBasic)
                {
                    return tbUser.Text + "@" + tbDbName.Text;
                }
                else
                {
                    return tbUser.Text + "@" + cbTnsName.Text;
                }
            }
        }

        #endregion

        /// <summary>
        /// Passes the button click on with this control as sender; it does nothing if no handler is
        /// attached.
        /// </summary>
        private void OnTestConnection(object sender, EventArgs e)
        {
            if (TestConnectionClicked != null)
            {
                TestConnectionClicked(this, e);
            }
        }

        /// <summary>
        /// Wired to the TextChanged events of tbDbName, cbTnsName and tbUser and to tab selection;
        /// port, address, password and SID edits do not raise ConnectionChanged.
        /// </summary>
        private void OnConnectionParameterChanged(object sender, EventArgs e)
        {
            ConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void tabConnection_Selected(object sender, TabControlEventArgs e)
        {
            OnConnectionParameterChanged(sender, EventArgs.Empty);
        }

        private void chkUseOsAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            DoCheckedChanged();
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbDatabaseConnection;
        private System.Windows.Forms.TextBox tbOracleClient;
        private System.Windows.Forms.Label lblOracleClient;
        private System.Windows.Forms.TabControl tabConnection;
        private System.Windows.Forms.TabPage tpBasic;
        private System.Windows.Forms.CheckBox chkUseSid;
        private System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.Label lblServerAddress;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox tbDbName;
        private System.Windows.Forms.TabPage tpTns;
        private System.Windows.Forms.Label lblTnsNoteClient;
        private System.Windows.Forms.Label lblTnsName;
        private System.Windows.Forms.ComboBox cbTnsName;
        private System.Windows.Forms.CheckBox chkUseOsAuthentication;
        private System.Windows.Forms.Button btTestConn;
        private System.Windows.Forms.TextBox tbPassDummy;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbUser;

        /// <summary>
        /// Disposes the designer component container only on explicit disposal; base.Dispose then
        /// handles the control and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, nests them in the group box and tab pages, applies localized
        /// resources and wires the event handlers. Some resource keys and Name values (txtPort,
        /// lblUserName, lblPassword) differ from the field names, so lookups by name must use those
        /// keys.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleConnectionCtrl));
            this.gbDatabaseConnection = new System.Windows.Forms.GroupBox();
            this.tbOracleClient = new System.Windows.Forms.TextBox();
            this.lblOracleClient = new System.Windows.Forms.Label();
            this.tabConnection = new System.Windows.Forms.TabControl();
            this.tpBasic = new System.Windows.Forms.TabPage();
            this.chkUseSid = new System.Windows.Forms.CheckBox();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.lblServerAddress = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.tbDbName = new System.Windows.Forms.TextBox();
            this.tpTns = new System.Windows.Forms.TabPage();
            this.lblTnsNoteClient = new System.Windows.Forms.Label();
            this.lblTnsName = new System.Windows.Forms.Label();
            this.cbTnsName = new System.Windows.Forms.ComboBox();
            this.chkUseOsAuthentication = new System.Windows.Forms.CheckBox();
            this.btTestConn = new System.Windows.Forms.Button();
            this.tbPassDummy = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbUser = new System.Windows.Forms.TextBox();
            this.gbDatabaseConnection.SuspendLayout();
            this.tabConnection.SuspendLayout();
            this.tpBasic.SuspendLayout();
            this.tpTns.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDatabaseConnection
            // 
            this.gbDatabaseConnection.Controls.Add(this.tbOracleClient);
            this.gbDatabaseConnection.Controls.Add(this.lblOracleClient);
            this.gbDatabaseConnection.Controls.Add(this.tabConnection);
            this.gbDatabaseConnection.Controls.Add(this.chkUseOsAuthentication);
            this.gbDatabaseConnection.Controls.Add(this.btTestConn);
            this.gbDatabaseConnection.Controls.Add(this.tbPassDummy);
            this.gbDatabaseConnection.Controls.Add(this.label3);
            this.gbDatabaseConnection.Controls.Add(this.label4);
            this.gbDatabaseConnection.Controls.Add(this.tbUser);
            resources.ApplyResources(this.gbDatabaseConnection, "gbDatabaseConnection");
            this.gbDatabaseConnection.Name = "gbDatabaseConnection";
            this.gbDatabaseConnection.TabStop = false;
            // 
            // tbOracleClient
            // 
            resources.ApplyResources(this.tbOracleClient, "tbOracleClient");
            this.tbOracleClient.BackColor = System.Drawing.SystemColors.Control;
            this.tbOracleClient.Name = "tbOracleClient";
            this.tbOracleClient.ReadOnly = true;
            this.tbOracleClient.TabStop = false;
            // 
            // lblOracleClient
            // 
            resources.ApplyResources(this.lblOracleClient, "lblOracleClient");
            this.lblOracleClient.Name = "lblOracleClient";
            // 
            // tabConnection
            // 
            resources.ApplyResources(this.tabConnection, "tabConnection");
            this.tabConnection.Controls.Add(this.tpBasic);
            this.tabConnection.Controls.Add(this.tpTns);
            this.tabConnection.Name = "tabConnection";
            this.tabConnection.SelectedIndex = 0;
            this.tabConnection.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabConnection_Selected);
            // 
            // tpBasic
            // 
            this.tpBasic.Controls.Add(this.chkUseSid);
            this.tpBasic.Controls.Add(this.tbPort);
            this.tpBasic.Controls.Add(this.lblServerAddress);
            this.tpBasic.Controls.Add(this.lblPort);
            this.tpBasic.Controls.Add(this.tbAddress);
            this.tpBasic.Controls.Add(this.lblDatabase);
            this.tpBasic.Controls.Add(this.tbDbName);
            resources.ApplyResources(this.tpBasic, "tpBasic");
            this.tpBasic.Name = "tpBasic";
            this.tpBasic.UseVisualStyleBackColor = true;
            // 
            // chkUseSid
            // 
            resources.ApplyResources(this.chkUseSid, "chkUseSid");
            this.chkUseSid.Name = "chkUseSid";
            this.chkUseSid.TabStop = false;
            this.chkUseSid.UseVisualStyleBackColor = true;
            // 
            // tbPort
            // 
            resources.ApplyResources(this.tbPort, "txtPort");
            this.tbPort.Name = "txtPort";
            // 
            // lblServerAddress
            // 
            resources.ApplyResources(this.lblServerAddress, "lblServerAddress");
            this.lblServerAddress.Name = "lblServerAddress";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.TextChanged += new System.EventHandler(this.tbAddress_TextChanged);
            // 
            // lblDatabase
            // 
            resources.ApplyResources(this.lblDatabase, "lblDatabase");
            this.lblDatabase.Name = "lblDatabase";
            // 
            // tbDbName
            // 
            resources.ApplyResources(this.tbDbName, "tbDbName");
            this.tbDbName.Name = "tbDbName";
            this.tbDbName.TextChanged += new System.EventHandler(this.OnConnectionParameterChanged);
            // 
            // tpTns
            // 
            this.tpTns.Controls.Add(this.lblTnsNoteClient);
            this.tpTns.Controls.Add(this.lblTnsName);
            this.tpTns.Controls.Add(this.cbTnsName);
            resources.ApplyResources(this.tpTns, "tpTns");
            this.tpTns.Name = "tpTns";
            this.tpTns.UseVisualStyleBackColor = true;
            // 
            // lblTnsNoteClient
            // 
            resources.ApplyResources(this.lblTnsNoteClient, "lblTnsNoteClient");
            this.lblTnsNoteClient.Name = "lblTnsNoteClient";
            // 
            // lblTnsName
            // 
            resources.ApplyResources(this.lblTnsName, "lblTnsName");
            this.lblTnsName.Name = "lblTnsName";
            // 
            // cbTnsName
            // 
            resources.ApplyResources(this.cbTnsName, "cbTnsName");
            this.cbTnsName.Name = "cbTnsName";
            this.cbTnsName.TextChanged += new System.EventHandler(this.OnConnectionParameterChanged);
            // 
            // chkUseOsAuthentication
            // 
            resources.ApplyResources(this.chkUseOsAuthentication, "chkUseOsAuthentication");
            this.chkUseOsAuthentication.Name = "chkUseOsAuthentication";
            this.chkUseOsAuthentication.TabStop = false;
            this.chkUseOsAuthentication.UseVisualStyleBackColor = true;
            // 
            // btTestConn
            // 
            resources.ApplyResources(this.btTestConn, "btTestConn");
            this.btTestConn.Name = "btTestConn";
            this.btTestConn.UseVisualStyleBackColor = true;
            this.btTestConn.Click += new System.EventHandler(this.OnTestConnection);
            // 
            // tbPassDummy
            // 
            resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
            this.tbPassDummy.Name = "tbPassDummy";
            this.tbPassDummy.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "lblUserName");
            this.label3.Name = "lblUserName";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "lblPassword");
            this.label4.Name = "lblPassword";
            // 
            // tbUser
            // 
            resources.ApplyResources(this.tbUser, "tbUser");
            this.tbUser.Name = "tbUser";
            this.tbUser.TextChanged += new System.EventHandler(this.OnConnectionParameterChanged);
            // 
            // OracleConnectionCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDatabaseConnection);
            this.Name = "OracleConnectionCtrl";
            this.gbDatabaseConnection.ResumeLayout(false);
            this.gbDatabaseConnection.PerformLayout();
            this.tabConnection.ResumeLayout(false);
            this.tpBasic.ResumeLayout(false);
            this.tpBasic.PerformLayout();
            this.tpTns.ResumeLayout(false);
            this.tpTns.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Postgres connection editor on a single panel; its database name list is filled on demand,
    /// because DropDown is raised when the list opens so that a caller can supply names with
    /// SetDbNames.
    /// </summary>
    [ToolboxItemAttribute(false)]  //don't show me in the toolbox
    [DefaultEvent("TestConnectionClicked")]
    public class PostgresConnectionCtrl : UserControl, IIOManagerConnectionControl, IDatabaseNameListControl
    {
        private const int DefaultPgPort = 5432;
        private PasswordEdit _tbPassDummy;

        /// <summary>
        /// Must follow InitializeComponent, which creates tbPort and tbPassDummy.
        /// </summary>
        public PostgresConnectionCtrl()
        {
            InitializeComponent();
            tbPort.Text = DefaultPgPort.ToString();
            _tbPassDummy = PasswordEdit.ReplaceControl(tbPassDummy);
            chkUseOsAuthentication.CheckedChanged += new EventHandler(chkUseOsAuthentication_CheckedChanged);
        }

        #region IIOManagerConnectionControl Members

        [Category("Contoso"), Description("Name of the database user")]
        public string DBUser
        {
            get
            {
                return tbUser.Text;
            }
            // Unlike the Oracle control, this setter keeps the name even when OS authentication is
            // on.
            set
            {
                tbUser.Text = value;
            }
        }

        [Category("Contoso"), Description("Password of the database user")]
        public string DBPassword
        {
            get
            {
                return _tbPassDummy.Password;
            }
            set
            {
                _tbPassDummy.Password = value;
            }
        }

        [Category("Contoso"), Description("Database server address of the Postgres database.")]
        public string Address
        {
            get
            {
                return tbAddress.Text;
            }
            set
            {
                tbAddress.Text = value;
            }
        }

        [Category("Contoso"), Description("Name of the database")]
        public string DatabaseName
        {
            get
            {
                return cbDbName.Text;
            }
            set
            {
                cbDbName.Text = value;
            }
        }

        [Category("Contoso"), Description("Whether OS authentication is used. When using OS authentication, no user name and password must be filled in.")]
        public bool UseOsAuthentication
        {
            get
            {
                return chkUseOsAuthentication.Checked;
            }
            set
            {
                UpdateAuthenticationMode(value);
            }
        }

        /// <summary>
        /// Setting Checked to a new value fires CheckedChanged, which calls this method again with
        /// the same value; the second call finds Checked unchanged, so the recursion stops after
        /// one level. Both the PasswordEdit and the designer box are disabled together.
        /// </summary>
        private void UpdateAuthenticationMode(bool useOsAuthentication)
        {
            chkUseOsAuthentication.Checked = useOsAuthentication;

            label3.Enabled = !useOsAuthentication;
            tbUser.Enabled = !useOsAuthentication;
            label4.Enabled = !useOsAuthentication;
            _tbPassDummy.Enabled = !useOsAuthentication;

            tbPassDummy.Enabled = !useOsAuthentication;
        }

        [Category("Contoso"), Description("TCP port of the database server")]
        public int Port
        {
            get
            {
                int port;
                // Same fallback as the Oracle control, using 5432: unparseable text is replaced in
                // the box and logged.
                if (!int.TryParse(tbPort.Text, out port))
                {
                    port = DefaultPgPort;
                    tbPort.Text = DefaultPgPort.ToString();
                    Utility_Shared.Logging.WriteMessage(IOManagerResources.InvalidPortDefaultUsed, EventType.Warning);
                }
                return port;
            }
            set
            {
                tbPort.Text = value.ToString();
            }
        }

        public string TestConnectionButtonLabel
        {
            get { return btTestConn.Text; }
        }

        public event EventHandler TestConnectionClicked;

        private void OnTestConnection(object sender, EventArgs e)
        {
            if (TestConnectionClicked != null)
            {
                TestConnectionClicked(this, e);
            }
        }

        /// <summary>
        /// Replaces the whole list; the text already typed in the combo box is not set here.
        /// </summary>
        public void SetDbNames(string[] names)
        {
            ClearDbNames();
            cbDbName.Items.AddRange(names);
        }

        public void ClearDbNames()
        {
            cbDbName.Items.Clear();
        }

        /// <summary>
        /// Raised when the combo box opens its list, so a handler can fill the names at that
        /// moment.
        /// </summary>
        private void OnDropDown(object sender, EventArgs e)
        {
            DropDown?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DropDown;

        #endregion

        #region IDatabaseConnectionCtrl Members

        public event EventHandler ConnectionChanged;

        /// <summary>
        /// The current connection displayed by the control
        /// </summary>
        public string Connection
        {
            // Builds "user@database"; address and port are not included.
            get
            {
                return tbUser.Text + "@" + cbDbName.Text;
            }
        }

        #endregion

        /// <summary>
        /// Wired to the TextChanged events of cbDbName and tbUser; address, port and password edits
        /// do not raise ConnectionChanged.
        /// </summary>
        private void OnDbNameChanged(object sender, EventArgs e)
        {
            ConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void chkUseOsAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAuthenticationMode(chkUseOsAuthentication.Checked);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbDatabaseConnection;
        private System.Windows.Forms.CheckBox chkUseOsAuthentication;
        private System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Button btTestConn;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.ComboBox cbDbName;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox tbPassDummy;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbUser;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out every child control directly in the group box, without tabs, applies localized
        /// resources and wires the events, using the same renamed resource keys as the Oracle
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PostgresConnectionCtrl));
            this.gbDatabaseConnection = new System.Windows.Forms.GroupBox();
            this.chkUseOsAuthentication = new System.Windows.Forms.CheckBox();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.btTestConn = new System.Windows.Forms.Button();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.cbDbName = new System.Windows.Forms.ComboBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.tbPassDummy = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbUser = new System.Windows.Forms.TextBox();
            this.gbDatabaseConnection.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDatabaseConnection
            // 
            this.gbDatabaseConnection.Controls.Add(this.chkUseOsAuthentication);
            this.gbDatabaseConnection.Controls.Add(this.tbPort);
            this.gbDatabaseConnection.Controls.Add(this.lblPort);
            this.gbDatabaseConnection.Controls.Add(this.lblAddress);
            this.gbDatabaseConnection.Controls.Add(this.btTestConn);
            this.gbDatabaseConnection.Controls.Add(this.tbAddress);
            this.gbDatabaseConnection.Controls.Add(this.cbDbName);
            this.gbDatabaseConnection.Controls.Add(this.lblDatabase);
            this.gbDatabaseConnection.Controls.Add(this.tbPassDummy);
            this.gbDatabaseConnection.Controls.Add(this.label3);
            this.gbDatabaseConnection.Controls.Add(this.label4);
            this.gbDatabaseConnection.Controls.Add(this.tbUser);
            resources.ApplyResources(this.gbDatabaseConnection, "gbDatabaseConnection");
            this.gbDatabaseConnection.Name = "gbDatabaseConnection";
            this.gbDatabaseConnection.TabStop = false;
            // 
            // chkUseOsAuthentication
            // 
            resources.ApplyResources(this.chkUseOsAuthentication, "chkUseOsAuthentication");
            this.chkUseOsAuthentication.Name = "chkUseOsAuthentication";
            this.chkUseOsAuthentication.TabStop = false;
            this.chkUseOsAuthentication.UseVisualStyleBackColor = true;
            // 
            // tbPort
            // 
            resources.ApplyResources(this.tbPort, "txtPort");
            this.tbPort.Name = "txtPort";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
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
            this.btTestConn.Click += new System.EventHandler(this.OnTestConnection);
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            // 
            // cbDbName
            // 
            resources.ApplyResources(this.cbDbName, "cbDbName");
            this.cbDbName.Name = "cbDbName";
            this.cbDbName.DropDown += new System.EventHandler(this.OnDropDown);
            this.cbDbName.TextChanged += new System.EventHandler(this.OnDbNameChanged);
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
            // label3
            // 
            resources.ApplyResources(this.label3, "lblUserName");
            this.label3.Name = "lblUserName";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "lblPassword");
            this.label4.Name = "lblPassword";
            // 
            // tbUser
            // 
            resources.ApplyResources(this.tbUser, "tbUser");
            this.tbUser.Name = "tbUser";
            this.tbUser.TextChanged += new System.EventHandler(this.OnDbNameChanged);
            // 
            // PostgresConnectionCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDatabaseConnection);
            this.Name = "PostgresConnectionCtrl";
            this.gbDatabaseConnection.ResumeLayout(false);
            this.gbDatabaseConnection.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
