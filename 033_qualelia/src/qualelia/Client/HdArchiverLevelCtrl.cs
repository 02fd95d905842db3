/*
 * Shows and edits one HD archiver level: RefreshData stores the level from a
 * HDArchiverLevelTreeData in m_level and fills the controls, and each change handler writes its
 * single field straight back unless the level is locked, in which case it restores the control.
 * SaveDataToMemory copies the store picker's connection fields, solution and timeout into the
 * level. When an event level moves to another store and the user agrees, GetEventBasedState then
 * transfers its event configuration and remaps signal ids. Checking the lock box saves first and
 * then disables the layout. ConflictEventController shows the conflict form on the UI thread and
 * puts the chosen solutions on the event args.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using qualelia.Data;
using qualelia.Utility;
using qualelia.Client;
using qualelia.Server.Archiver;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.HD.Client.Dialogs;

using qualelia.Client.Properties;

namespace qualelia.Client
{
    public partial class HDArchiverLevelCtrl : UserControl, IArchiverConfigControl, IArchiverConfigControl2, IArchiverSwitch
    {
        /// <summary>
        /// Created at runtime and put in the place of the designer's tbConflict text box.
        /// </summary>
        DevExpress.XtraEditors.ComboBoxEdit cbSolution;
        IHdReader _hdReader = null;
        HDArchiverLevelConfiguration m_level;

        public HDArchiverLevelCtrl(IHdReader hdReader)
        {
            InitializeComponent();

            // The combo takes tbConflict's size, position and tab order; the text box is then
            // removed from its parent.
            RepositoryItemSolutionBox cb = new RepositoryItemSolutionBox();
            cbSolution = (DevExpress.XtraEditors.ComboBoxEdit)cb.CreateEditor();
            cbSolution.Size = this.tbConflict.Size;
            cbSolution.Location = this.tbConflict.Location;
            cbSolution.TabIndex = this.tbConflict.TabIndex;
            tbConflict.Parent.Controls.Add(cbSolution);
            tbConflict.Parent.Controls.Remove(tbConflict);
            cbSolution.SelectedIndexChanged += new EventHandler(cbSolution_SelectedIndexChanged);
            _hdReader = hdReader;
        }

        public void RefreshData(object dataSource)
        {
            var data = dataSource as HDArchiverLevelTreeData;
            // dataSource must be a HDArchiverLevelTreeData. m_level is set before the controls so
            // that the change handlers they raise compare against this level and see no
            // difference.
            m_level = data.Level;

            ckLocked.Checked = m_level.Locked;
            ckActive.Checked = m_level.Active;
            tbDataStoreName.Text = m_level.Name;
            cbSolution.SelectedItem = RepositoryItemSolutionBox.GetSolutionString((HdWriterSolution)m_level.DefaultSolution);
            // Clamped to the spin box range 0–500, e.g. a stored 800 shows 500 and -5 shows 0,
            // because an out-of-range Value throws.
            udTimeout.Value = Math.Max(udTimeout.Minimum, Math.Min(udTimeout.Maximum, m_level.DefaultTimeout));
            // Only the time, event and length store types set a filter and writer feature; any
            // other type keeps the picker's previous filter.
            if (m_level.StoreType == DataStoreType.HdTime)
            {
                storePicker.StoreTypeFilter = HdStoreType.Time;
                storePicker.SetCheckedFeatures(new List<ReaderFeature>(), new List<WriterFeature> { WriterFeature.Time });
            }
            else if (m_level.StoreType == DataStoreType.HdEvent)
            {
                storePicker.StoreTypeFilter = HdStoreType.Event;
                storePicker.SetCheckedFeatures(new List<ReaderFeature>(), new List<WriterFeature> { WriterFeature.Event });
            }
            else if (m_level.StoreType == DataStoreType.HdLength)
            {
                storePicker.StoreTypeFilter = HdStoreType.Length;
                storePicker.SetCheckedFeatures(new List<ReaderFeature>(), new List<WriterFeature> { WriterFeature.Length });
            }

            // The server MRU list is shared through the profile and written back in
            // SaveDataToMemory.
            string servers = Profiler.ReadProfileString("Client", "HdServersMRUList", "");
            storePicker.LoadServerMRUList(servers);
            storePicker.SelectedServer = m_level.HDStoreServerAddress;
            storePicker.SelectedPort = m_level.HDStoreServerPort;
            storePicker.SelectedStoreName = m_level.HDStoreName;
            storePicker.Username = m_level.HDUserName;
            storePicker.Password = m_level.HDPassword;

            // The lock box can be toggled only by users holding the ChangeLockedDataStores right.
            ckLocked.Enabled = ClientMain.m_documentmanager.Connection.PdaClient.HasRight(PdaServerRightsFlag.ChangeLockedDataStores);
            // Shows the level's position in HDLevels, or -1 if the list does not hold it.
            tbIndex.Text = data.ArchiverData.HDLevels.IndexOf(m_level).ToString();
        }

        /// <summary>
        /// Requires m_level to be an event level. The transfer runs only when the reader is
        /// connected, supports computed values and the current user either faces inactive user
        /// management or has rights on dataStoreName; otherwise an error is shown and
        /// FullEventConfig is cleared.
        /// </summary>
        public void GetEventBasedState(String dataStoreName)
        {
            HDEventArchiverLevelConfiguration hdevent = (HDEventArchiverLevelConfiguration)m_level;
            if (_hdReader.IsConnected())
            {
                if (_hdReader.Supports(new List<ReaderFeature> { ReaderFeature.ComputedValue }))
                {
                    PdaClientUser pdaclient = _hdReader.UserManager.GetCurrentUser() as PdaClientUser;
                    if (pdaclient != null && (_hdReader.UserManager.IsActive() == false || Rights(pdaclient, dataStoreName)))
                    {
                        ControlEventConfig cec = new ControlEventConfig();
                        cec.InitializeEventConfig(_hdReader, new List<string> { dataStoreName }, new List<String> { hdevent.FullEventConfig }, true);
                        List<string> localEvents = new List<string>();
                        foreach (EventSignalConfig conf in hdevent.EventConfig.Signals) { localEvents.Add(conf.HdId); }
                        // Copies the events from dataStoreName into the level's current store, may
                        // replace FullEventConfig through ref, and returns a map from old to new
                        // HdId.
                        Dictionary<String, string> newStates = cec.TransferLocalEvents(dataStoreName, m_level.HDStoreName, m_level.HDStoreServerAddress, m_level.HDStoreServerPort, localEvents,
                            m_level.OriginId, m_level.Name, m_level.HDUserName, m_level.HDPassword, ref hdevent.FullEventConfig);
                        foreach (EventSignalConfig ISC in hdevent.EventConfig.Signals)
                        {
                            // Signals with no entry in the map keep their HdId.
                            if (newStates.TryGetValue(ISC.HdId, out string hdid))
                                ISC.HdId = hdid;
                        }
                        return;
                    }
                }
            }
            MessageBox.Show(Client.Properties.Resources.ibacn, Client.Properties.Resources.ibacm, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            hdevent.FullEventConfig = "";
        }

        /// <summary>
        /// Grants access when the entry at index 1 of StoreRights covers all stores or lists
        /// storeName.
        /// </summary>
        bool Rights(PdaClientUser user, string storeName)
        {
            var range = user.StoreRights[1].StoreRange;
            var allowedstores = user.StoreRights[1].AllowedStores;

            return (range == PdaClientUser.HdStoreRight.StoreRightRange.all || allowedstores.Contains(storeName));
        }

        /// <summary>
        /// A locked level is left untouched.
        /// </summary>
        public void SaveDataToMemory()
        {
            if (m_level.Locked)
                return;

            string addresses = storePicker.SaveServerMRUList();
            Profiler.WriteProfileString("Client", "HdServersMRUList", addresses);

            string dataStoreName = "";
            // The prompt is offered only when the level already had a store and the picker now
            // differs in store name, server or port.
            if (m_level.HDStoreName != "")
            {
                if (m_level.HDStoreName != storePicker.SelectedStoreName || m_level.HDStoreServerAddress != storePicker.SelectedServer || m_level.HDStoreServerPort != storePicker.SelectedPort)
                {
                    HDEventArchiverLevelConfiguration hdevent = m_level as HDEventArchiverLevelConfiguration;
                    if (hdevent != null)
                    {
                        // Reconnects with the picker's credentials to the level's address and
                        // port, which are not yet overwritten here, with password saving turned
                        // off.
                        if (_hdReader.IsConnected()) _hdReader.Disconnect();
                        _hdReader.UserLoginInfo.UserName = storePicker.Username ?? "";
                        _hdReader.UserLoginInfo.Password = storePicker.Password ?? "";
                        _hdReader.UserLoginInfo.SavePassword = false;
                        _hdReader.UserLoginInfo.AllowSavePassword = false;

                        _hdReader.Connect(m_level.HDStoreServerAddress, m_level.HDStoreServerPort);
                        if (_hdReader.IsConnected())
                        {
                            if (_hdReader.Supports(new List<ReaderFeature> { ReaderFeature.ComputedValue }))
                            {
                                // Yes keeps the previous store name for the transfer below; No
                                // clears FullEventConfig. If the reader cannot connect or lacks
                                // computed values, nothing changes and no transfer happens.
                                if (MessageBox.Show(Client.Properties.Resources.iback, Client.Properties.Resources.ibacl, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                {
                                    dataStoreName = m_level.HDStoreName;
                                }
                                else hdevent.FullEventConfig = "";
                            }
                        }
                    }
                }
            }

            m_level.HDStoreServerAddress = storePicker.SelectedServer;
            m_level.HDStoreServerPort = storePicker.SelectedPort;
            m_level.HDStoreName = storePicker.SelectedStoreName;
            m_level.HDUserName = storePicker.Username ?? "";
            m_level.HDPassword = storePicker.Password ?? "";

            // The solution is saved by mapping the combo's display string back to the enum.
            m_level.DefaultSolution = (int)RepositoryItemSolutionBox.GetSolution((string)cbSolution.SelectedItem);
            m_level.DefaultTimeout = Decimal.ToInt32(udTimeout.Value);

            // Runs after the new store fields are written, because GetEventBasedState reads them
            // as the transfer target.
            if (!String.IsNullOrEmpty(dataStoreName)) GetEventBasedState(dataStoreName);
        }

        /// <summary>
        /// ckLocked is left out so a locked level can still be unlocked; the store picker is
        /// disabled through its group box.
        /// </summary>
        public void SetLayoutEnabled()
        {
            var locked = m_level.Locked;

            label2.Enabled = !locked;
            label3.Enabled = !locked;
            label4.Enabled = !locked;
            label5.Enabled = !locked;
            label1.Enabled = !locked;
            ckActive.Enabled = !locked;
            tbDataStoreName.Enabled = !locked;
            cbSolution.Enabled = !locked;
            udTimeout.Enabled = !locked;
            tbIndex.Enabled = !locked;
            groupBoxLine2.Enabled = !locked;
        }

        /// <summary>
        /// Restoring the control re-raises this handler, which then finds the values equal and
        /// stops.
        /// </summary>
        void ckActive_CheckedChanged(object sender, EventArgs e)
        {
            if (m_level.Active != ckActive.Checked)
            {
                if (m_level.Locked)
                {
                    ckActive.Checked = m_level.Active;
                    return;
                }
                else
                {
                    m_level.Active = ckActive.Checked;
                    ClientMain.m_documentmanager.MarkAsChanged();
                }
            }
        }

        void ckLocked_CheckedChanged(object sender, EventArgs e)
        {
            if (m_level.Locked != ckLocked.Checked)
            {
                // Saves before setting the flag, because SaveDataToMemory does nothing once the
                // level is locked.
                if (ckLocked.Checked == true)
                    SaveDataToMemory();
                m_level.Locked = ckLocked.Checked;

                SetLayoutEnabled();

                ClientMain.m_documentmanager.MarkAsChanged();
            }
        }

        void tbDataStoreName_TextChanged(object sender, EventArgs e)
        {
            if (m_level.Name != tbDataStoreName.Text)
            {
                if (m_level.Locked)
                {
                    tbDataStoreName.Text = m_level.Name;
                    return;
                }
                else
                {
                    m_level.Name = tbDataStoreName.Text;
                    ClientMain.m_documentmanager.MarkAsChanged();
                }
            }
        }

        void cbSolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            HdWriterSolution newSolution = RepositoryItemSolutionBox.GetSolution((string)cbSolution.SelectedItem);
            if ((int)newSolution != m_level.DefaultSolution)
            {
                if (m_level.Locked)
                {
                    cbSolution.SelectedItem = RepositoryItemSolutionBox.GetSolutionString((HdWriterSolution)m_level.DefaultSolution);
                    return;
                }
                else
                    m_level.DefaultSolution = (int)newSolution;
            }
        }

        void udTimeout_ValueChanged(object sender, EventArgs e)
        {
            if (Decimal.ToInt32(udTimeout.Value) != m_level.DefaultTimeout)
            {
                if (m_level.Locked)
                {
                    udTimeout.Value = m_level.DefaultTimeout;
                    return;
                }
                else
                    m_level.DefaultTimeout = Decimal.ToInt32(udTimeout.Value);
            }
        }

        /// <summary>
        /// Toggles the active box only while it is unchecked; the box's handler then updates
        /// m_level.Active.
        /// </summary>
        public void SwitchLockState()
        {
            if (ckLocked.Checked == false)
                ckActive.Checked = !ckActive.Checked;
        }
    }

    /// <summary>
    /// Handles store-writer conflict events by letting the user choose solutions.
    /// </summary>
    class ConflictEventController
    {
        public static void ConflictSolver(object sender, HDConflictEventArgs e)
        {
            System.ComponentModel.ISynchronizeInvoke i = sender as System.ComponentModel.ISynchronizeInvoke;
            // Re-runs itself synchronously on the sender's thread and returns, so the dialog is
            // always shown from that thread.
            if (i != null && i.InvokeRequired)
            {
                i.Invoke(new EventHandler<HDConflictEventArgs>(ConflictSolver), new object[] { sender, e });
                return;
            }
            IList<IHdWriterSummary> conflictList = e.ConflictList as IList<IHdWriterSummary>; 
            // Any other list type is answered with a null ConflictList.
            if (conflictList == null)
            {
                e.ConflictList = null;
                return;
            }

            // A timeout of zero or less shows no dialog and leaves ConflictList unchanged.
            if (e.SecTimeout > 0)
            {
                using (var ConflictForm = new FormConflicts(conflictList))
                {
                    ConflictForm.SetTimeout(e.SecTimeout);

                    // OK replaces the list with the chosen solution summaries; any other result
                    // sets it to null.
                    if (ConflictForm.ShowDialog(sender as IWin32Window) == DialogResult.OK)
                        e.ConflictList = ConflictForm.CreateSolutionSummaries();
                    else
                        e.ConflictList = null;
                }
            }
        }
    }
}
