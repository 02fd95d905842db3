/*
 * Edits a Postgres time-table archive configuration through two child controls, one for the
 * connection fields and one for table and timing fields. LoadData copies a matching configuration
 * into the controls and must run before SaveData, UpdateEnabledState, OnTestConnection or
 * OnUpload, since all of them use the stored configuration. SaveData writes the control values
 * back into that same object, and the button handlers call it first so a test or upload uses what
 * is on screen. On first load a diagnose provider is attached, so database names are discovered
 * whenever the connection settings change.
 */
using System;
using System.Windows.Forms;
using qualelia.Server.Archiver;
using qualelia.Controls;
using qualelia.Plugins;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.Client;
using qualelia.DBCloud.Commands;

namespace qualelia.Plugins
{
    public partial class DBPostgresConfigCtrl : UserControl, IOutputConfigControl, IDiagnoseProviderClient, ICommandReceiver
    {
        /// <summary>
        /// Set only by LoadData and stays null until a matching configuration arrives; SaveData
        /// writes back into this same object.
        /// </summary>
        private DBTimeLevelConfiguration configuration;
        /// <summary>
        /// Stops later LoadData calls from attaching a second SettingsChanged handler.
        /// </summary>
        private bool diagnoseProviderSet;

        public DBPostgresConfigCtrl()
        {
            InitializeComponent();
        }

        public void LoadData(object outputConfig)
        {
            var sqlConfig = outputConfig as DBTimeLevelConfiguration;
            // Any other object, database type or store type is ignored, leaving both the controls
            // and the stored configuration unchanged.
            if (sqlConfig != null
                && sqlConfig.DbType == DBType.Postgres
                && sqlConfig.StoreType == DataStoreType.DbTime)
            {
                if (!diagnoseProviderSet)
                {
                    var provider = ArchManager.Provider.GetDiagnoseProvider();
                    SetDiagnoseProvider(provider);
                }

                configuration = sqlConfig;
                ctConn.ServerAddress = configuration.DbAddress;
                ctConn.DatabaseName = configuration.DbName;
                ctConn.UserName = configuration.DbUser;
                ctConn.Password = configuration.DbPassword;
                // Port and OS authentication live in the driver-specific part; if that is not a
                // Postgres one, the controls keep their current values.
                var extra = configuration.DbExtra as DbPostgresConfiguration;
                if (extra != null)
                {
                    ctConn.Port = extra.Port;
                    ctConn.UseOsAuthentication = extra.UseOsAuthentication;
                }
                // Holding Shift while the data loads turns on the extended range of the time table
                // control.
                ctTimeTable.SetExtendedRange(ModifierKeys.HasFlag(Keys.Shift));

                ctTimeTable.TableName = configuration.TableName;
                ctTimeTable.Timebase = (decimal) configuration.Timebase.TotalSeconds;
                ctTimeTable.BatchSize = configuration.BatchSize;
                bool flag = configuration.Recording.SingleSampleOnSignalChange;
                // The checkbox shows the inverse: one sample per signal change means not every
                // sample is logged.
                ctTimeTable.LogEverySample = !flag;
            }
        }

        public void SaveData()
        {
            configuration.DbAddress = ctConn.ServerAddress;
            configuration.DbName = ctConn.DatabaseName;
            configuration.DbUser = ctConn.UserName;
            configuration.DbPassword = ctConn.Password;

            DbPostgresConfiguration driver = configuration.DbExtra as DbPostgresConfiguration;
            if (driver != null)
            {
                driver.Port = ctConn.Port;
                driver.UseOsAuthentication = ctConn.UseOsAuthentication;
            }

            configuration.TableName = ctTimeTable.TableName;
            // Seconds become ticks, e.g. 0.5 s × 10,000,000 ticks per second = 5,000,000 ticks;
            // the cast drops any fraction of a tick.
            configuration.Timebase = TimeSpan.FromTicks((long) (ctTimeTable.Timebase * TimeSpan.TicksPerSecond));
            configuration.BatchSize = ctTimeTable.BatchSize;
        }

        public void UpdateEnabledState()
        {
            // Disabling this control also disables both child controls.
            Enabled = !configuration.Locked;
        }

        private void OnTestConnection(object sender, EventArgs e)
        {
            // Saves first so the connect arguments match the fields on screen.
            SaveData();
            try
            {
                IArchiverDiagnoseProvider diagnose = ArchManager.Provider.GetDiagnoseProvider();
                // Without a provider the test does nothing and shows no message.
                if (diagnose == null) return;
                using (new WaitCursor())
                {
                    DBConnectArgs connArgs = configuration.CreateConnectArgs();

                    object response = diagnose.DoCommandEx(ArchiverDiagCommandType.GetTableList, connArgs);
                    var tableList = response as DBTablesList;
                    // An error message takes priority over table names; a response that is not a
                    // DBTablesList, or has no table names, shows nothing.
                    if (!String.IsNullOrEmpty(tableList?.ErrorMessage))
                    {
                        qualeliaLogger.DebugFormat("Failed to connect to DB at {0}: {1}", configuration.DbAddress, tableList.ErrorMessage);

                        MessageBox.Show(this, tableList.ErrorMessage, ctConn.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (tableList?.TableNames != null)
                    {
                        // Replaces the table-name choices with the tables the server reported.
                        ctTimeTable.TableNameItems.Clear();
                        ctTimeTable.TableNameItems.AddRange(tableList.TableNames.ToArray());
                        if(tableList.ServerVersion == null)
                            MessageBox.Show(this, ClientResources.DbTest_Connect_Ok, ctConn.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                            MessageBox.Show(this, string.Format(ClientResources.DbTest_Connect_Version_Ok, tableList.ServerVersion), ctConn.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Failed to test connection: {0}", ex);
                MessageBox.Show(this, ex.Message, ctConn.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void SetDiagnoseProvider(IArchiverDiagnoseProvider prov)
        {
            diagnoseProviderSet = true;
            // Each settings change saves the fields, builds a connection string from address, user
            // and password, and asks the captured provider to discover databases, filling the
            // database-name list when an array comes back.
            ctConn.SettingsChanged += (s, e) =>
            {
                SaveData();
                var extra = configuration.DbExtra;
                
                string connString = extra.GetConnectionString(configuration.DbAddress, configuration.DbUser, configuration.DbPassword);
                
                DiscoverDatabaseRequest req = new DiscoverDatabaseRequest()
                {
                    DbType = configuration.DbType,
                    ConnectionString = connString,
                    ConnectionTimeout = extra.ConnectionTimeout,
                };
                var diagnose = prov;
                if (diagnose == null) return;
                var ret = diagnose.DoCommandEx(ArchiverDiagCommandType.DiscoverDatabase, req) as string[];
                if (ret != null)
                {
                    ctConn.SetDatabaseNames(ret);
                }
            };
        }

        public void OnCommand(string name, int action, object[] data)
        {
        }

        void OnUpload(object sender, EventArgs e)
        {
            // Saves first so the upload sends the values currently on screen.
            SaveData();
            ConfigUploadHelper.UploadConfiguration(configuration, this);
        }
    }
}
