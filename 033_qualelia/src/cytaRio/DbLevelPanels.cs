using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.DBCloud;
using qualelia.IoConfiguration;
using Log = qualelia.Logging.qualeliaLogger;
using qualelia.Server.Archiver;
using qualelia.UI;
using qualelia.Utility;
using qualelia.View.Utility;

namespace cytaRio.Gui.Archiver
{
    /// <summary>A panel that shows part of a level and follows I/O configuration changes (UpdateParam) and writes itself back (OnGetIoConfig).</summary>
    public interface IIoConfigUpdatable
    {
        void OnUpdateIoConfig(object param);
        void OnGetIoConfig();
    }

    /// <summary>A panel that follows a change of the data base settings of its level.</summary>
    public interface IDbConfigUpdatable
    {
        void OnUpdateDbConfig();
    }

}

namespace cytaRio.qualelia.PdaServer
{
    /// <summary>Editor of one data base level (or of its type-specific part): load, store, follow the lock.</summary>
    public interface IPSEdit
    {
        void SetControlValue(object o);
        void GetControlValue();
        void ControlEditLockState();
    }

    /// <summary>An editor that shows the lock state of its level (ControlEditLockState after a change of it).</summary>
    public interface IComparableStateChanged
    {
        void ControlEditLockState();
    }

    /// <summary>An editor that shows what the server reports about the data base and reacts to command (colour) changes.</summary>
    public interface IDBCtrlInit
    {
        void OnDatabaseInfo(IArchiverDiagnoseProvider handle);
        void OnColorChanged(string name, int index, object[] data);
    }

    /// <summary>
    /// Combo box with an image before each entry (ImageComboBox). ItemHeight -1 (the designer's
    /// value) means: as high as the images or the text, whichever is higher.
    /// </summary>
    public class IconEditStyleComboBox : ImageComboBox
    {
        private int itemHeight = -1;

        [DefaultValue(-1)]
        public new int ItemHeight
        {
            get { return itemHeight; }
            set
            {
                itemHeight = value;
                base.ItemHeight = value > 0 ? value : Math.Max(Font.Height, ImageList != null ? ImageList.ImageSize.Height : 16) + 2;
            }
        }
    }

    /// <summary>
    /// The table part of a data base level editor (DbTimeTableCtrl): table name with the server's
    /// tables to choose from (Comboitems), time base in seconds (Value), rows per write (BatchSize).
    /// ValueChanged is raised by the table check button. HangEvent(true) allows time bases below
    /// one millisecond (offered while Shift is held on loading).
    /// </summary>
    public class DbCaptionEdit : DbTimeTableCtrl
    {
        [DefaultValue("")]
        public override string Text
        {
            get { return DbTableName; }
            set { DbTableName = value ?? string.Empty; }
        }

        public decimal Value
        {
            get { return Timebase; }
            set { Timebase = value; }
        }

        public int BatchSize
        {
            get { return BulkSize; }
            set { BulkSize = value; }
        }

        public ComboBox.ObjectCollection Comboitems
        {
            get { return TableList; }
        }

        /// <summary>Keeps the designer width: the control does not size itself to its content.</summary>
        [DefaultValue(false)]
        public bool FixedWidth
        {
            get { return !AutoSize; }
            set { AutoSize = !value; }
        }

        public event EventHandler ValueChanged
        {
            add { CheckTableClicked += value; }
            remove { CheckTableClicked -= value; }
        }

        public void HangEvent(bool subsecondTimebase)
        {
            EnableSubsecondTimebase(subsecondTimebase);
        }
    }

    /// <summary>Connection settings of a SAP HANA data base: host:port, data base, user, password and a test button.</summary>
    public class DBHanaConnectionConfigCtrl : DbConnectionFields
    {
        public DBHanaConnectionConfigCtrl()
            : base("SAP HANA")
        {
        }

        [DefaultValue("")]
        public string HanaDb
        {
            get { return Database; }
            set { Database = value; }
        }
    }

    /// <summary>
    /// The connection fields every data base editor shows: server address, data base, user,
    /// password, a test button (TestConnection) and the schema version the server reports.
    /// </summary>
    public class DbConnectionFields : UserControl
    {
        private readonly TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
        private readonly TextBox serverBox = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox userBox = new TextBox { Dock = DockStyle.Fill };
        private readonly PasswordEdit passwordBox = new PasswordEdit { Dock = DockStyle.Fill };
        private readonly Label schemaLabel = new Label { AutoSize = true };
        private readonly Button testButton = new Button { AutoSize = true };
        private readonly TextBox databaseBox = new TextBox { Dock = DockStyle.Fill };

        public event EventHandler TestConnection;

        public DbConnectionFields(string title)
        {
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(title, null);
            AddRow("Server", serverBox);
            AddRow("Database", databaseBox);
            AddRow("User", userBox);
            AddRow("Password", passwordBox);
            testButton.Text = "Test connection";
            testButton.Click += (s, e) => TestConnection?.Invoke(this, e);
            AddRow(string.Empty, testButton);
            AddRow(string.Empty, schemaLabel);
            Controls.Add(layout);
            Height = 7 * 26;
        }

        /// <summary>Adds a labelled row; extra rows of derived editors come after the common ones.</summary>
        protected void AddRow(string caption, Control control)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(control ?? new Label());
        }

        [DefaultValue("")]
        public string Server
        {
            get { return serverBox.Text; }
            set { serverBox.Text = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string Database
        {
            get { return databaseBox.Text; }
            set { databaseBox.Text = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string User
        {
            get { return userBox.Text; }
            set { userBox.Text = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string Password
        {
            get { return passwordBox.Password; }
            set { passwordBox.Password = value; }
        }

        /// <summary>Shows the data base capabilities the server reported (GetDatabaseCapabilities); null hides them.</summary>
        public void DatabaseSchemaVersion(string info)
        {
            schemaLabel.Text = info ?? string.Empty;
        }
    }

    /// <summary>
    /// Editor of a data base time level of a server data base (SQL Server, Oracle, PostgreSQL):
    /// the connection fields, the type-specific settings of DbExtra (EditExtra/StoreExtra) and
    /// the table part. Testing the connection asks the archiver for the data base's tables.
    /// </summary>
    public abstract class DbServerConfigCtrl : UserControl, IPSEdit, IComparableStateChanged, IDBCtrlInit
    {
        protected readonly DbConnectionFields Conn;
        protected readonly DbCaptionEdit TimeTable = new DbCaptionEdit { Dock = DockStyle.Top, FixedWidth = true };
        protected DBTimeLevelConfiguration LevelConfig;

        protected DbServerConfigCtrl(string title)
        {
            Conn = new DbConnectionFields(title) { Dock = DockStyle.Top };
            Conn.TestConnection += OnTestConnection;
            TimeTable.ValueChanged += OnCheckTable;
            Controls.Add(TimeTable);
            Controls.Add(Conn);
            Height = Conn.Height + TimeTable.Height;
        }

        /// <summary>Shows the type-specific settings of DbExtra.</summary>
        protected abstract void EditExtra(IDbSpecificConfiguration extra);

        /// <summary>Writes the type-specific settings back into DbExtra.</summary>
        protected abstract void StoreExtra(IDbSpecificConfiguration extra);

        public void SetControlValue(object o)
        {
            LevelConfig = o as DBTimeLevelConfiguration;
            Conn.Server = LevelConfig.DbAddress;
            Conn.Database = LevelConfig.DbName;
            Conn.User = LevelConfig.DbUser;
            Conn.Password = LevelConfig.DbPassword;
            EditExtra(LevelConfig.DbExtra);
            TimeTable.HangEvent(ModifierKeys.HasFlag(Keys.Shift));
            TimeTable.Text = LevelConfig.TableName;
            TimeTable.Value = new decimal(LevelConfig.Timebase.TotalSeconds);
            TimeTable.BatchSize = LevelConfig.BatchSize;
        }

        public void GetControlValue()
        {
            LevelConfig.DbAddress = Conn.Server;
            LevelConfig.DbName = Conn.Database;
            LevelConfig.DbUser = Conn.User;
            LevelConfig.DbPassword = Conn.Password;
            StoreExtra(LevelConfig.DbExtra);
            LevelConfig.TableName = TimeTable.Text;
            LevelConfig.Timebase = TimeSpan.FromTicks((long)(TimeTable.Value * TimeSpan.TicksPerSecond));
            LevelConfig.BatchSize = TimeTable.BatchSize;
        }

        public void ControlEditLockState()
        {
            Enabled = !LevelConfig.Locked;
        }

        public void OnDatabaseInfo(IArchiverDiagnoseProvider handle)
        {
            Conn.DatabaseSchemaVersion(handle.DoCommandEx(ArchiverDiagCommandType.GetDatabaseCapabilities, null) as string);
        }

        public void OnColorChanged(string name, int index, object[] data)
        {
            // The server's data bases have no colour settings.
        }

        private void OnCheckTable(object sender, EventArgs e)
        {
            GetControlValue();
            DBTimeLevelCtrl.CheckTable(LevelConfig, this);
        }

        /// <summary>Asks the archiver for the tables of the data base; they fill the table list.</summary>
        private void OnTestConnection(object sender, EventArgs e)
        {
            GetControlValue();
            try
            {
                IArchiverDiagnoseProvider handle = ArchiverServerProvider.Instance.GetServerHandle();
                if (handle == null)
                    return;
                using (new WaitCursor())
                {
                    DBConnectArgs connArgs = LevelConfig.CreateConnectArgs();
                    DBTablesList list = handle.DoCommandEx(ArchiverDiagCommandType.GetDatabaseTables, connArgs) as DBTablesList;
                    if (!String.IsNullOrEmpty(list?.ErrorMessage))
                    {
                        Log.DebugFormat("Failed to connect to DB at {0}: {1}", connArgs.ConnectionString, list.ErrorMessage);
                        MessageBox.Show(this, list.ErrorMessage, ClientResources.textDbHools, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (list?.TableNames != null)
                    {
                        TimeTable.Comboitems.Clear();
                        TimeTable.Comboitems.AddRange(list.TableNames.ToArray());
                        string text = list.ServerVersion != null ? string.Format(ClientResources.textConnectWithVersion, list.ServerVersion) : ClientResources.textConnectSucceeded;
                        MessageBox.Show(this, text, ClientResources.textDbHools, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugFormat("Failed to test connection: {0}", ex);
                MessageBox.Show(this, ex.Message, ClientResources.textDbHools, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>PostgreSQL level: port and OS authentication besides the common fields.</summary>
    public class DBPostgreSqlConfigCtrl : DbServerConfigCtrl
    {
        private readonly NumericUpDown portBox = new NumericUpDown { Minimum = 0, Maximum = 65535, Dock = DockStyle.Top };
        private readonly CheckBox osAuthBox = new CheckBox { Dock = DockStyle.Top };

        public DBPostgreSqlConfigCtrl()
            : base("PostgreSQL")
        {
            osAuthBox.Text = "OS authentication";
            foreach (Control c in new Control[] { osAuthBox, portBox })
            {
                Controls.Add(c);
                c.BringToFront();
                Height += c.Height;
            }
        }

        protected override void EditExtra(IDbSpecificConfiguration extra)
        {
            DbPostgresConfiguration pg = extra as DbPostgresConfiguration;
            if (pg == null)
                return;
            portBox.Value = Math.Max(portBox.Minimum, Math.Min(portBox.Maximum, pg.Port));
            osAuthBox.Checked = pg.UseOsAuthentication;
        }

        protected override void StoreExtra(IDbSpecificConfiguration extra)
        {
            DbPostgresConfiguration pg = extra as DbPostgresConfiguration;
            if (pg == null)
                return;
            pg.Port = (int)portBox.Value;
            pg.UseOsAuthentication = osAuthBox.Checked;
        }
    }
}
