/*
 * Edits and monitors the multi-station settings of an IoMngrConfBlock. SetObject copies the
 * configuration into combo boxes, spinners and two station grids, and SaveObject writes the scalar
 * settings back; station rows, by contrast, are added to and removed from the configuration lists
 * at once. Mode changes are written into conf immediately and drive UpdateDisplay, which shows,
 * hides and sizes the panels. SetDiagPort sends a diagnose request, and ProcessDiagnoseResult
 * applies only the answer to the latest request to the diagnostics tab. AskChangeSlave
 * reconfigures the focused remote station through .NET Remoting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.HD;
using qualelia.Controls;
using qualelia.Client.IoManager.MultiStation;
using System.Runtime.Remoting;
using qualelia.Diagnostics;
using System.Collections.Generic;
using qualelia.View.Utility;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Editors;
using DevExpress.XtraGrid;
using qualelia.Utility;
using qualelia.View.Utility.TaskDialog;
using System.Linq;

namespace qualelia.Controls
{
    public partial class MultiStationControl : UserControl, iIoMngrConfObject, iIoMngrDiagObject
    {
        /// <summary>
        /// Set by SetObject; the event handlers that read conf or this block expect SetObject to
        /// have run first.
        /// </summary>
        private IoMngrConfBlock m_configBlock = null;
        private IocaMultiStation conf;
        /// <summary>
        /// Holds the ID returned by the last SetRequests call, so results of older requests can be
        /// told apart and dropped.
        /// </summary>
        private int lastDiagRequestID = -1;

        /// <summary>
        /// Diagnostic rows, updated in place by index in ProcessDiagnoseResult so that the grid
        /// keeps its state between updates.
        /// </summary>
        private BindingList<ConnectionInfo> connections;
        private SyncLinkEditorHelper m_syncLinkHelper;
        private MultiStationGridHelper m_gridHelper;
        private MultiStationGridHelper m_unSyncedGridHelper;
        /// <summary>
        /// Kept parallel to conf.master_connections: row i wraps configuration entry i, and
        /// DeleteStation depends on that order.
        /// </summary>
        private BindingList<StationInfo> stations;
        /// <summary>
        /// Kept parallel to conf.unsync_connections in the same way as stations.
        /// </summary>
        private BindingList<StationInfo> unsync_stations;
        /// <summary>
        /// Group captions for the diagnostics grid, indexed by the numeric Mode value of a group
        /// row.
        /// </summary>
        private readonly string[] UnSyncedStationModes;

        public MultiStationControl()
        {
            // Built before InitializeComponent and only read afterwards, by the group-row drawing
            // handler.
            UnSyncedStationModes = new string [] { IOManagerStrings.Get("MS_ControlConnections"), IOManagerStrings.Get("MS_DataConnections"), IOManagerStrings.Get("MS_UnSyncedConnections") };
            InitializeComponent();
            // The item order must match the MultiStationMode values, because SetObject, SaveObject
            // and Mode convert between SelectedIndex and the enum by a plain cast.
            cbMode.Items.AddRange(new[]
            {
                IOManagerStrings.Get("MS_Standalone"),
                IOManagerStrings.Get("MS_Master"),
                IOManagerStrings.Get("MS_Slave"),
                IOManagerStrings.Get("MS_SlaveWithoutMaster")
            });
            // All panels stay hidden until UpdateDisplay runs with a configuration, which
            // UpdateDisplay skips while conf is null.
            pnlConfig.Visible = false;
            pnlGrid.Visible = false;
            pnlUnSynced.Visible = false;

            // Each helper supplies the repository editor for its column; the two grid helpers are
            // separate instances bound to their own grids.
            m_syncLinkHelper = new SyncLinkEditorHelper();
            colSyncLink.ColumnEdit = m_syncLinkHelper.repCBSyncLink;
            m_gridHelper = new MultiStationGridHelper(gridConfig, this);
            colAddress.ColumnEdit = m_gridHelper.repAddress;
            stations = new BindingList<StationInfo>();
            gridConfig.DataSource = stations;

            m_unSyncedGridHelper = new MultiStationGridHelper(gridUnSyncedConfig, this);
            colUnsyncedAddress.ColumnEdit = m_unSyncedGridHelper.repAddress;
            unsync_stations = new BindingList<StationInfo>();
            gridUnSyncedConfig.DataSource = unsync_stations;
            
            connections = new BindingList<ConnectionInfo>();
            gridDiag.DataSource = connections;

            tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
            tabConfig.ImageIndex = 173;
            tabDiag.ImageIndex = 56;

            // The image indices used here come from the shared SignalTreeImageList.
            tabControl1.SelectedTab = tabConfig;

            btConfig.Image = qualelia.IoConfiguration.SignalTreeImageList.List.Images[26];
        }
        
        #region public interface

        public virtual void SetObject(object config, object project)
        {
            // The same cast object is expected to be an IoMngrConfBlock; its m_Configuration is
            // read on the next line.
            m_configBlock = (config as IoMngrConfBlock);
            conf = m_configBlock.m_Configuration;

            // Setting the index may raise OnModeChanged, but conf already holds this mode, so the
            // handler only runs UpdateDisplay.
            cbMode.SelectedIndex = (int)conf.multistationmode;
            // Out-of-range stored values are clamped to the spinner range; for example, a timeout
            // of 500 becomes 300 and a timeout of 0 becomes 1.
            spTimeout.Value = Math.Max(spTimeout.Minimum, Math.Min(spTimeout.Maximum, conf.timeout));
            spPortNr.Value = Math.Max(spPortNr.Minimum, Math.Min(spPortNr.Maximum, conf.portnr));

            // Fills the sync-link editor used by the SyncLink column.
            m_syncLinkHelper.FillSyncLinks(m_configBlock);

            // Rows are rebuilt from conf, so the row order matches the configuration lists.
            stations.Clear();
            foreach (iocaMultiStationMaster conn in conf.master_connections)
            {
                stations.Add(new StationInfo(conn, true));
            }

            unsync_stations.Clear();
            foreach (iocaMultiStationMaster conn in conf.unsync_connections)
            {
                unsync_stations.Add(new StationInfo(conn, false));
            }

            // As with cbMode, the handler finds conf already equal and only refreshes the layout.
            cbUnSyncedMode.SelectedIndex = (int)conf.unsynch_station_mode;
            // The address list must be loaded before the stored address can be matched against it
            // below.
            UpdateLocalIpAddresses();

            // The stored address is put into Text first, and the loop below then selects the
            // matching list item when the address is found.
            cbUnSyncedLocalIP.Text = conf.udp_LocalIpAddress;
            //search for local ip address, if found select this item
            foreach (string s in cbUnSyncedLocalIP.Items)
            {
                if (s == conf.udp_LocalIpAddress)
                {
                    cbUnSyncedLocalIP.SelectedItem = s;
                    break;
                }
            }
            
            tbUnSyncedMulticast.Text = conf.udp_MulticastIpAddress;
            NumericUpDownHelper.SetIntValue(spUnSyncedPort, conf.udp_Port);
            NumericUpDownHelper.SetIntValue(spUnSyncedTTL, conf.udp_TTL);
            NumericUpDownHelper.SetIntValue(spUnicastPortNr, conf.unicastPort);
        }

        /// <summary>
        /// Only the scalar settings are written here; station rows were already added to or removed
        /// from conf when they were edited.
        /// </summary>
        public virtual void SaveObject()
        {
            conf.multistationmode = (MultiStationMode)cbMode.SelectedIndex;
            conf.timeout = Convert.ToInt32(spTimeout.Value);
            conf.portnr = Convert.ToInt32(spPortNr.Value);
            conf.unsynch_station_mode = (UnSyncedStationsMode)cbUnSyncedMode.SelectedIndex;
            // The local address is stored as the combo text rather than as the selected item.
            conf.udp_LocalIpAddress = cbUnSyncedLocalIP.Text;
            conf.udp_MulticastIpAddress = tbUnSyncedMulticast.Text;
            conf.udp_Port = NumericUpDownHelper.GetIntValue(spUnSyncedPort);
            conf.udp_TTL = NumericUpDownHelper.GetIntValue(spUnSyncedTTL);
            conf.unicastPort = NumericUpDownHelper.GetIntValue(spUnicastPortNr);
        }

        /// <summary>
        /// Asks the connected runtime for its local IP addresses and puts them into the local-IP
        /// combo.
        /// </summary>
        private void UpdateLocalIpAddresses()
        {
            // When offline or without an IDiagnoseProvider3, the existing items are left
            // unchanged.
            if (IOManager.Instance.IsOffline)
                return;
            IDiagnoseProvider3 provider = IOManager.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
            if (provider == null)
                return;
            IOManager.Instance.Cursor = Cursors.WaitCursor;
            try
            {
                // Any exception leaves the old items in place, because Clear only runs after the
                // command has returned.
                List<string> addresses = provider.DoCommandEx(DiagCommandType.GetLocalIpAddresses, null) as List<string>;
                cbUnSyncedLocalIP.Items.Clear();
                if (addresses != null)
                    cbUnSyncedLocalIP.Items.AddRange(addresses.ToArray());
            }
            catch (Exception)
            {
            }
            // The wait cursor is reset here, after the try block, so it is also reset when the
            // command throws.
            IOManager.Instance.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Read from the combo box, so it reflects the user's current choice even before SaveObject
        /// runs.
        /// </summary>
        public MultiStationMode Mode { get { return (MultiStationMode)cbMode.SelectedIndex; } }

        #region event handling

        /// <summary>
        /// Writes the new mode into conf at once, rolls it back when the multi-station modules
        /// cannot be mapped, and keeps the unsynchronized-station mode consistent with the chosen
        /// mode.
        /// </summary>
        private void OnModeChanged(object sender, EventArgs e)
        {
            MultiStationMode newMan = (MultiStationMode)cbMode.SelectedIndex;
            if (conf.multistationmode != newMan)
            {
                MultiStationMode oldMain = conf.multistationmode;
                // Written before the update call, so that the call works with the new mode.
                conf.multistationmode = newMan;
                if (!m_configBlock.UpdateAllMultiStationModulesIpAddress((iocaMainForm)IOManager.Instance))
                {
                    MessageBox.Show(this, IOManagerStrings.Get("MultiStationCantMapSyncModule"), IOManager.Instance.GetCaption(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    conf.multistationmode = oldMain;
                    // Resetting the combo re-enters this handler, which then finds the modes equal
                    // and only refreshes the layout.
                    cbMode.SelectedIndex = (int)conf.multistationmode;
                }
                else if (conf.multistationmode == MultiStationMode.slaveWithoutMaster && conf.unsynch_station_mode == UnSyncedStationsMode.unSyncedDisabled)
                {
                    // A slave without master needs unsynchronized stations, so a disabled setting
                    // is switched to the UDP mode.
                    conf.unsynch_station_mode = UnSyncedStationsMode.unSyncedUdpEManager;
                }
                // Brings the second combo in line with conf; its own handler then sees equal
                // values.
                cbUnSyncedMode.SelectedIndex = (int)conf.unsynch_station_mode;
                // The tree update is told whether any multi-station mode other than standalone is
                // active.
                IOManager.Instance.UpdateTreeForMultiStationMode(conf.multistationmode != MultiStationMode.standalone);
            }
            UpdateDisplay();
        }

        private void OnUnSyncedModeChanged(object sender, EventArgs e)
        {
            // Cast by index, so the resource-loaded items of cbUnSyncedMode must follow the
            // UnSyncedStationsMode order.
            UnSyncedStationsMode newMan = (UnSyncedStationsMode)cbUnSyncedMode.SelectedIndex;

            if (conf.unsynch_station_mode != newMan)
            {
                // a slave without master always needs unsynchronized stations
                if (newMan == UnSyncedStationsMode.unSyncedDisabled && conf.multistationmode == MultiStationMode.slaveWithoutMaster)
                    cbUnSyncedMode.SelectedIndex = (int)conf.unsynch_station_mode;
                else
                    conf.unsynch_station_mode = newMan;
            }
            UpdateDisplay();
        }

        /// <summary>
        /// Panel sizes are computed from the tab height, so they are recomputed on every resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateDisplay();
        }

        /// <summary>
        /// Shows the panels that belong to the current modes and distributes the tab height among
        /// them.
        /// </summary>
        private void UpdateDisplay()
        {
            if (conf == null)
                return;
            // hide or show special settings
            MultiStationMode mode = conf.multistationmode;
            UnSyncedStationsMode unSyncedMode = conf.unsynch_station_mode;
            // Timeout and port apply to master and slave; the station grid is shown only for
            // master.
            pnlConfig.Visible = mode == MultiStationMode.master || mode == MultiStationMode.slave;
            pnlGrid.Visible = mode == MultiStationMode.master;
            pnlUnSynced.Visible = (mode != MultiStationMode.standalone);
            pnlUnSyncedMulticastConfig.Visible = unSyncedMode == UnSyncedStationsMode.unSyncedUdpEManager;
            pnlUnSyncedUnicastConfig.Visible = unSyncedMode == UnSyncedStationsMode.unSyncedTcpEManager;

            // Example for master with TCP: a tab height of 400 and a grid top of 40 give a grid
            // height of 180, and the unsynchronized panel then starts at 220 and is 180 high.
            if (mode == MultiStationMode.master)
            {
                pnlUnSynced.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                // In the other modes, the grid gets all the height that remains above the space
                // needed for the multicast settings.
                if (unSyncedMode == UnSyncedStationsMode.unSyncedTcpEManager)
                    pnlGrid.Height = (tabConfig.Height - pnlGrid.Top) / 2;
                else
                    pnlGrid.Height = tabConfig.Height - pnlUnSyncedMulticastConfig.Bottom - pnlGrid.Top;
                pnlUnSynced.Top = pnlGrid.Bottom;
                pnlUnSynced.Height = tabConfig.Height - pnlUnSynced.Top;
            }
            else
            {
                pnlUnSynced.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // A slave without master shows no timeout or port panel, so the unsynchronized
                // panel moves up into its place.
                if (mode == MultiStationMode.slaveWithoutMaster)
                    pnlUnSynced.Top = pnlConfig.Top;
                else
                    pnlUnSynced.Top = pnlConfig.Bottom;
                pnlUnSynced.Height = tabConfig.Height - pnlUnSynced.Top;
            }
            // The unicast panel shares the multicast panel's position and stretches to 3 pixels
            // above the bottom of its parent.
            pnlUnSyncedUnicastConfig.Top = pnlUnSyncedMulticastConfig.Top;
            pnlUnSyncedUnicastConfig.Height = pnlUnSynced.Height - pnlUnSyncedUnicastConfig.Top - 3;
        }

        private void OnBtAddUnSyncedContainerClick(object sender, EventArgs e)
        {
            AddStation(false);
        }

        private void OnBtDeleteUnSyncedClick(object sender, EventArgs e)
        {
            DeleteStation(false);
        }

        private void OnBtAddClick(object sender, EventArgs e)
        {
            AddStation(true);
        }

        private void OnBtDeleteClick(object sender, EventArgs e)
        {
            DeleteStation(true);
        }

        /// <summary>
        /// Appends a station to the configuration and to the grid, opens the address editor, and
        /// removes the station again if no client name results from it.
        /// </summary>
        private iocaMultiStationMaster AddStation(bool synced)
        {
            var grid = synced ? gridViewConfig : gridViewUnSyncedConfig;
            // The local name stations shadows the field; the BindingList field is reached through
            // this.stations on the next line.
            var stations = synced ? conf.master_connections : conf.unsync_connections;
            var info = synced ? this.stations : unsync_stations;

            // get new station entry
            iocaMultiStationMaster newStation = new iocaMultiStationMaster();
            newStation.name = "";
            newStation.clientname = "";
            newStation.portnr = conf.portnr;
            // The ID is one past the last entry's ID, or 0 for an empty list; for example, a last
            // ID of 4 gives 5.
            newStation.id = 0; // first
                
            iocaMultiStationMaster lastMaster = stations.Count > 0 ? stations[stations.Count - 1] : null;
            if (lastMaster != null)
                newStation.id = lastMaster.id + 1;

            // add to config
            stations.Add(newStation);

            // add info to list
            info.Add(new StationInfo(newStation, synced));
            // make editing possible
            grid.FocusedRowHandle = info.Count - 1;
            // The Address column is found by its field name.
            grid.FocusedColumn = grid.Columns["Address"];
            grid.ShowEditor();
            // start editing right away to allow entering address
            ButtonEdit editor = grid.ActiveEditor as ButtonEdit;
            // Clicking the first button of the address editor starts the address entry, and the
            // code below then checks its outcome.
            editor.PerformClick(editor.Properties.Buttons[0]);

            if (string.IsNullOrEmpty(newStation.clientname))
            {
                // Both lists lose their last entry together, so they stay parallel.
                info.RemoveAt(info.Count - 1);
                stations.RemoveAt(stations.Count - 1);
            }

            // The entry is returned even after it was removed again; the callers in this file
            // ignore the return value.
            return newStation;
        }

        private void DeleteStation(bool synced)
        {
            var grid = synced ? gridViewConfig : gridViewUnSyncedConfig;
            var stations = synced ? conf.master_connections : conf.unsync_connections;
            var info = synced ? this.stations : unsync_stations;

            // get config of selected rows
            StationInfo sel = grid.GetRow(grid.FocusedRowHandle) as StationInfo;
            if (sel == null)
                return;
            int pos = info.IndexOf(sel);
            if (pos < 0)
                return;
            // delete selected rows
            info.RemoveAt(pos);

            // delete configs
            stations.RemoveAt(pos);
        }

        /// <summary>
        /// Colors each diagnostics row by connection state and takes the display text directly from
        /// the ConnectionInfo.
        /// </summary>
        private void gridViewDiag_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            ConnectionInfo info = gridViewDiag.GetRow(e.RowHandle) as ConnectionInfo;
            if (info != null)
            {
                if (!info.IsConnected)
                {
                    e.Appearance.BackColor = Color.Gainsboro;
                }
                else
                {
                    e.Appearance.BackColor = Color.PaleGreen;
                }

                if (e.Column == colDiagName)
                    e.DisplayText = info.Name;
                else if (e.Column == colDiagEndPoint)
                    e.DisplayText = info.EndPoint;
                else if (e.Column == colDiagMsgRecv)
                    e.DisplayText = info.MsgRecv.ToString();
                else if (e.Column == colDiagMsgSent)
                    e.DisplayText = info.MsgSent.ToString();
            }
        }

        /// <summary>
        /// The diagnostics grid is grouped by the Mode column, and this turns each group's numeric
        /// value into a caption.
        /// </summary>
        private void gridViewDiag_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            GridGroupRowInfo info = e.Info as GridGroupRowInfo;
            if (info != null)
            {
                // convert code of Mode in string
                int mode = (int)info.EditValue;
                // The index is clamped, so out-of-range values still find a caption: 5 maps to the
                // last entry and -1 maps to the first.
                info.GroupText = UnSyncedStationModes[Math.Max(0, Math.Min(mode, UnSyncedStationModes.Length-1))];
            }
        }

        private void btConfig_Click(object sender, EventArgs e)
        {
            AskChangeSlave();
        }
        #endregion event handling

        #endregion

        #region IiomngrDiagObject members

        public void SetDiagPort(IDiagnoseProvider node)
        {
            if (conf == null || node == null)
                return;
            try
            {
                // Only the returned ID is kept; ProcessDiagnoseResult compares incoming results
                // against it.
                lastDiagRequestID = node.SetRequests(new[] { new DiagnoseRequest(DiagnoseRequestType.MultiStationDiag) }, 250);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies one multi-station diagnose result: the mode text, the unsynchronized-station
        /// state and the connection rows.
        /// </summary>
        public void ProcessDiagnoseResult(string port, int reqID, object[] res)
        {
            if (reqID != lastDiagRequestID)
                return;
            if (res.Length < 1)
                return;
            qualelia.IoConfiguration.CMultiStationDiag mainDiag = res[0] as qualelia.IoConfiguration.CMultiStationDiag;
            // When the result carries no diagnose object, all displays are cleared and the
            // connection list is emptied.
            if (mainDiag == null)
            {
                TBHelper.Update(tbActMode, "");
                TBHelper.UpdateBackColor(tbActMode, SystemColors.Control);
                TBHelper.Update(tbUnSyncedState, "");
                TBHelper.UpdateBackColor(tbUnSyncedState, SystemColors.Control);
                connections.Clear();
                return;
            }

            if ((int)mainDiag.ActualMode == (int)MultiStationMode.standalone)
                TBHelper.Update(tbActMode, IOManagerStrings.Get("MS_Standalone"));
            else if ((int)mainDiag.ActualMode == (int)MultiStationMode.master)
                TBHelper.Update(tbActMode, IOManagerStrings.Get("MS_Master"));
            else if ((int)mainDiag.ActualMode == (int)MultiStationMode.slave)
                TBHelper.Update(tbActMode, IOManagerStrings.Get("MS_Slave"));
            else if ((int)mainDiag.ActualMode == (int)MultiStationMode.slaveWithoutMaster)
                TBHelper.Update(tbActMode, IOManagerStrings.Get("MS_SlaveWithoutMaster"));
            else
                TBHelper.Update(tbActMode, mainDiag.ActualMode.ToString() + "?");

            // Green when the running mode equals the configured one, red otherwise.
            TBHelper.UpdateBackColor(tbActMode, mainDiag.ActualMode == mainDiag.ConfiguredMode ? Color.Lime : Color.Red);
            //unsynch station
            if((int)mainDiag.UnSynchronizedState == 0 ||
               string.IsNullOrEmpty(mainDiag.UnSynchronizedStateMsg))
            {
                TBHelper.Update(tbUnSyncedState, IOManagerStrings.Get("Disabled"));
                TBHelper.UpdateBackColor(tbUnSyncedState, Color.LightGray);
            }
            else
            {
                TBHelper.Update(tbUnSyncedState, mainDiag.UnSynchronizedStateMsg);
                TBHelper.UpdateBackColor(tbUnSyncedState, mainDiag.UnSynchronizedState == 1 ? Color.Lime : Color.Red);
            }
            
            // fast means only values changed, so a repaint is enough; slow means rows were added
            // or removed, so the data source has to be refreshed.
            bool fast = false;
            bool slow = false;
            
            // update connections 
            for (int i=0; i<mainDiag.Connections.Count; ++i)
            {
                CMultiStationConnectionDiag diag = mainDiag.Connections[i];
                // Rows are matched by position; for example, 3 existing rows and 5 incoming
                // connections update 3 rows and add 2.
                if (i < connections.Count)
                {
                    if (connections[i].Update(diag))
                        fast = true;
                }
                else
                {
                    // new connection
                    connections.Add(new ConnectionInfo(diag));
                    slow = true;
                }
            }
            // check for deleted connections
            while (connections.Count > mainDiag.Connections.Count)
            {
                connections.RemoveAt(connections.Count - 1);
                slow = true;
            }
            if (slow)
            {
                gridDiag.RefreshDataSource();
                // Groups are expanded again after the refresh.
                gridViewDiag.ExpandAllGroups();
            }
            else if (fast)
            {
                gridViewDiag.InvalidateRows();
            }

        }
        #endregion

        /// <summary>
        /// After confirmation, reconfigures the station in the focused master-grid row as a
        /// multi-station slave, asking for a login again whenever the remote side rejects the
        /// credentials.
        /// </summary>
        public void AskChangeSlave()
        {
            StationInfo row = gridViewConfig.GetRow(gridViewConfig.FocusedRowHandle) as StationInfo;
            if (row == null)
                return;
            if (cTaskDialog.ShowTaskDialogBox(IOManager.Instance,
                                              toolTip.GetToolTip(btConfig),
                                               IOManagerStrings.Get("MS_ChangeToSlaveMode", row.Address),
                                               IOManagerStrings.Get("MS_TextChangeToSlaveMode", row.Address),
                                               "",
                                               IOManagerStrings.Get("MS_DetailChangeToSlaveMode"),
                                               "",
                                               "",
                                               "",
                                               eTaskDialogButtons.YesNo,
                                               eSysIcons.Warning,
                                               eSysIcons.Warning,
                                               280,
                                               0) == DialogResult.No)
                return;

            string endPoint;
            // A local address is replaced by localhost; otherwise the row address goes into the
            // URL.
            if (iocaEndPoint.IsLocal(row.Address))
                endPoint = "gtcp://localhost:9170/cytaRioServer";
            else
                endPoint = String.Format("gtcp://{0}:9170/cytaRioServer", row.Address);

            IPdaServer5 server = null;
            try
            {
                // Activator.GetObject creates a remoting proxy for the URL; the remote side is
                // only contacted by the first method call.
                server = System.Activator.GetObject(typeof(IPdaServer5), endPoint) as IPdaServer5;
                bool bLoop = false;
                cytaRioUser user = new cytaRioUser(cytaRioUser.Admin.UserName);
                String password = "";
                // The loop repeats only after the user has confirmed a login dialog; cancelling
                // the dialog ends it.
                do
                {
                    try
                    {
                        String userName = user.UserName;
                        // User names that contain a backslash get a tab character appended before
                        // the machine name is added.
                        if (userName.Contains(@"\"))
                        {
                            userName += '\t';
                        }
                        //add the computer name to the username
                        String fullUserName = userName + "@" + System.Environment.MachineName;
                        server.ConfigureAsMultiStationSlave(fullUserName, password);
                        bLoop = false;
                        MessageBox.Show(IOManager.Instance, IOManagerStrings.Get("MS_ChangeToSlaveMode_OK", row.Address), toolTip.GetToolTip(btConfig), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (QualeliaLoginException e1)
                    {
                        // The login error is shown only when the failed attempt used credentials
                        // from the dialog, so the first, silent try goes straight to the dialog.
                        if (bLoop)
                        {
                            MessageBox.Show(IOManager.Instance, e1.Message, toolTip.GetToolTip(btConfig), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        using (iocaLoginDialog loginBox = new iocaLoginDialog(user))
                        {
                            if (loginBox.ShowDialog(IOManager.Instance) == DialogResult.OK)
                            {
                                user.UserName = loginBox.UserName;
                                password = loginBox.Password;
                                // Another attempt is made with the newly entered user name and
                                // password.
                                bLoop = true;
                            }
                            else
                                bLoop = false;
                        }
                    }
                }
                while (bLoop);
            }
            catch (Exception e2)
            {
                // Every other failure, including connection errors, ends the attempt with an error
                // message.
                MessageBox.Show(IOManager.Instance, e2.Message, toolTip.GetToolTip(btConfig), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
