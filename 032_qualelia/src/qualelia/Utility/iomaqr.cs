/*
 * Hosts a tabbed panel for one network interface: a live connection-status grid, a LAN device
 * discovery list with per-row blink, edit and add buttons, and a debug view fed by a polling
 * timer. Discovery, blink and apply-settings each build a CommandCallback and pass it to
 * provider.DoCommandEx inside the command arguments. The callback's constructor calls
 * ioma(command) to set bBusy and disable the buttons; its Finished calls ioma(command, failed,
 * data, locked) to undo that, and found devices arrive through ioma(devInfo). Periodic diagnostics
 * work in two steps: PerformDiagnose registers one request for the selected tab and keeps its id,
 * and iomac accepts only replies carrying that id. iomax copies configuration into the controls
 * and iomay writes it back.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using qualelia.Logging;
using qualelia.View.Utility;
using qualelia.Client.IoManager.qualeliaNetE;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using qualelia.Utility;
using qualelia.Client;
using qualelia.IoConfiguration.qualeliaNetE;
using cytaRio.Shared.Gui.Controls;

using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Utility
{
	public partial class iomaqr : UserControl, iomid, iomih
	{
		/// <summary>
		/// Wraps one discovered device as a grid row, exposing its address fields as strings for
		/// editing and giving lDevices.Sort its ordering.
		/// </summary>
		private class DevInfoWrapper : IComparable<DevInfoWrapper>
		{
			public DevInfoWrapper(qualeliaLAND_DeviceInfo devInfo)
			{
                this.devInfo = devInfo;
                // OrderNumber reads devInfo, so the field must be assigned on the line above
                // before this call.
                ModuleType modType = iocig.ioca(OrderNumber);
                if (modType == ModuleType.qualeliaNetE_LANBridge)
                    bUseMACAsSerialNo = true;
                else
                    bUseMACAsSerialNo = false;
            }

			/// <summary>
			/// The setter swaps in a whole new record; ioma(cmdType, failed, obj, locked) uses it
			/// so an edited row shows the applied settings.
			/// </summary>
			public qualeliaLAND_DeviceInfo DeviceInfo
			{
				get
				{
					return devInfo;
				}
                set
                {
                    devInfo = value;
                }
			}

			public string NdisAdapter
			{
				get
				{
					return devInfo.NdisAdapter;
				}
			}
			public string MacAddress
			{
				get
				{
					// PhysicalAddress.ToString gives uppercase hex with no separators, so bytes
					// 00-1A-2B-3C-4D-5E read as "001A2B3C4D5E".
					return new PhysicalAddress(devInfo.MAC).ToString();
				}
			}
			public string NetName
			{
				get
				{
					return devInfo.NetName;
				}
                set
                {
                    devInfo.NetName = value;
                }
			}
			public string ProductName
			{
				get
				{
					return devInfo.ProductName;
				}
			}
			public string IpAddress
			{
				get
				{
					return devInfo.IpAddress.ToString();
				}
                set
                {
                    IPAddress newIp;
                    // Text that IPAddress.TryParse rejects is dropped silently and the previous
                    // address stays in place.
                    if (IPAddress.TryParse(value, out newIp))
                        devInfo.IpAddress = newIp;
                }
			}
            public string SubnetMask
            {
                get
                {
                    return devInfo.Subnet.ToString();
                }
                set
                {
                    IPAddress subNetMask;
                    // Same rule as IpAddress: an unparsable mask leaves the old subnet untouched.
                    if (IPAddress.TryParse(value, out subNetMask))
                        devInfo.Subnet = subNetMask;
                }
            }
            public string Gateway
            {
                get
                {
                    return devInfo.Gateway.ToString();
                }
                set
                {
                    IPAddress gateWay;
                    // Unparsable gateway text is ignored and the stored gateway is kept.
                    if (IPAddress.TryParse(value, out gateWay))
                        devInfo.Gateway = gateWay;
                }
            }
            public bool UseDHCP
            {
                get
                {
                    return devInfo.UseDHCP;
                }
                set
                {
                    devInfo.UseDHCP = value;
                }
            }
            public string OrderNumber
			{
				get
				{
					// A dot goes in after the first two characters, so "123456" becomes "12.3456";
					// a one-character string is returned unchanged.
					string sOrderNr = devInfo.OrderNumber.ToString();
					if (!string.IsNullOrEmpty(sOrderNr) && sOrderNr.Length >= 2)
						sOrderNr = sOrderNr.Insert(2, ".");
					return sOrderNr;
				}
			}
			public string SerialNumber
            { 
				get
				{
                    // For devices flagged in the constructor the MAC string takes the serial's
                    // place, so both the grid and CompareTo see the MAC.
                    if (bUseMACAsSerialNo)
                        return MacAddress;
                    else
					    return devInfo.SerialNumber.ToString();
				}
			}

			/// <summary>
			/// Rows sort by adapter, then by formatted order number, then by serial, each with
			/// culture-aware String.Compare; a null other sorts after this row.
			/// </summary>
			public int CompareTo(DevInfoWrapper other)
			{
				if (other == null)
					return -1;

				int i = String.Compare(NdisAdapter, other.NdisAdapter);
				if (i != 0)
					return i;
				i = String.Compare(OrderNumber, other.OrderNumber);
				if (i != 0)
					return i;
				return String.Compare(SerialNumber, other.SerialNumber);
			}

            private bool bUseMACAsSerialNo;
		    private qualeliaLAND_DeviceInfo devInfo;
		}

		/// <summary>
		/// Relays one running command's reports, found objects and dialogs back to its owning
		/// control. Deriving from MarshalByRefObject lets the provider call it through a proxy
		/// across an application domain boundary.
		/// </summary>
		private class CommandCallback : MarshalByRefObject, IQualeliaDialogCallback2, IQualeliaCallback3, IQualeliaCallback2, IQualeliaCallback, IQualeliaDialogCallback
		{
			public CommandCallback(iomaqr owner, DiagCommandType command, object data)
			{
				this.data = data;
				this.owner = owner;
				this.command = command;
				this.failed = false;
				// Subscribing before owner.ioma(command) means a dropped connection can end the
				// command as soon as it is marked busy; creating a callback is what enters the
				// busy state.
				iomjp.ape.iomb += new EventHandler(OnConnectionLost);
				owner.ioma(command);
			}

			public CommandCallback(iomaqr owner, DiagCommandType command)
				: this(owner, command, null)
			{
			}

			private void OnConnectionLost(object sender, EventArgs e)
			{
				// A lost connection counts as an error, so failed is set before Finished hands the
				// result on.
				Report(qualeliaMessageType.Error, iomf.ioma("PDAServerConnectionLost"), false);
				Finished();
			}

			public void Finished()
			{
				// Clearing owner makes a second Finished a no-op and turns later Report and
				// ObjectFound calls into no-ops through the null-conditional calls.
				if (owner != null)
				{
					owner.ioma(command, failed, data, locked);
					owner = null;
					// Removing works with a fresh delegate because delegate equality compares
					// target and method.
					iomjp.ape.iomb -= new EventHandler(OnConnectionLost);
				}
			}

			public void Report(qualeliaMessageType type, string message, bool overwrite)
			{
				// Any error report marks the command failed, which stops the success message and
				// the row update in the owner's finish handler.
				if (type == qualeliaMessageType.Error)
					failed = true;
				owner?.ioma(type, message, command);
			}

			public void Report(StatusMessage message)
			{
				Report(message.Type, iocbq.ioca(message), message.Overwrite);
			}

			public void ObjectFound(string key, object obj)
			{
				// During discovery each found object goes to the owner as device info; anything
				// else becomes null through the as-cast and is ignored there.
				if (command == DiagCommandType.qualeliaLANDDiscovery)
				{
					owner?.ioma(obj as qualeliaLAND_DeviceInfo);
					return;
				}
				// The "LockedNetSettings" entry reports whether the applied settings were locked;
				// the unboxing cast throws if the value is not a bool.
				if (command == DiagCommandType.qualeliaLANDApplyNetworkSettings && key == "LockedNetSettings")
					locked = (bool)obj;
			}

			public DialogResult ShowDialog(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
			{
				// Called off the UI thread, it re-enters the same overload through Invoke and
				// unboxes the DialogResult it returns.
				if (owner.InvokeRequired)
					return (DialogResult)owner.Invoke(new ShowDialogDelegate(ShowDialog), text, caption, buttons, icon);
				return MessageBox.Show(owner, text, caption, buttons, icon);
			}

			public DialogResult ShowDialog(StatusMessage text, StatusMessage caption, MessageBoxButtons buttons, MessageBoxIcon icon)
			{
				return ShowDialog(iocbq.ioca(text), iocbq.ioca(caption), buttons, icon);
			}

			public void Cancel()
			{
				// Cancel only marks the command failed; the busy state still ends only through
				// Finished.
				failed = true;
			}

			private delegate DialogResult ShowDialogDelegate(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

			private iomaqr owner;
			private DiagCommandType command;
			private bool failed;
			private object data;
			private bool locked;
		}

	    /// <summary>
	    /// Builds the designer layout, replaces the placeholder combo, and binds both grids to
	    /// collections that later code changes in place.
	    /// </summary>
	    public iomaqr()
		{
            InitializeComponent();


            //replace combobox with a checked combobox
            cbInterfaces = new CheckedCombobox();
            // The checked combobox copies the placeholder's position, tab order, docking,
            // anchoring and width so it takes the placeholder's place on the discovery tab.
            cbInterfaces.Location = cbItfsDummy.Location;
            cbInterfaces.TabIndex = cbItfsDummy.TabIndex;
            cbInterfaces.Dock = cbItfsDummy.Dock;
            cbInterfaces.Anchor = cbItfsDummy.Anchor;
            cbInterfaces.Width = cbItfsDummy.Width;
            tabDiscovery.Controls.Remove(cbItfsDummy);
            tabDiscovery.Controls.Add(cbInterfaces);


            tabConnections.ImageIndex = 224;
            tabDiscovery.ImageIndex = 248;
            tabDebug.ImageIndex = 55;


            // The image indices set above refer to this shared list.
            tabControl1.ImageList = SignalTreeImageList.List;

            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);


            // One octet accepts 0–255: up to three digits with an optional leading 0 or 1,
            // 200–249, or 250–255; "192" and "255" match and "256" does not. Four octets joined by
            // literal dots form the edit mask.
            string sOctMin = "(([01]?[0-9]?[0-9])|(2[0-4][0-9])|(25[0-5]))";
            string sIpMask = sOctMin + "\\." + sOctMin + "\\." + sOctMin + "\\." + sOctMin;
            repItemIpAddressEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            repItemIpAddressEdit.Mask.EditMask = sIpMask;


            // The grid stays bound to this one list; later code clears or adds to it and calls
            // RefreshDataSource rather than rebinding.
            lDevices = new List<DevInfoWrapper>();
            gridDevices.DataSource = lDevices;


            // Null means the adapter list has not been fetched yet; RefreshIpAdapters loads it on
            // first use.
            netConfig = null;


            // The connection grid always has 32 rows; iomac fills the first ones from each reply
            // and blanks the rest, so connections past 32 are not shown.
            qualeliaNetEConnInfo = new QualeliaNetEConnectionInfo[32];
            for (int i = 0; i < qualeliaNetEConnInfo.Length; ++i)
                qualeliaNetEConnInfo[i] = new QualeliaNetEConnectionInfo();
            gridCtrlConns.DataSource = qualeliaNetEConnInfo;


            // Captions hold the literal text \r\n, which is turned into real line breaks for
            // multi-line headers.
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridViewConns.Columns)
                col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
            
            bBusy = false;
		}

		/// <summary>
		/// Writes the tab's checkbox states and checked adapters back into the configuration; the
		/// debug timer is stopped first, even when there is no configuration.
		/// </summary>
		public void iomay()
		{
			tmDebug.Stop();
            if (ioc == null)
                return;

			ioc.iocad = ckNoDataClearValues.Checked;
            ioc.iocae = ckStopOnBrokenConn.Checked;
			((iocarg)ioc).ioca.iocas = ckDebugActive.Checked;

			// The adapter id list is rebuilt from scratch, so unchecked adapters drop out.
			ioc.iocaf.Clear();
			foreach (NetworkAdapter adpater in cbInterfaces.ListBox.CheckedItems)
				ioc.iocaf.Add(adpater.Id);
		}

		/// <summary>
		/// Loads the given configuration into the controls; any other object type leaves ioc null
		/// and the controls unchanged.
		/// </summary>
		public void iomax(object configuration, object sender)
		{
            ioc = configuration as iocig;
            if (ioc == null)
                return;

            ckNoDataClearValues.Checked = ioc.iocad;
            ckStopOnBrokenConn.Checked = ioc.iocae;
			ckDebugActive.Checked = ((iocarg)ioc).ioca.iocas;

			dbgMsgCounter = 0;

			// The debug tab appears when Shift is held while loading or when the stored debug flag
			// is set.
			bDebugVisible = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) ||
					((iocarg)ioc).ioca.iocas;
			// While this flag is set, ckDbgCh_CheckedChanged and the tab selection handler return
			// at once, so the programmatic changes below are not written straight back.
			bInternalSetup = true;

			if (bDebugVisible)
			{
				if (!tabControl1.TabPages.Contains(tabDebug))
					tabControl1.TabPages.Add(tabDebug);
				// Each channel i is matched to a checkbox named by a two-digit index, e.g. i = 3
				// gives "ckDbgCh03"; only 00 to 07 exist on the panel, so higher channels get no
				// checkbox.
				for (int i = 0; i < ioc.iocag.Length; ++i)
				{
                    string sName = String.Format("ckDbgCh{0:00}", i);
                    foreach (Control ctrl in gbDebugStack.Controls)
                        if (ctrl.Name == sName)
                        {
                            CheckBox chkBox = ctrl as CheckBox;
                            if (chkBox != null)
                            {
                                chkBox.Checked = ioc.iocag[i].iocb;
                                chkBox.ForeColor = ioc.iocag[i].ioca;
                            }
                        }
				}
			}
			else
			{
				if (tabControl1.TabPages.Contains(tabDebug))
					tabControl1.TabPages.Remove(tabDebug);
			}

			bInternalSetup = false;

			// Together with dbgMsgCounter reset above, this restarts the debug log from the
			// provider's first buffered message.
			rtbDebug.Clear();
			if (bDebugVisible)
			    tmDebug.Start();

		    // Must run after ioc is set, since pre-checking adapters reads ioc.iocaf.
		    RefreshIpAdapters();
		}

        /// <summary>
        /// Registers the diagnose request for the current tab; a null provider is ignored.
        /// </summary>
        public void ionl(IDiagnoseProvider a_Provider)
        {
            if (a_Provider == null)
                return;

            PerformDiagnose(a_Provider);
        }

        /// <summary>
        /// Handles a diagnose reply; replies for any other request id are stale and dropped. The
        /// branch follows the selected tab, just as PerformDiagnose chose the request.
        /// </summary>
        public void iomac(string id, int requestId, object[] args)
        {
            if (requestId != reqId)
                return;

            if (tabConnections.Selected)
            {
                var conns = args[0] as List<QualeliaNetE_ConnDiag>;
                if (conns == null)
                    return;
                // The list is ordered by the element type's own comparison before it is copied
                // into the fixed rows.
                conns.Sort();

                // With 5 connections, rows 0–4 take their data and rows 5–31 get UpdateInfo(null).
                for (int i = 0; i < qualeliaNetEConnInfo.Length; ++i)
                {
                    if (i < conns.Count)
                        qualeliaNetEConnInfo[i].UpdateInfo(conns[i]);
                    else
                        qualeliaNetEConnInfo[i].UpdateInfo(null);
                }

                gridViewConns.Invalidate();
            }
            else if (tabDebug.Selected)
            {
                // Six counters fill the six text boxes by fixed position; a missing status shows
                // "?" in every box.
                INEVERIFIER_STATUS status = args[0] as INEVERIFIER_STATUS;

                if (status == null)
                {
                    TBHelper.Update(tbLicTooShort, "?");
                    TBHelper.Update(tbLicNoResp, "?");
                    TBHelper.Update(tbLicImgCntError, "?");
                    TBHelper.Update(tbLicSizeError, "?");
                    TBHelper.Update(tbLicNoSign, "?");
                    TBHelper.Update(tbLicUnkServId, "?");
                    return;
                }

                TBHelper.Update(tbLicTooShort, status.Counters[0]);
                TBHelper.Update(tbLicNoResp, status.Counters[1]);
                TBHelper.Update(tbLicImgCntError, status.Counters[2]);
                TBHelper.Update(tbLicSizeError, status.Counters[3]);
                TBHelper.Update(tbLicNoSign, status.Counters[4]);
                TBHelper.Update(tbLicUnkServId, status.Counters[5]);
            }
        }


        /// <summary>
        /// Builds one request for the selected tab; the discovery tab needs none, so ClearRequests
        /// stops polling there.
        /// </summary>
        private void PerformDiagnose(IDiagnoseProvider a_Provider)
        {
            if (a_Provider == null)
                return;

            DiagnoseRequest[] reqs = null;
            if (tabConnections.Selected)
            {
                reqs = new DiagnoseRequest[1];
                reqs[0] = new DiagnoseRequest();
                reqs[0].RequestType = DiagnoseRequestType.HIDIRT_IBANETE;
                reqs[0].Id = 71;
                reqs[0].Offset = 0;
            }
            else if (tabDebug.Selected)
            {
                reqs = new DiagnoseRequest[1];
                reqs[0] = new DiagnoseRequest();
                reqs[0].RequestType = DiagnoseRequestType.QualeliaNetELicenseDiag;
                reqs[0].Id = 1;
                reqs[0].Offset = 0;
                reqs[0].Size = 0;
            }

            if (reqs != null)
            {
                // The returned id is kept so iomac can ignore replies to earlier registrations.
                reqId = a_Provider.SetRequests(reqs, 250);
            }
            else
                a_Provider.ClearRequests();
            
        }

        private void PerformDiagnose()
        {
            // Any exception while registering is swallowed, so a tab change still completes.
            IDiagnoseProvider a_Provider = iomjp.ape.iomhb(false);

            if (a_Provider != null)
                try
                {
                    PerformDiagnose(a_Provider);
                }
                catch (Exception)
                {
                }
        }

		/// <summary>
		/// Runs on each timer tick and appends newly buffered debug messages to the rich text box,
		/// colored per channel.
		/// </summary>
		private void tmDebug_Tick(object sender, EventArgs e)
		{
		    if (!bDebugVisible)
				return;

			IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (provider == null)
                return;

            // The region starts at the number of messages already read; if the counter is 10 and 4
            // messages come back, the next tick starts at 14.
            MemRegion mem = new MemRegion(dbgMsgCounter, 256);
            qualeliaDebugMessage[] dbgMessage = provider.DoCommandEx(DiagCommandType.QualeliaNetEGetDebugBuffer, mem) as
                qualeliaDebugMessage[];
			if (dbgMessage == null)
				return;

			// The counter moves by the array length, so null entries skipped below still count as
			// read.
			dbgMsgCounter += dbgMessage.Length;
			foreach (qualeliaDebugMessage message in dbgMessage)
			{
                if (message == null)
                    continue;
			    rtbDebug.SelectionStart = rtbDebug.TextLength;
                rtbDebug.SelectionLength = 0;
                // Channels past the configured color table are drawn black.
                rtbDebug.SelectionColor = message.Channel < ioc.iocag.Length ? ioc.iocag[message.Channel].ioca : System.Drawing.Color.Black;
                rtbDebug.AppendText(message.Text ?? "NULL MESSAGE");
			    // Restoring the selection color keeps the next appended text from inheriting this
			    // message's color.
			    rtbDebug.SelectionColor = rtbDebug.ForeColor;
			    
			}
		}

		/// <summary>
		/// Writes one channel's enable flag from its checkbox; the index is parsed from the name,
		/// so "ckDbgCh05" sets iocag[5].
		/// </summary>
		private void ckDbgCh_CheckedChanged(object sender, EventArgs e)
		{
			if (bInternalSetup)
				return;

			CheckBox chkBox = sender as CheckBox;
			if (chkBox == null)
				return;

		    int iNumber;
		    if (Int32.TryParse(chkBox.Name.Substring("ckDbgCh".Length), out iNumber))
                ioc.iocag[iNumber].iocb = chkBox.Checked;
		}

		private void btDbgClear_Click(object sender, EventArgs e)
		{
			rtbDebug.Clear();
		}

		/// <summary>
		/// Fills the adapter checklist from the provider's network configuration, fetched only once
		/// per control.
		/// </summary>
		private void RefreshIpAdapters()
		{
            if (netConfig == null)
            {
                using (new WaitCursor())
                {
                    IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
                    if (provider == null)
                        netConfig = new NetworkConfiguration();
                    else
                    {
                        netConfig = provider.DoCommandEx(DiagCommandType.GetNetworkConfiguration, null) as NetworkConfiguration;
                        if (netConfig == null)
                            netConfig = new NetworkConfiguration();
                    }
                }
            }

			cbInterfaces.Clear();
            // Loopback adapters are skipped; adapters whose id is stored in ioc.iocaf start out
            // checked.
            if (netConfig.Adapters != null)
                foreach (NetworkAdapter adapter in netConfig.Adapters)
                    if (adapter.ItfType != NetworkInterfaceType.Loopback)
                        cbInterfaces.ListBox.Items.Add(adapter, ioc.iocaf.Contains(adapter.Id));
		}


		/// <summary>
		/// Shows a command report in a message box on the UI thread; errors get the stop icon,
		/// warnings the exclamation, anything else the information icon.
		/// </summary>
		public void ioma(qualeliaMessageType msgType, string message, DiagCommandType cmdType)
		{
			if (this.InvokeRequired)
			{
				Invoke(new Action<qualeliaMessageType, string, DiagCommandType>(ioma), msgType, message, cmdType);
				return;
			}
		    MessageBoxIcon icon;
            if (msgType == qualeliaMessageType.Error)
		        icon = MessageBoxIcon.Hand;
            else if (msgType == qualeliaMessageType.Warning)
                icon = MessageBoxIcon.Exclamation;
            else
                icon = MessageBoxIcon.Asterisk;

			string caption;
			if (cmdType == DiagCommandType.qualeliaLANDDiscovery)
				caption = iomf.ioma("DeviceDiscovery");
			else if (cmdType == DiagCommandType.qualeliaLANDApplyNetworkSettings)
                caption = iomf.ioma("ApplyNetworkSettings");
			else if (cmdType == DiagCommandType.qualeliaLANDBlinkLED)
                caption = iomf.ioma("BlinkLED");
			else 
                caption = "";
			MessageBox.Show(this, message, caption, MessageBoxButtons.OK, icon);
		}

		/// <summary>
		/// Start-of-command handler: sets the wait cursor, disables search, edit and blink, and
		/// sets bBusy so the button handlers refuse new commands.
		/// </summary>
		public void ioma(DiagCommandType cmdType)
		{
			if (this.InvokeRequired)
			{
				Invoke(new Action<DiagCommandType>(ioma), cmdType);
				return;
			}

			iomjp.ape.Cursor = gridDevices.Cursor = Cursors.WaitCursor;
			btSearch.Enabled = repItemButtonEdit.Enabled = repItemButtonBlink.Enabled = false;
			bBusy = true;
		}

		/// <summary>
		/// End-of-command handler: always restores cursor, buttons and bBusy; only a successful
		/// apply also shows a message.
		/// </summary>
		public void ioma(DiagCommandType cmdType, bool failed, object obj, bool locked)
		{
			if (this.InvokeRequired)
			{
				Invoke(new Action<DiagCommandType, bool, object, bool>(ioma), cmdType, failed, obj, locked);
				return;
			}
			iomjp.ape.Cursor = gridDevices.Cursor = Cursors.Default;
			if (cmdType == DiagCommandType.qualeliaLANDApplyNetworkSettings && !failed)
			{
				// Locked settings get a warning and the row is left as it was.
				if (locked)
					MessageBox.Show(this, iomf.ioma("ApplyNetworkSettingsSuccessButLocked"),
						iomf.ioma("ApplyNetworkSettings"), MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
				else
				{
					MessageBox.Show(this, iomf.ioma("ApplyNetworkSettingsSuccess"),
						iomf.ioma("ApplyNetworkSettings"), MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
					// obj is the device info that was sent; the first row with the same order and
					// serial number takes it, and the loop stops there.
					qualeliaLAND_DeviceInfo devInfo = obj as qualeliaLAND_DeviceInfo;
					if (devInfo != null)
						foreach (DevInfoWrapper dev in lDevices)
							if (dev.DeviceInfo.OrderNumber == devInfo.OrderNumber &&
								dev.DeviceInfo.SerialNumber == devInfo.SerialNumber)
							{
								dev.DeviceInfo = devInfo;
								gridDevices.RefreshDataSource();
								break;
							}
				}
			}

			btSearch.Enabled = repItemButtonEdit.Enabled = repItemButtonBlink.Enabled = true;
			bBusy = false;
		}

		/// <summary>
		/// Adds one discovered device; devices without QualeliaNetESupport are dropped, and the
		/// list is sorted again after every addition.
		/// </summary>
		public void ioma(qualeliaLAND_DeviceInfo devInfo)
		{
			if (this.InvokeRequired)
			{
				Invoke(new Action<qualeliaLAND_DeviceInfo>(ioma), devInfo);
				return;
			}

			if (devInfo == null)
				return;

			if (!devInfo.QualeliaNetESupport)
				return;	// don't list everything

			lDevices.Add(new DevInfoWrapper(devInfo));
			lDevices.Sort();
			gridDevices.RefreshDataSource();
		}

		/// <summary>
		/// Starts discovery on the checked adapters; with none checked the user is told and nothing
		/// is sent.
		/// </summary>
		private void btSearch_Click(object sender, EventArgs e)
		{
			if (bBusy)
                return;

			List<string> lsIfs = new List<string>();
			foreach (NetworkAdapter adapter in cbInterfaces.ListBox.CheckedItems)
				lsIfs.Add(adapter.Id);
			if (lsIfs.Count == 0)
			{
				MessageBox.Show(this, iomf.ioma("qualeliaNetENoInterfacesSelected"), iomf.ioma("DeviceDiscovery"),
				   MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

            DiagCommandType type = DiagCommandType.qualeliaLANDDiscovery;
            IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (provider == null)
                return;

			// Old results are cleared before the command starts, because ioma(devInfo) only
			// appends.
			lDevices.Clear();
			gridDevices.RefreshDataSource();
			try
			{
				qualeliaLAND_DiscoveryArgs args = new qualeliaLAND_DiscoveryArgs(lsIfs.ToArray(), 5000, new CommandCallback(this, type));
				provider.DoCommandEx(type, args);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, iomf.ioma("DeviceDiscovery"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// Reporting failure through the finish handler clears bBusy and re-enables the
				// buttons set by the CommandCallback constructor.
				ioma(type, true, null, false);
			}
		}

		// Blink
		private void repItemButtonBlink_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// Blinks the LED of the focused grid row; busy state and error handling work as in
			// btSearch_Click.
			if (bBusy)
				return;

            const DiagCommandType type = DiagCommandType.qualeliaLANDBlinkLED;
            DevInfoWrapper dev = gridViewDevices.GetRow(gridViewDevices.FocusedRowHandle) as DevInfoWrapper;
            if (dev == null)
                return;

            IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (provider == null)
                return;

            using (new WaitCursor())
            {
                try
                {
                    qualeliaLAND_BlinkArgs args = new qualeliaLAND_BlinkArgs(dev.DeviceInfo, 5, new CommandCallback(this, type));
                    provider.DoCommandEx(type, args);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, iomf.ioma("BlinkLED"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    ioma(type, true, null, false);
                }
            }
        }

		/// <summary>
		/// Switching tabs saves the settings (which stops the timer), restarts the debug timer if
		/// the tab is shown, and registers diagnostics for the new tab.
		/// </summary>
		private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl obj, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			if (this.bInternalSetup)
				return;

			iomay();

			if (bDebugVisible)
				tmDebug.Start();

			PerformDiagnose();
		}

        /// <summary>
        /// Sends a counter reset for the interface type; any failure is ignored.
        /// </summary>
        private void btDebugResetCounter_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (provider == null)
                return;

            try
			{
				PhysId id = new PhysId();
				id.InterfaceType = PcInterfaceType.qualeliaNet;
				provider.DoCommand(DiagCommandType.qualeliaNetEResetVerificationCounters, id);
			}
			catch (Exception) { }
        }

        /// <summary>
        /// Holds the id of the current diagnose registration; -1 until the first one.
        /// </summary>
        private int reqId = -1;
        /// <summary>
        /// Last hovered column name; tooltip info is rebuilt only when the hover moves to another
        /// column.
        /// </summary>
        private string colName_MouseOverPrev = "";
        private List<DevInfoWrapper> lDevices;
        private NetworkConfiguration netConfig;
        private iocig ioc;
        private bool bDebugVisible;
        private int dbgMsgCounter;
		private CheckedCombobox cbInterfaces;
	    private bool bInternalSetup;
        /// <summary>
        /// Checked by the click handlers and set by the start and finish handlers, which run on the
        /// UI thread through Invoke.
        /// </summary>
        private volatile bool bBusy;
		private QualeliaNetEConnectionInfo[] qualeliaNetEConnInfo;
	    private System.Drawing.StringFormat strFormat = null;
	    private DevExpress.Utils.ToolTipControlInfo toolTipInfo = null;

        /// <summary>
        /// Draws the row handle number right-aligned in the indicator; the designer wires it to the
        /// connection grid, so row 0 shows "0". Negative handles keep default drawing.
        /// </summary>
        private void gridViewDevices_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
	    {
	        GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null)
                return;

	        e.Info.DisplayText = null;
	        e.Info.ImageIndex = -1;
	        e.Painter.DrawObject(e.Info);
	        if (strFormat == null)
	        {
	            strFormat = new StringFormat();
	            strFormat.Alignment = StringAlignment.Far;
	        }
	        Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2,
	                                    e.Bounds.Width - 4, e.Bounds.Height);
	        e.Appearance.DrawString(e.Cache, e.RowHandle + "", r, strFormat);
	        e.Handled = true;
	    }

	    private void gridViewConns_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
	    {
            GridView view = sender as GridView;
            if (view == null)
                return;

            QualeliaNetEConnectionInfo dataRow = view.GetRow(e.RowHandle) as QualeliaNetEConnectionInfo;
	
            if (dataRow == null)
                return;
			
			// Unconfigured rows are gray; configured rows are red when not connected, pale green
			// when healthy and orange otherwise.
			e.Appearance.BackColor = dataRow.Configured ? (dataRow.Connected ? (
			dataRow.Healthy ? System.Drawing.Color.PaleGreen : System.Drawing.Color.Orange) : System.Drawing.Color.Red)
			: System.Drawing.Color.Gainsboro;

			e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

			if (dataRow.Configured)
			{
				if (e.Column == colModule)
					e.DisplayText = dataRow.Module;
				else if (e.Column == colDest)
					e.DisplayText = dataRow.Destination;
				else if (e.Column == colConnType)
					e.DisplayText = dataRow.ConnType;
				else if (e.Column == colDirection)
					e.DisplayText = dataRow.Direction;
				else if (e.Column == colMessages)
					e.DisplayText = dataRow.MsgCounter.ToString();
				else if (e.Column == colReactionTime)
					e.DisplayText = dataRow.ReactionTimeAct.ToString("f3") + " ms";
				else
					e.DisplayText = "?";
			}
			else
				e.DisplayText = "?";
		}

        //Edit
		private void repItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
            // Edits and applies the network settings of the focused row; bBusy blocks a second
            // command while one runs.
            if (bBusy)
                return;

            const DiagCommandType type = DiagCommandType.qualeliaLANDApplyNetworkSettings;
            DevInfoWrapper editedDevInfo = gridViewDevices.GetRow(gridViewDevices.FocusedRowHandle) as DevInfoWrapper;
            if (editedDevInfo == null)
                return;

            IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (provider == null)
                return;
            qualeliaNetE_OwnerStamp oldStamp = null;
            try
            {
                qualeliaLAND_NetworkSettingsArgs args = new qualeliaLAND_NetworkSettingsArgs(editedDevInfo.NdisAdapter,
					 editedDevInfo.DeviceInfo, null);
                // Reads the device's current owner stamp first; any failure leaves oldStamp null
                // and the edit goes on.
                oldStamp = provider.DoCommandEx(DiagCommandType.qualeliaLANDGetOwnerStamp, args) as qualeliaNetE_OwnerStamp;
            }
            catch { }

            qualeliaLAND_DeviceInfo devInfo = null;
            bool blockArguments = false;
            using (iomaqs cfg = new iomaqs())
            {
                cfg.ioma(editedDevInfo.DeviceInfo, oldStamp);
                // Cancelling the dialog ends the edit before anything is sent.
                if (cfg.ShowDialog() != DialogResult.OK)
                    return;
                devInfo = cfg.iomaw;
                blockArguments = cfg.ckLockArguments.Checked;
            }

            // A matching stamp needs an explicit Yes before the new settings go out.
            if (oldStamp != null && oldStamp.Match)
                if (MessageBox.Show(this, qualelia.Client.IOManagerResources.iomaai, iomf.ioma("ApplyNetworkSettings"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    return;

            try
            {
                qualeliaLAND_NetworkSettingsArgs args = new qualeliaLAND_NetworkSettingsArgs(editedDevInfo.NdisAdapter, devInfo,
												 new CommandCallback(this, type, devInfo));
                args.Lock = blockArguments;
                provider.DoCommandEx(type, args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, iomf.ioma("ApplyNetworkSettings"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // failed is true, so the locked argument has no effect here.
                ioma(type, true, devInfo, true);
            }
        }
		/// <summary>
		/// Adds the focused device to the I/O configuration, reusing a matching entry or creating
		/// one, then reads the device's configuration into it.
		/// </summary>
		private void repItemAddDevice_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			DevInfoWrapper addDevInfo = gridViewDevices.GetRow(gridViewDevices.FocusedRowHandle) as DevInfoWrapper;
			if (addDevInfo == null)
				return;

			iocarf cfgs = ((iocarg)ioc)?.ioca(0);
			if (cfgs == null)
				return;

			// DHCP devices are addressed by network name; if iomhr.ioma rejects that name, the
			// user is warned and the IP address is used.
			string sName = addDevInfo.UseDHCP ? addDevInfo.NetName : addDevInfo.IpAddress;
			if (addDevInfo.UseDHCP && !iomhr.ioma(addDevInfo.NetName))
			{
				MessageBox.Show(this, string.Format(qualelia.Client.IOManagerResources.iomyw,
					addDevInfo.NetName, addDevInfo.IpAddress), iomjp.ape.Text,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				sName = addDevInfo.IpAddress;
			}

			iocvr devCfg = null;
			// The first entry whose IpAddress equals the chosen name and whose iodf is set is
			// reused.
			foreach (iocals cfg in cfgs.iocac)
			{
				iocvr check = cfg.ioca as iocvr;
                if (check == null || !check.iodf || check.IpAddress != sName)
                    continue;

                devCfg = check;
                break;
			}


			iocalv fc = devCfg as iocalv;
			// blank is also true when a match exists but is not iocalv, so that case also builds a
			// new entry.
			bool blank = fc == null;
			if (blank)
			{
				ModuleType modType = iocig.ioca(addDevInfo.OrderNumber);
				if (modType == ModuleType.Undefined)
					return;

				fc = iomjp.ape.IoConfig.iocab(modType);
				if (fc == null)
					return;

				devCfg = fc as iocvr;
				if (devCfg == null)
					return;

                if (!string.IsNullOrEmpty(addDevInfo.NetName))
                    fc.Name = addDevInfo.NetName;
                devCfg.IpAddress = sName;
			    devCfg.MacAddress = addDevInfo.MacAddress;
			    devCfg.LocalAdapterId = addDevInfo.NdisAdapter;

			    iocall cfgAll = fc as iocall;
			    if (cfgAll != null)
			        cfgAll.ioccl();

			    bool add = false;
				// Links are offered in order until cfgs.iocac accepts one; with no acceptance the
				// new entry is never added.
				foreach (var link in fc.Links)
				{
					add = cfgs.iocac(link);
					if (add)
						break;
				}
				if (!add)
					return;
				iomjp.ape.IoConfig.iocz(fc);
			}

			iomhr adder = new iomhr(devCfg);
			bool read = false;
			try
			{
				read = adder.ioma();
				if (!read)
					qualeliaLogger.DebugFormat("Failed to read configuration for " + fc.Name);
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error reading configuration from " + fc.Name + ": " + ex.Message);
				MessageBox.Show(this, ex.Message, iomjp.ape.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			// On a failed read only an entry created in this call is passed to IoConfig.iocaa; a
			// reused one stays as it was.
			if (!read)
			{
				if (blank)
					iomjp.ape.IoConfig.iocaa(fc);
			}
			else
			{
				// After a successful read, IoConfig.ioci(false) and iomcl are called on the main
				// application object.
				iomjp.ape.IoConfig.ioci(false);
				iomjp.ape.iomcl();
			}
		}

        /// <summary>
        /// Supplies tooltips for the add, edit and blink button columns of the device grid; other
        /// cells get none.
        /// </summary>
        private void gridViewDevices_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridDevices)
                return;

            GridView view = gridDevices.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
                return;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);
            if (!hi.InRowCell)
                return;

            // The tooltip key combines hit test and column name, so the cached info is reused
            // while the pointer stays in one column.
            if (colName_MouseOverPrev != hi.Column.Name)
            {
                colName_MouseOverPrev = hi.Column.Name;
                if (hi.Column == colAdd)
                    toolTipInfo = new DevExpress.Utils.ToolTipControlInfo(hi.HitTest.ToString() + colName_MouseOverPrev, qualelia.Client.IOManagerResources.iomyv);
                else if (hi.Column == colEdit)
                    toolTipInfo = new DevExpress.Utils.ToolTipControlInfo(hi.HitTest.ToString() + colName_MouseOverPrev, qualelia.Client.IOManagerResources.iomyu);
                else if (hi.Column == colBlink)
                    toolTipInfo = new DevExpress.Utils.ToolTipControlInfo(hi.HitTest.ToString() + colName_MouseOverPrev, qualelia.Client.IOManagerResources.iomyt);
                else
                    toolTipInfo = null;
            }
            if (toolTipInfo != null)
                e.Info = toolTipInfo;
        }

		/// <summary>
		/// Loads the drift settings into the dialog and writes them back only when it closes with
		/// OK.
		/// </summary>
		private void btDebugDriftCalc_Click(object sender, EventArgs e)
		{
			using (global::View.jallaNex.qualeliaNetEDebugDriftSettingsForm dlg = new global::View.jallaNex.qualeliaNetEDebugDriftSettingsForm())
			{
				dlg.LoadSettings(ioc.ioca);
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					dlg.SaveSettings(ioc.ioca);
                }
			}
        }

        public static void ioma(IDiagnoseProvider3 provider, string address)
        {
            IPAddress ipAddress;
            if (!IPAddress.TryParse(address, out ipAddress))
                return;

            byte[] ba = ipAddress.GetAddressBytes();
            if (ba.Length != 4 || ba[2] < 100)
                return; // address not in qualeliaNetE range
            
            // The configuration is looked up for the first interface of this type; anything that
            // is not iocig ends the call.
            iocig cfg = iomjp.ape.IoConfig.iocf(iocbbk.ioca(PcInterfaceType.qualeliaNet, 0)) as iocig;
            if (cfg == null)
                return;
                
            provider.DoCommandEx(DiagCommandType.ApplyClockMaster, cfg.iocb.ioca((int)ba[2]));
        }
        /// <summary>
        /// Same as the address overload, but the value comes from dev0's parent entry at index
        /// dev0.iocaa; the direct cast throws if that entry is not iocals.
        /// </summary>
        public static void ioma(IDiagnoseProvider3 provider, iocgl dev0)
        {
            iocig cfg = iomjp.ape.IoConfig.iocf(iocbbk.ioca(PcInterfaceType.qualeliaNet, 0)) as iocig;
            if (cfg == null)
                return;

            provider.DoCommandEx(DiagCommandType.ApplyClockMaster, cfg.iocb.ioca(
                (((iocals)dev0.iocq).ioca as iocgp).ioca[dev0.iocaa]) );
        }
    }
}
