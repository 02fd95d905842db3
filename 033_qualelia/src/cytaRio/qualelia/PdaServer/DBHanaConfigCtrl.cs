/*
 * Edits the SAP HANA connection and table settings of one time-level data store configuration.
 * SetControlValue keeps the passed configuration object as shared state and copies its fields into
 * the connection sub-control and the table editor. GetControlValue writes the edited values back
 * into that same object, so SetControlValue must run before any other member. Both the connection
 * test and a change in the table editor first commit the edits, then query the archiver server
 * through its diagnose handle and report the outcome in message boxes.
 */
using System;
using System.Linq;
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

namespace cytaRio.qualelia.PdaServer
{
    public partial class DBHanaConfigCtrl : UserControl, IPSEdit, IComparableStateChanged, IDBCtrlInit
    {
        /// <summary>
        /// The object passed to SetControlValue, kept by reference rather than copied, so every
        /// commit lands directly in the caller's configuration.
        /// </summary>
        private DBTimeLevelConfiguration _levelConfig;

        public DBHanaConfigCtrl()
        {
            InitializeComponent();
        }

        public void SetControlValue(object o)
        {
            _levelConfig = o as DBTimeLevelConfiguration;
            this.ctConn.Server = _levelConfig.DbAddress;
            this.ctConn.HanaDb = _levelConfig.DbName;
            this.ctConn.User = _levelConfig.DbUser;
            this.ctConn.Password = _levelConfig.DbPassword;

            // Passes to the table editor whether Shift is held at the moment the values are
            // loaded.
            this.ctTimeTable.HangEvent(ModifierKeys.HasFlag(Keys.Shift));
            this.ctTimeTable.Text = _levelConfig.TableName;
            // The timebase is shown in seconds as a decimal, e.g. a timebase of 1.5 s is shown as
            // 1.5.
            this.ctTimeTable.Value = new decimal(_levelConfig.Timebase.TotalSeconds);
            this.ctTimeTable.BatchSize = _levelConfig.BatchSize;
        }

        public void GetControlValue()
        {
            _levelConfig.DbAddress = this.ctConn.Server;
            _levelConfig.DbName = this.ctConn.HanaDb;
            _levelConfig.DbUser = this.ctConn.User;
            _levelConfig.DbPassword = this.ctConn.Password;
            // The table name is stored upper-cased whatever case was typed, e.g. "data" becomes
            // "DATA".
            _levelConfig.TableName = this.ctTimeTable.Text.ToUpper();
            // Converts seconds back to ticks: 2.5 × 10,000,000 = 25,000,000 ticks, i.e. 2.5 s; the
            // cast drops any fraction of a tick.
            _levelConfig.Timebase = TimeSpan.FromTicks((long) (this.ctTimeTable.Value* TimeSpan.TicksPerSecond) );
            _levelConfig.BatchSize = this.ctTimeTable.BatchSize;
        }

        public void ControlEditLockState()
        {
            // Disables both child editors together while the configuration is locked.
            Enabled = !_levelConfig.Locked;
        }

        private void OnTestConnection(object sender, EventArgs e)
        {
            // Commits the typed values first so the connection arguments built below match what is
            // on screen.
            GetControlValue();
            try
            {
                IArchiverDiagnoseProvider handle = ArchiverServerProvider.Instance.GetServerHandle();
                // Without a server handle there is nothing to test, and the method returns without
                // any message.
                if (handle == null)
                    return;

                using (new WaitCursor())
                {
                    var connArgs = _levelConfig.CreateConnectArgs();
                    DBTablesList list = handle.DoCommandEx(ArchiverDiagCommandType.GetDatabaseTables, connArgs) as DBTablesList;

                    // A non-empty error message takes precedence over any table list; a reply that
                    // is not a DBTablesList shows nothing at all.
                    if (!String.IsNullOrEmpty(list?.ErrorMessage))
                    {
                        qualeliaLogger.DebugFormat("Failed to connect to DB at {0}: {1}", connArgs.ConnectionString, list.ErrorMessage);
                        MessageBox.Show(this, list.ErrorMessage, 
                            ClientResources.textDbHools, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (list?.TableNames != null)
                    {
                        // Replaces the table editor's choices with the tables found on the server.
                        this.ctTimeTable.Comboitems.Clear();
                        this.ctTimeTable.Comboitems.AddRange(list.TableNames.ToArray());
                        if (list.ServerVersion != null)
                            MessageBox.Show(this, string.Format(ClientResources.textConnectWithVersion, list.ServerVersion), 
                                ClientResources.textDbHools, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                            MessageBox.Show(this, ClientResources.textConnectSucceeded, 
                                ClientResources.textDbHools, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }                    
                }                
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Failed to test connection: {0}", ex);
                MessageBox.Show(this, ex.Message, 
                    ClientResources.textDbHools, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            // Commits the edit, then runs the shared table check against the updated
            // configuration.
            GetControlValue();
            DBTimeLevelCtrl.CheckTable(_levelConfig, this);
        }

        public void OnDatabaseInfo(IArchiverDiagnoseProvider handle)
        {
            // Asks the server for its database capabilities text and hands it to the connection
            // sub-control for display.
            string info = handle.DoCommandEx(ArchiverDiagCommandType.GetDatabaseCapabilities, null) as string;
            this.ctConn.DatabaseSchemaVersion(info);
        }

        public void OnColorChanged(string name, int index, object[] data)
        {
        }


    }
}
