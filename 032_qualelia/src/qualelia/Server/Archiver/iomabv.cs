/*
 * A dialog for creating or editing a database connection: the user picks a database type in the
 * combo box, the form shows a matching settings control, and OK turns that control's values plus
 * the name and timeout into a BaseDbSpecificConfiguration left in Configuration. Settings controls
 * are created once per type, cached in userControls, and reused when the user switches back. To
 * edit, a caller sets Configuration, then IsEdit, then calls LoadConfiguration to copy the stored
 * values into the controls. Client versions, database discovery and connection tests go
 * synchronously on the UI thread to the provider returned by
 * IOManager.Instance.GetProvider(false).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.Logging;
using qualelia.Client;
using qualelia.Server.Archiver.ServerSide;
using qualelia.Utility;
using qualelia.DBCloud.Commands;

namespace qualelia.Server.Archiver
{
    public partial class iomabv : Form
    {
        /// <summary>
        /// Cache of settings controls keyed by database type, filled lazily by SelectDbType; a type
        /// that matches no case in its switch is stored with a null value.
        /// </summary>
        private Dictionary<DBType, UserControl> userControls;
        /// <summary>
        /// The settings control currently shown in gbConnConfig, or null when no type is selected
        /// or the dialog was cancelled; every FillIn and UpdateGui method casts this field.
        /// </summary>
        private UserControl usedControl;
        /// <summary>
        /// Input for LoadConfiguration and output of OKButtonClicked; null after Cancel.
        /// </summary>
        private BaseDbSpecificConfiguration connectionConfig;
        private bool isEdit;
        /// <summary>
        /// True while the name box shows the settings control's default name rather than a name the
        /// user typed; it starts true so the first selected type fills in its default.
        /// </summary>
        private bool defaultSelected = true;

        /// <summary>
        /// InitializeComponent must run first so cbDbTypes exists before it is filled; the combo
        /// items are filled from DesignTimeConfigStore so their order matches
        /// DesignTimeConfigStore.DbTypes, which DbTypeSelChanged relies on.
        /// </summary>
        public iomabv()
        {
            InitializeComponent();
            userControls = new Dictionary<DBType, UserControl>();
            DesignTimeConfigStore.FillDbTypes(cbDbTypes);
        }

        internal BaseDbSpecificConfiguration Configuration
        {
            get => connectionConfig;
            set => connectionConfig = value;
        }

        #region Control Event Handlers

        /// <summary>
        /// A negative index means no selection, so the settings area is emptied; otherwise the
        /// combo index is mapped back to a DBType through the same list that filled the combo.
        /// </summary>
        private void DbTypeSelChanged(object sender, EventArgs e)
        {
            if (cbDbTypes.SelectedIndex < 0)
            {
                usedControl = null;
                gbConnConfig.Controls.Clear();
                return;
            }

            DBType dbType = DesignTimeConfigStore.DbTypes[cbDbTypes.SelectedIndex];

            SelectDbType(dbType);
        }

        /// <summary>
        /// Shows the settings control for a type, creating it on first use, wiring its events and
        /// caching it, then refreshes the default connection name.
        /// </summary>
        private void SelectDbType(DBType dbType)
        {
            // FindIndex returns -1 for a type missing from the list, which leaves the combo with
            // no selection.
            cbDbTypes.SelectedIndex = DesignTimeConfigStore.DbTypes.FindIndex(s => s == dbType);

            // On a cache miss TryGetValue sets usedControl to null, so a type without a case below
            // leaves it null and that null is cached.
            if (!userControls.TryGetValue(dbType, out usedControl))
            {
                switch (dbType)
                {
                    case DBType.MsSqlServer:
                        usedControl = new UcMsSql();
                        // The method group passed decides the overload: SetSqlVersion receives the
                        // server reply as a string or string array, and is called only when a
                        // diagnose provider is available.
                        Invoke_OnStatic_BlockingUIThread
                            (
                            DiagCommandType.MigratedMicrosoftSqlServerDbVersion,
                            ((UcMsSql)usedControl).SetSqlVersion
                            );
                        break;
                    case DBType.Postgres:
                        usedControl = new UcPostgres();
                        break;
                    case DBType.Oracle:
                        var oraControl = new UcOracle();
                        usedControl = oraControl;
                        Invoke_OnStatic_BlockingUIThread
                            (
                            DiagCommandType.SqlGetOracleClientVersion,
                            oraControl.SetOraVersion
                            );
                        break;
                    case DBType.MindSphere:
                        // This type is rejected outright instead of being cached as null.
                        throw new NotSupportedException("MindSphere has its own data store module");
                    case DBType.MySql:
                        usedControl = new UcMysql();
                        break;
                    case DBType.SapHana:
                        usedControl = new UcSapHana();
                        Invoke_OnStatic_BlockingUIThread
                            (
                            DiagCommandType.SqlGetHanaClientVersion,
                            ((UcSapHana)usedControl).SetHanaVersion
                            );
                        break;
                }

                // Handlers are attached only here, on creation, so a cached control is never
                // subscribed twice.
                if (usedControl is UiAdapter uia)
                {
                    uia.TestConnectionRequested += TestDbConnection_FromDbControl;
                    uia.ConnectionNameChanged += ConnectionNameChanged_FromDbControl;
                }

                if (usedControl is IDriveByDb driver)
                {
                    driver.ConnectionDataChanged += ConnectionDataChanged_FromDbControl;
                }

                // Cached even when null, so the next lookup for this type skips the switch.
                userControls[dbType] = usedControl;
            }

            // The timeout spinner is hidden for SapHana; its value is still written into every
            // configuration by GetConfiguration.
            lbTimeout.Visible = dbType != DBType.SapHana;
            spTimeout.Visible = dbType != DBType.SapHana;

            // No control exists for this type, so the settings area keeps what it already shows.
            if (usedControl == null)
            {
                return;
            }

            // Only swaps the panel contents when a different control is to be shown; docking fills
            // the panel so the control resizes with the dialog.
            if (!gbConnConfig.Controls.Contains(usedControl))
            {
                gbConnConfig.Controls.Clear();
                usedControl.Location = new System.Drawing.Point(0, 0);
                usedControl.Dock = DockStyle.Fill;
                gbConnConfig.Controls.Add(usedControl);
                usedControl.Focus();
            }

            // Called directly so the name box picks up the new type's default name without waiting
            // for the control to raise its own event.
            ConnectionNameChanged_FromDbControl(usedControl, EventArgs.Empty);
        }

        /// <summary>
        /// Overwrites the name box with the control's default name only while the user has not
        /// typed one; a typed name survives type switches and address edits.
        /// </summary>
        private void ConnectionNameChanged_FromDbControl(object sender, EventArgs e)
        {
            if (!defaultSelected)
            {
                return;
            }

            var uiAdapter = usedControl as UiAdapter;

            if (uiAdapter != null)
            {
                tbConnectionName.Text = uiAdapter.DefaultConnectionName;
            }
        }

        /// <summary>
        /// Any key press in the name box, even one that does not change the text, marks the name as
        /// user-chosen.
        /// </summary>
        private void tbConnectionName_KeyDown(object sender, KeyEventArgs e)
        {
            defaultSelected = false;
        }

        /// <summary>
        /// Leaving the name box empty restores the default name and the default state, so
        /// GetConfiguration will again store an empty ConnectionName.
        /// </summary>
        private void tbConnectionName_Validated(object sender, EventArgs e)
        {
            if (tbConnectionName.Text == "")
            {
                var uiAdapter = usedControl as UiAdapter;

                if (uiAdapter != null)
                {
                    tbConnectionName.Text = uiAdapter.DefaultConnectionName;
                    defaultSelected = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Does nothing when Configuration is null; otherwise selects the stored type, which builds
        /// its control, and then pushes the stored values into it.
        /// </summary>
        internal void LoadConfiguration()
        {

            if (connectionConfig == null)
            {
                return;
            }

            SelectDbType(connectionConfig.DBType);
            switch (connectionConfig.DBType)
            {
                case DBType.Oracle:
                    UpdateGuiWithOracleConfig(usedControl as UcOracle, connectionConfig as DbOracleConfiguration);
                    break;
                case DBType.MsSqlServer:
                    UpdateGuiWithMsSqlConfig(usedControl as UcMsSql, connectionConfig as DbMsSqlServerConfiguration);
                    break;
                case DBType.MySql:
                    UpdateGuiWithMySqlConfig(usedControl as UcMysql, connectionConfig as DbMysqlConfiguration);
                    break;
                case DBType.Postgres:
                    UpdateGuiWithPgConfig(usedControl as UcPostgres, connectionConfig as DbPostgresConfiguration);
                    break;
                case DBType.SapHana:
                    UpdateGuiWithSapHanaConfig(usedControl as UcSapHana, connectionConfig as DbSapHanaConfiguration);
                    break;
            }

            tbConnectionName.Text = connectionConfig.ConnectionName;

            // Example: a stored name equal to GetDefaultConnectionName() keeps defaultSelected
            // true, so later type or address changes may still replace it with a new default.
            defaultSelected = (connectionConfig.ConnectionName == connectionConfig.GetDefaultConnectionName());

            // NumericUpDown throws when the value lies outside its range, so the stored timeout
            // must be within the 2 to 120 range set in the designer.
            spTimeout.Value = connectionConfig.ConnectionTimeout;
        }

        /// <summary>
        /// The address mode, port, SID and SID flag are assigned before SetAddress hands over the
        /// stored address.
        /// </summary>
        private void UpdateGuiWithOracleConfig(UcOracle ctrl, DbOracleConfiguration configuration)
        {
            ctrl.TxtUserName = configuration.DbUser;
            ctrl.TxtPassword = configuration.DbPassword;
            ctrl.AddressHandling = configuration.AddressHandling;
            ctrl.Port = configuration.Port;
            ctrl.SID = configuration.DbName;
            ctrl.UseSid = configuration.UseSid;
            ctrl.SetAddress(configuration.DbAddress);
            ctrl.UseOsAuthentication = configuration.UseOsAuthentication;
        }

        private void UpdateGuiWithMsSqlConfig(UcMsSql ctrl, DbMsSqlServerConfiguration configuration)
        {
            ctrl.IP = configuration.DbAddress;
            ctrl.TxtName = configuration.DbName;
            ctrl.TxtUserName = configuration.DbUser;
            ctrl.TxtPassword = configuration.DbPassword;
            ctrl.AuthenticationType = configuration.AuthenticationType;
        }

        private void UpdateGuiWithMySqlConfig(UcMysql ctrl, DbMysqlConfiguration configuration)
        {
            ctrl.IP = configuration.DbAddress;
            ctrl.TxtName = configuration.DbName;
            ctrl.TxtUserName = configuration.DbUser;
            ctrl.TxtPassword = configuration.DbPassword;
            ctrl.Port = configuration.Port;
        }

        private void UpdateGuiWithPgConfig(UcPostgres ctrl, DbPostgresConfiguration configuration)
        {
            ctrl.IP = configuration.DbAddress;
            ctrl.TxtName = configuration.DbName;
            ctrl.TxtUserName = configuration.DbUser;
            ctrl.TxtPassword = configuration.DbPassword;
            ctrl.Port = configuration.Port;
            ctrl.UseOsAuthentication = configuration.UseOsAuthentication;
        }

        private void UpdateGuiWithSapHanaConfig(UcSapHana ctrl, DbSapHanaConfiguration configuration)
        {
            ctrl.IP = configuration.DbAddress;
            ctrl.TxtName = configuration.DbName;
            ctrl.TxtUserName = configuration.DbUser;
            ctrl.TxtPassword = configuration.DbPassword;
        }

        /// <summary>
        /// Finds the type of the shown control by a reverse lookup in the cache; FirstOrDefault
        /// yields a pair with a null Value when nothing matches, and then no configuration is
        /// built.
        /// </summary>
        private BaseDbSpecificConfiguration GetConfiguration()
        {
            var pair = userControls.FirstOrDefault(kvp => kvp.Value == usedControl);
            if (pair.Value == null)
            {
                return null;
            }
            return GetConfiguration(pair.Key);
        }

        /// <summary>
        /// Builds a new configuration object each call, fills the type-specific fields from the
        /// shown control, then adds the fields common to all types.
        /// </summary>
        private BaseDbSpecificConfiguration GetConfiguration(DBType dbType)
        {
            BaseDbSpecificConfiguration configuration = null;
            switch (dbType)
            {
                case DBType.Oracle:
                    configuration = new DbOracleConfiguration();
                    FillInOracleConfig(configuration as DbOracleConfiguration);
                    break;
                case DBType.MsSqlServer:
                    configuration = new DbMsSqlServerConfiguration();
                    FillInMsSqlConfig(configuration as DbMsSqlServerConfiguration);
                    break;
                case DBType.MySql:
                    configuration = new DbMysqlConfiguration();
                    FillInMySqlConfig(configuration as DbMysqlConfiguration);
                    break;
                case DBType.Postgres:
                    configuration = new DbPostgresConfiguration();
                    FillInPgConfig(configuration as DbPostgresConfiguration);
                    break;
                case DBType.SapHana:
                    configuration = new DbSapHanaConfiguration();
                    FillInSapHanaConfig(configuration as DbSapHanaConfiguration);
                    break;
            }

            // An empty ConnectionName is stored while the default name is in use;
            // LoadConfiguration treats a stored name equal to GetDefaultConnectionName() the same
            // way.
            configuration.ConnectionName = defaultSelected ? "" : tbConnectionName.Text;
            // The spinner's decimal value is a whole number between 2 and 120, so the int cast
            // loses nothing.
            configuration.ConnectionTimeout = (int)spTimeout.Value;

            return configuration;
        }

        /// <summary>
        /// Which address fields are copied depends on the Oracle address mode chosen in the
        /// control; for other modes only the user, password, mode and OS authentication flag are
        /// set.
        /// </summary>
        private void FillInOracleConfig(DbOracleConfiguration oracleConfiguration)
        {
            var ctrl = usedControl as UcOracle;

            oracleConfiguration.DbUser = ctrl.TxtUserName;
            oracleConfiguration.DbPassword = ctrl.TxtPassword;
            oracleConfiguration.AddressHandling = ctrl.AddressHandling;

            if (ctrl.AddressHandling == DbOracleAddressHandling.ServerName)
            {
                oracleConfiguration.DbName = ctrl.SID;
                oracleConfiguration.DbAddress = ctrl.Uri;
                oracleConfiguration.Port = ctrl.Port;
                oracleConfiguration.UseSid = ctrl.IsSIDSelected;
            }
            else if (ctrl.AddressHandling == DbOracleAddressHandling.TnsName)
            {
                // With a TNS name the selected alias is stored as both the address and the
                // database name.
                oracleConfiguration.DbAddress = ctrl.SelectedTnsName;
                oracleConfiguration.DbName = ctrl.SelectedTnsName;
            }

            oracleConfiguration.UseOsAuthentication = ctrl.UseOsAuthentication;    
        }

        private void FillInMsSqlConfig(DbMsSqlServerConfiguration msSqlConfiguration)
        {
            var ctrl = usedControl as UcMsSql;

            msSqlConfiguration.DbAddress = ctrl.IP;
            msSqlConfiguration.DbName = ctrl.TxtName;
            msSqlConfiguration.DbUser = ctrl.TxtUserName;
            msSqlConfiguration.DbPassword = ctrl.TxtPassword;
            msSqlConfiguration.AuthenticationType = ctrl.AuthenticationType;
        }

        private void FillInMySqlConfig(DbMysqlConfiguration mysqlConfiguration)
        {
            var ctrl = usedControl as UcMysql;

            mysqlConfiguration.DbAddress = ctrl.IP;
            mysqlConfiguration.DbName = ctrl.TxtName;
            mysqlConfiguration.DbUser = ctrl.TxtUserName;
            mysqlConfiguration.DbPassword = ctrl.TxtPassword;
            mysqlConfiguration.Port = ctrl.Port;
        }

        private void FillInPgConfig(DbPostgresConfiguration pgConfiguration)
        {
            var ctrl = usedControl as UcPostgres;

            pgConfiguration.DbAddress = ctrl.IP;
            pgConfiguration.DbName = ctrl.TxtName;
            pgConfiguration.DbUser = ctrl.TxtUserName;
            pgConfiguration.DbPassword = ctrl.TxtPassword;
            pgConfiguration.Port = ctrl.Port;
            pgConfiguration.UseOsAuthentication = ctrl.UseOsAuthentication;
        }

        private void FillInSapHanaConfig(DbSapHanaConfiguration sapHanaConfiguration)
        {
            var ctrl = usedControl as UcSapHana;

            sapHanaConfiguration.DbAddress = ctrl.IP;
            sapHanaConfiguration.DbName = ctrl.TxtName;
            sapHanaConfiguration.DbUser = ctrl.TxtUserName;
            sapHanaConfiguration.DbPassword = ctrl.TxtPassword;
        }

        /// <summary>
        /// Setting this runs SetState, which also relabels the OK button and locks or unlocks the
        /// type selection.
        /// </summary>
        [Category("qualelia"), Description("True if the form is used to edit an existing connection, false if the form is used to create a new connection.")]
        public bool IsEdit
        {
            get => isEdit;
            set => SetState(value);
        }

        /// <summary>
        /// Editing locks the combo box so the type of an existing connection cannot change.
        /// </summary>
        private void SetState(bool isEdit)
        {
            this.isEdit = isEdit;
            btOk.Text = isEdit ? IOManagerResources.Alter : IOManagerResources.Add;
            cbDbTypes.Enabled = !this.isEdit;

            if (!this.isEdit)
            {
                // A new connection starts on the third entry of the type list; this raises the
                // selection change and shows that type's control.
                cbDbTypes.SelectedIndex = 2;
            }
        }

        #region OK/Cancel Events

        /// <summary>
        /// GetConfiguration returns a fresh object, so when editing the old ConnectionConfigId is
        /// read first and copied onto it, keeping the identity of the connection being edited.
        /// </summary>
        private void OKButtonClicked(object sender, EventArgs e)
        {
            if (this.IsEdit)
            {
                var id = Configuration.ConnectionConfigId;
                Configuration = GetConfiguration();
                Configuration.ConnectionConfigId = id;
            }
            else
            {
                Configuration = GetConfiguration();
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Clearing Configuration tells the caller nothing was chosen; the control leaves the panel
        /// but stays in the cache.
        /// </summary>
        private void CancelButtonClicked(object sender, EventArgs e)
        {
            Configuration = null;
            gbConnConfig.Controls.Clear();
            usedControl = null;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

        #region Server calls

        /// <summary>
        /// Runs a diagnose command on the UI thread and hands the reply to the control; the action
        /// is skipped when no IDiagnoseProvider3 is available, and a reply that is not a string
        /// arrives as null.
        /// </summary>
        private void Invoke_OnStatic_BlockingUIThread(DiagCommandType command, Action<string> ctrlAction)
        {
            IDiagnoseProvider3 provider = IOManager.Instance.GetProvider(false) as IDiagnoseProvider3;
            if (null != provider)
            {
                var txt = provider.DoCommandEx(command, null) as string;
                ctrlAction(txt);
            }
        }

        /// <summary>
        /// Same as the string overload, but for commands whose reply is a string array; a reply of
        /// another type arrives as null.
        /// </summary>
        private void Invoke_OnStatic_BlockingUIThread(DiagCommandType command, Action<string[]> ctrlAction)
        {
            IDiagnoseProvider3 provider = IOManager.Instance.GetProvider(false) as IDiagnoseProvider3;
            if (null != provider)
            {
                var txt = provider.DoCommandEx(command, null) as string[];
                ctrlAction(txt);
            }
        }

        /// <summary>
        /// Called when a settings control changes its connection data; it asks the server for the
        /// databases reachable with the current address, user and password and gives the list back
        /// to that control.
        /// </summary>
        private void ConnectionDataChanged_FromDbControl(object sender, EventArgs e)
        {
            var driverCtrl = sender as IDriveByDb;
            if (driverCtrl == null)
            {
                return;
            }

            BaseDbSpecificConfiguration config = GetConfiguration();

            // A null connection string means the entered data is not enough to connect, so the
            // control's list is cleared rather than querying the server.
            string connectionString = config.GetConnectionString(config.DbAddress, config.DbUser, config.DbPassword);
            if (connectionString == null)
            {
                driverCtrl.UpdateDatabases(new string[0]);
                return;
            }

            var driver = IOManager.Instance.GetProvider(false) as IDiagnoseProvider3;
            if (null != driver)
            {
                var request = new DiscoverDatabaseRequest()
                {
                    DbType = config.DBType,
                    ConnectionString = connectionString,
                    ConnectionTimeout = config.ConnectionTimeout
                };

                // A reply that is not a string array becomes an empty list, so the control always
                // receives a non-null array; without a provider the list is left unchanged.
                var dbs = driver.DoCommandEx(DiagCommandType.DiscoverSqlDatabases, request)
                              as string[] ?? new string[0];

                driverCtrl.UpdateDatabases(dbs);
            }
        }

        /// <summary>
        /// Tests the entered connection through the server and reports the result in a message box
        /// titled with the control's button text.
        /// </summary>
        private void TestDbConnection_FromDbControl(object sender, EventArgs e)
        {
            var uiAdapter = sender as UiAdapter;
            if (uiAdapter == null)
            {
                return;
            }

            if (usedControl == null)
            {
                MessageBox.Show(this, IOManagerResources.sel_db, uiAdapter.ButtonText, MessageBoxButtons.OK);
                return;
            }

            try
            {
                var config = GetConfiguration();

                // Input is disabled only for the duration of the test; the finally block
                // re-enables it on every path, including the early returns inside.
                BlockInput(false);

                var args = new DBConnectArgs();
                args.ConnectionString = config.GetConnectionString();
                args.ConnectionTimeout = config.ConnectionTimeout;
                args.DbType = config.DBType;
                args.StoreType = DataStoreType.IOAnalyzer;

                var driver = IOManager.Instance.GetProvider(false) as IDiagnoseProvider3;
                if (null != driver)
                {
                    using (new WaitCursor())
                    {
                        try
                        {
                            var res = driver.DoCommandEx(DiagCommandType.SqlTestConnection, args) as string;
                            // The reply is read three ways: null gives the existing-connection
                            // message, a reply starting with "OK - " is a success, and any other
                            // text is shown as the failure reason.
                            if (res == null)
                            {
                                MessageBox.Show(this, string.Format(IOManagerResources.existing_connection),
                                    uiAdapter.ButtonText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else if (res.StartsWith("OK - ", StringComparison.Ordinal))
                            {
                                // Example: the reply "OK - db1" yields "db1" for the success
                                // message.
                                var dbname = res.Substring("OK - ".Length);
                                MessageBox.Show(this, string.Format(IOManagerResources.test_conn, dbname),
                                    uiAdapter.ButtonText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show(this, string.Format(IOManagerResources.failed_conn, res),
                                    uiAdapter.ButtonText, MessageBoxButtons.OK, MessageBoxIcon.Error);                          
                            }
                           
                            return;
                        }
                        catch (Exception ex)
                        {
                            qualeliaLogger.DebugFormat("Failed to test connection: {0}", ex);
                            MessageBox.Show(this, string.Format(IOManagerResources.failed_conn, ex.Message),
                                uiAdapter.ButtonText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                // Reached only when no IDiagnoseProvider3 is available, since every path inside
                // the provider branch returns.
                MessageBox.Show(this, IOManagerResources.ErrorTestConnection,
                uiAdapter.ButtonText, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                BlockInput(true);
            }
        }

        /// <summary>
        /// Passing false disables OK and both input panels; Cancel stays enabled throughout.
        /// </summary>
        private void BlockInput(bool state)
        {
            btOk.Enabled = state;
            gbDbType.Enabled = state;
            gbConnConfig.Enabled = state;
        }

        #endregion
    }
}
