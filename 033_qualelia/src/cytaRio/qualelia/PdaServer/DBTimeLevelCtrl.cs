/*
 * Edits one time-level data store: its locked and active flags, its name, its position in the
 * level list and its database type. For the chosen type it hosts a type-specific editor inside
 * pnlDbConfig and caches each editor per type so switching back reuses it. SetControlValue,
 * GetControlValue, the lock state and the server info calls are forwarded to the hosted editor.
 * The checkbox and text handlers write straight into the shared configuration and flag the server
 * data as changed, but undo the UI change when the configuration is locked. CheckTable is shared
 * with the type editors to verify or create the target table on the server.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.DBCloud;
using qualelia.DBCloud.GUI;
using qualelia.Diagnostics;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.Utility;
using qualelia.View;
using qualelia.View.Utility;

namespace cytaRio.qualelia.PdaServer
{
    internal partial class DBTimeLevelCtrl : UserControl, IPSEdit, IDBCtrlInit, IComparableStateChanged
    {
        private DBTimeLevelConfiguration _levelConfig;
        /// <summary>
        /// Cache of created type editors; a type the switch does not handle is cached as null.
        /// </summary>
        private Dictionary<DBType, IPSEdit> _dbDictionary;
        private IPSEdit _currentCtrl;

        /// <summary>
        /// True except while SetControlValue itself moves the type selection, so loading a stored
        /// configuration does not overwrite it with type defaults.
        /// </summary>
        private bool _settingProperties = true;

        public DBTimeLevelCtrl()
        {
            InitializeComponent();

            _dbDictionary = new Dictionary<DBType, IPSEdit>();

            ServerUtilities.FillComboBox(cbDbTypes);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Editors currently in the panel are disposed with the control tree by
                // base.Dispose; only cached editors that were removed from the panel (Parent null)
                // need disposing here.
                foreach (Control ctrl in _dbDictionary.Values)
                {
                    if (ctrl.Parent == null)
                        ctrl.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public void SetControlValue(object o)
        {
            DBLevelsControlValue val = o as DBLevelsControlValue;
            _levelConfig = val.LevelConfig as DBTimeLevelConfiguration;
            ckLocked.Checked = _levelConfig.Locked;
            ckActive.Checked = _levelConfig.Active;
            tbDataStoreName.Text = _levelConfig.Name;
            ckLocked.Enabled = ArchiverServerProvider.Instance.Client.Authentication.HasRight(PdaServerRightsFlag.ChangeLockedDataStores);
            // Position of this configuration in the full level list, or -1 if it is not in the
            // list.
            tbIndex.Text = val.LevelConfigs.DBLevels.IndexOf(_levelConfig).ToString();

            // The combo items and ServerUtilities.DatabaseTypes are treated as parallel, so the
            // type's array index is also its combo index; -1 clears the selection.
            int newIndex = Array.FindIndex(ServerUtilities.DatabaseTypes, IsDBEditDialog);
            if (cbDbTypes.SelectedIndex != newIndex)
            {
                // Suppresses the defaults reset in InitSelectedCtrl while the change comes from
                // loading rather than from the user.
                _settingProperties = false;
                cbDbTypes.SelectedIndex = newIndex;
                _settingProperties = true;
            }

            // Reloads the hosted editor whether or not the selection changed; when it changed,
            // OnDbTypeChanged has already loaded it once.
            _currentCtrl?.SetControlValue(_levelConfig);
        }

        public void GetControlValue()
        {
            // A locked configuration is never overwritten from the editor.
            if (_levelConfig.Locked)
                return;
            _currentCtrl?.GetControlValue();
        }

        public void OnDatabaseInfo(IArchiverDiagnoseProvider handle)
        {
           
            if (_currentCtrl is IDBCtrlInit withDB)
                withDB.OnDatabaseInfo(handle);
        }

        public void OnColorChanged(string name, int index, object[] data)
        {
            var withColor = _currentCtrl as IDBCtrlInit;
            withColor?.OnColorChanged(name, index, data);
        }

        public void ControlEditLockState()
        {
            bool locked = _levelConfig.Locked;
            lblTable.Enabled = !locked;
            lblDatabaseType.Enabled = !locked;
            label5.Enabled = !locked;
            ckActive.Enabled = !locked;
            tbDataStoreName.Enabled = !locked;
            groupBoxLine2.Enabled = !locked;
            _currentCtrl?.ControlEditLockState();
        }

        public void OnKeyStateChanged()
        {
            // Setting Checked raises OnActiveChanged, which does the actual update and change
            // notification.
            if (!ckLocked.Checked)
            {
                ckActive.Checked = !ckActive.Checked;
            }
        }

        private void OnActiveChanged(object sender, EventArgs e)
        {
            // Comparing first avoids redundant change notifications, including when
            // SetControlValue assigns the stored value; when the locked branch reverts the
            // checkbox, the re-raised event finds the values equal and stops.
            if (_levelConfig.Active != ckActive.Checked)
            {
                if (_levelConfig.Locked)
                {
                    ckActive.Checked = _levelConfig.Active;
                    return;
                }
                _levelConfig.Active = ckActive.Checked;
                ArchiverServerProvider.Instance.SetSomethingChanged();
            }
        }

        private void OnLockChanged(object sender, EventArgs e)
        {
            if (_levelConfig.Locked != ckLocked.Checked)
            {
                // The pending edits must be committed before Locked is set, because
                // GetControlValue returns early once the configuration is locked.
                if (ckLocked.Checked)
                {
                    GetControlValue();
                }
                _levelConfig.Locked = ckLocked.Checked;
                ControlEditLockState();
                ArchiverServerProvider.Instance.SetSomethingChanged();
            }
        }

        private void OnChangeLevelName(object sender, EventArgs e)
        {
            // Same pattern as OnActiveChanged: only a real difference is stored, and a locked
            // configuration restores the old name instead.
            if (tbDataStoreName.Text != _levelConfig.Name)
            {
                if (_levelConfig.Locked)
                {
                    tbDataStoreName.Text = _levelConfig.Name;
                    return;
                }
                _levelConfig.Name = tbDataStoreName.Text;
                ArchiverServerProvider.Instance.SetSomethingChanged();
            }
        }

        private void OnDbTypeChanged(object sender, EventArgs e)
        {
            if (cbDbTypes.SelectedIndex < 0)
            {
                // No selection removes any hosted editor from the panel but keeps it in the cache.
                _currentCtrl = null;
                pnlDbConfig.Controls.Clear();
                return; // uninitialized
            }
            _levelConfig.DbType = ServerUtilities.DatabaseTypes[cbDbTypes.SelectedIndex];
            InitSelectedCtrl();
            _currentCtrl?.SetControlValue(_levelConfig);
        }

        private void InitSelectedCtrl()
        {
            // A cache miss creates the editor for the type; MindSphere is rejected with an
            // exception, and an unhandled type leaves a null editor.
            if (!_dbDictionary.TryGetValue(_levelConfig.DbType, out _currentCtrl))
            {
                switch (_levelConfig.DbType)
                {
                    case DBType.SapHana:
                        _currentCtrl = new DBHanaConfigCtrl();
                        break;
                    case DBType.MindSphere:
                        throw new NotSupportedException("MindSphere has its own data store module");                        
                    case DBType.MsSqlServer:
                        _currentCtrl = new DBSqlConfigCtrl();
                        break;
                    case DBType.Oracle:
                        _currentCtrl = new DBOracleConfigCtrl();
                        break;
                    case DBType.PostgreSql:
                        _currentCtrl = new DBPostgreSqlConfigCtrl();
                        break;
                    case DBType.MySql:
                        _currentCtrl = new DBMySqlConfigCtrl();
                        break;
                }
                _dbDictionary[_levelConfig.DbType] = _currentCtrl;
            }
            ArchiverServerProvider.Instance.InitializeCtrl();
            if (_currentCtrl == null)
                return;

            // Only a user-chosen type change resets the configuration to that type's defaults.
            if (_settingProperties)
                SetCurrentDbTypeDefaults();
            
            Control ctrl = _currentCtrl as Control;
            if (!pnlDbConfig.Controls.Contains(ctrl))
            {
                // Swaps in the new editor and sizes the group box to fit it, e.g. a panel top of
                // 40 and an editor height of 120 give a height of 160.
                pnlDbConfig.Controls.Clear();
                ctrl.Location = new Point(0,0);
                ctrl.Dock = DockStyle.Top;                
                groupBoxLine2.Height = pnlDbConfig.Top + ctrl.Height;
                pnlDbConfig.Controls.Add(ctrl);
            }
        }

        private void SetCurrentDbTypeDefaults()
        {
            // Clears the connection fields and sets a one-second timebase before applying the
            // per-type defaults below.
            _levelConfig.DbAddress = string.Empty;
            _levelConfig.DbName = string.Empty;
            _levelConfig.DbPassword = string.Empty;
            _levelConfig.DbUser = string.Empty;
            _levelConfig.Timebase = TimeSpan.FromSeconds(1);
            _levelConfig.TableName = string.Empty;

            switch (_levelConfig.DbType)
            {
                case DBType.SapHana:
                    _levelConfig.DbAddress = "hanaServer:39013";
                    break;
                case DBType.MsSqlServer:
                    DbMsSqlServerConfiguration sqlConfig = _levelConfig.DbExtra as DbMsSqlServerConfiguration;
                    sqlConfig.AuthenticationType = MsSqlServerAuthenticationType.Standard;
                    break;
                case DBType.Oracle:
                    DbOracleConfiguration oraConfig = _levelConfig.DbExtra as DbOracleConfiguration;
                    // 1521, 5432 and 3306 are the usual default ports of Oracle, PostgreSQL and
                    // MySQL.
                    oraConfig.Port = 1521;
                    oraConfig.UseOsAuthentication = false;
                    oraConfig.UseSid = false;
                    oraConfig.AddressHandling = DbOracleAddressHandling.ConnectionString;
                    break;
                case DBType.PostgreSql:
                    DbPostgresConfiguration pgConfig = _levelConfig.DbExtra as DbPostgresConfiguration;
                    pgConfig.Port = 5432;
                    pgConfig.UseOsAuthentication = false;
                    break;
                case DBType.MySql:
                    DbMysqlConfiguration mySqlConfig = _levelConfig.DbExtra as DbMysqlConfiguration;
                    mySqlConfig.Port = 3306;
                    break;
            }
        }

        internal static void CheckTable(DBTimeLevelConfiguration levelConfig, IWin32Window control)
        {
            string caption = ClientResources.textDbHools;
            // A configuration without signals is rejected before contacting the server.
            if (levelConfig.Signals.Count == 0)
            {
                MessageBox.Show(control, ClientResources.textCheckNoSignals, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                IArchiverDiagnoseProvider handle = ArchiverServerProvider.Instance.GetServerHandle();
                if (handle == null)
                    return;

                using (new WaitCursor())
                {
                    // The server receives the whole configuration in compressed form and returns
                    // the comparison between it and the existing table.
                    CompressedXml compressed = levelConfig.Compress();
                    TableCheckResult newTableCheck = handle.DoCommandEx(ArchiverDiagCommandType.TableCheck, compressed) as TableCheckResult;
                    if (newTableCheck == null)
                        return;

                    // The results form can modify the check result passed by reference and returns
                    // true only when table creation should proceed.
                    if (TableCheckForm.ShowTableCheckResults(control, caption, ref newTableCheck))
                    {
                        var tuple = new Tuple<DBConnectArgs, TableCheckResult>(levelConfig.CreateConnectArgs(), newTableCheck);
                        string result = handle.DoCommandEx(ArchiverDiagCommandType.TableCreate, tuple) as string;
                        if (result == null)
                            return;

                        // The server marks failures with an "ERROR:" prefix, which is removed
                        // before display, e.g. "ERROR:no access" is shown as "no access".
                        if (result.StartsWith("ERROR:"))
                        {
                            result = result.Substring("ERROR:".Length);
                            MessageBox.Show(control, result, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show(control, result, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Failed to check table: {0}", ex);
                MessageBox.Show(control, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Predicate for Array.FindIndex that matches the configuration's current database type.
        /// </summary>
        private bool IsDBEditDialog(DBType t)
        {
            return t == _levelConfig.DbType;
        }
    }
}
