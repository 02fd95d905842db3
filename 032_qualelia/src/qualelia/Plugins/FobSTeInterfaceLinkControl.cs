/*
 * Edits and monitors one link interface node. The configuration tab loads and saves fields of the
 * object stored in pn by SetPN. The other tabs poll a diagnose provider for link status, timing
 * counters, active channels, a channel search and a hex view of device memory. Each poll has two
 * stages: PreparePageRegRequest does synchronous reads for the selected tab, then GetDiagRequests
 * builds the asynchronous request list, and the session id that SetRequests returns is kept in
 * m_iDiag. HandleDiagnoseResult drops results from any other session and decodes the rest by the
 * tab selected when they arrive, so a tab switch re-registers requests at once through
 * UpdateSystemRequest. SetPN must run before polling or any button handler, because they take the
 * device id from pn.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Client;
using cytaRio.Shared.Gui.Controls;
using ITSAutomationControl = iomid;
using IDiagChild = iomih;

namespace qualelia.Plugins
{
    public partial class FobSTeInterfaceLinkControl : UserControl, ITSAutomationControl, IDiagChild
	{
        /// <summary>
        /// Total address range given to the hex viewer, 512 * 1024 = 524288 bytes. The viewer is
        /// filled against this range at construction and after each synchronous read in
        /// PreparePageRegRequest.
        /// </summary>
        private static readonly int PAGEREGSIZE = 512 * 1024;

        /// <summary>
        /// Set once by the constructor. It selects the alternative label and button texts and is
        /// passed on to every GetTreeInfo call.
        /// </summary>
        private bool m_SD;
        /// <summary>
        /// Holds the object given to SetPN. Handlers cast it to ioczp or iocarf and read the device
        /// id from it, so they may not run before SetPN; only UpdateSystemRequest checks it for
        /// null.
        /// </summary>
        protected ioczt pn;
        /// <summary>
        /// Session id from the last SetRequests call. The value -1 matches no session, so results
        /// are ignored until requests are registered, and also while OnPageRegRangeChanged
        /// re-registers.
        /// </summary>
        private int m_iDiag;
        /// <summary>
        /// Request list last handed to the provider. OnPageRegRangeChanged edits its first entry in
        /// place to move the polled hex window.
        /// </summary>
        private DiagnoseRequest[] m_diag;

        /// <summary>
        /// Five boxes each for measured cycle time and valid transfer share. They are indexed like
        /// the five entries of the timing diagnosis arrays in HandleDiagnoseResult.
        /// </summary>
        private TextBox[] transferTimeTextBoxes;
        private TextBox[] validTransfersTextBoxes;
        /// <summary>
        /// Fills configTree on the system tab. It is refreshed from SetPN, after a name change in
        /// WriteDeviceSettings, and with every system-tab result.
        /// </summary>
        private FobSTeLinkTreeHelper m_linkTreeHelper;

        /// <summary>
        /// Guard set while OnSpinValueChanged adjusts neighbouring spins. The ValueChanged events
        /// raised by those adjustments then return at once instead of recursing.
        /// </summary>
        private bool m_bInUpdateUpDash;
        /// <summary>
        /// Multiplier spins spT2 to spT5, ordered so that index 0 is the fastest class.
        /// cycleTimeLabels uses the same index, and the ordering rule in OnSpinValueChanged depends
        /// on this order.
        /// </summary>
        private NumericUpDown[] fasterTimeSetting;
        private Label[] cycleTimeLabels;

        /// <summary>
        /// One model per grid row, 257 in all. Rows 0 to 255 take channels by their index, and row
        /// 256 takes a type 4 channel with index 0.
        /// </summary>
        private ActiveChannelViewModel[] m_activeChannels;
        /// <summary>
        /// Time bases from the last active-channel result. The array starts as six zeros and is
        /// compared against each new result to decide whether all rows must be rebuilt.
        /// </summary>
        private int[] m_timeClasses;
        /// <summary>
        /// Right-aligned format for row indicator numbers, created on the first paint and then
        /// reused.
        /// </summary>
        private StringFormat m_indicatorFormat;
        /// <summary>
        /// Grid row whose tooltip is cached in m_toolTipInfo. The initial -1 forces a lookup on the
        /// first hover.
        /// </summary>
        private int m_toolTipRow;
        private DevExpress.Utils.ToolTipControlInfo m_toolTipInfo;
        /// <summary>
        /// Hex viewer added to tabHex in the constructor. Its DataOffset and DataSize define the
        /// memory window that the hex tab reads and polls.
        /// </summary>
        protected cytaRioDatFileViewer m_cytaRioDatFileViewer;


        /// <summary>
        /// Row model for the active channels grid. It keeps the last channel diagnosis together
        /// with display strings built from it. UpdateChannel reports whether anything visible
        /// changed, so the grid is only laid out again when needed.
        /// </summary>
        private class ActiveChannelViewModel
        {
            int channelIndex;
            /// <summary>
            /// Current channel, or null for an empty row. The cached strings below are not cleared
            /// together with it, which is why every getter checks channel first.
            /// </summary>
            CFobSTeChannelDiag channel;
            string name;
            string channelName;
            string tc;
            string access;

            public ActiveChannelViewModel(int channelIndex)
            {
                this.channelIndex = channelIndex;
            }

            /// <summary>
            /// Drops the channel without reporting a change. The next UpdateChannel then rebuilds
            /// all strings, even if the new data matches the old field by field.
            /// </summary>
            public void ClearChannel()
            {
                channel = null;
            }

            /// <summary>
            /// Returns true when the row must be redrawn. Reference-equal input changes nothing,
            /// and null empties the row. A channel with the same name, type, class, size and CPU
            /// time is taken over only when its error code differs and at least one of the two
            /// codes counts as a real error. timeBases is read only on a rebuild, so callers pass
            /// null together with a null channel.
            /// </summary>
            public bool UpdateChannel(CFobSTeChannelDiag newChannel, int[] timeBases)
            {
                if (channel == newChannel)
                    return false;
                if (newChannel == null)
                {
                    channel = null;
                    return true;
                }
                if (channel != null &&
                    channel.Name == newChannel.Name &&
                    channel.Type == newChannel.Type &&
                    channel.TC == newChannel.TC &&
                    channel.DataSize == newChannel.DataSize &&
                    channel.CpuTime == newChannel.CpuTime)
                {
                    // A change between two codes that IsRealError rejects keeps the old channel
                    // object and reports no change.
                    if (channel.ErrorCode == newChannel.ErrorCode)
                        return false;
                    if (!IsRealError(channel.ErrorCode) && !IsRealError(newChannel.ErrorCode))
                        return false; // dit is voor FileMissing errorcode die we niet willen tonen
                }

                channel = newChannel;

                // Name packs two characters, low byte first. For example, 0x4241 gives 'A' (0x41)
                // and then 'B' (0x42), so name becomes "AB".
                var sb = new StringBuilder();
                sb.Append((char)(channel.Name & 0xFF));
                sb.Append((char)((channel.Name >> 8) & 0xFF));
                this.name = sb.ToString();

                // Type 0 appends the one-based class, so name "AB" with TC 2 gives "ABPDADA3".
                // Types 1 and 2 share one suffix, and type 4 ignores the name entirely.
                switch (channel.Type)
                {
                    case 0:  //SER05
                        channelName = name + "PDADA" + (channel.TC + 1).ToString();
                        break;
                    case 1:
                    case 2:
                        channelName = name + "PDADAT";
                        break;
                    case 4:  //ASCII
                        channelName = "PDA_ASCI";
                        break;
                    default:
                        channelName = name;
                        break;
                }
                // Raw times are divided by 10000 and shown as milliseconds, so CpuTime 12345 with
                // TC 1 gives "T2 (1.2 ms)". Without a CPU time, only classes below 5 get a label.
                if (channel.CpuTime != 0)
                    tc = string.Format("T{0} ({1} ms)", channel.TC + 1, (channel.CpuTime / 10000.0).ToString("f1"));
                else if (channel.TC < 5)
                    tc = string.Format("T{0}", channel.TC + 1);
                else
                    tc = "";
                // Access time comes from the time base of the channel's own class. TC 1 with
                // timeBases[1] = 50000 gives "5.0 ms", and a class outside the array shows "?".
                access = string.Format("{0} ms", (channel.TC < timeBases.Length) ? (timeBases[channel.TC] / 10000.0).ToString("f1") : "?");
                return true;
            }


            public bool IsEmpty
            {
                get { return channel == null; }
            }

            public bool IsError
            {
                get { return channel != null && IsRealError(channel.ErrorCode); }
            }

            /// <summary>
            /// Only the two listed codes are treated as not real errors. IsError, the row colour
            /// and the change test in UpdateChannel all rely on this.
            /// </summary>
            bool IsRealError(UInt16 errorCode)
            {
                return (errorCode != 0x6000 && errorCode != 0x6003);
            }

            public string Name
            {
                get
                {
                    if (channel == null)
                        return "";
                    return name;
                }
            }

            public string ChannelName
            {
                get
                {
                    if (channel == null)
                        return "";
                    return channelName;
                }
            }

            /// <summary>
            /// Indexed by channel type. Type 3 maps to an empty string, and types 5 and up map to
            /// "?" through the length check below.
            /// </summary>
            static string[] channelTypes = new string[] { "SER05", "LITE", "SER04", "", "ASCII" };

            public string ChannelTypeString
            {
                get { 
                    if (channel != null) 
                    {
                        if (channel.Type >= channelTypes.Length)
                            return "?";
                        return channelTypes[channel.Type]; 
                    }
                    return "";
                }
            }

            /// <summary>
            /// Returns 255 for an empty row. That is above every type the double-click handler
            /// accepts, so empty rows never jump to the hex view.
            /// </summary>
            public byte ChannelType
            {
                get 
                {
                    if (channel == null)
                        return 255; 
                    return channel.Type; 
                }
            }

            public string TimeClass
            {
                get { 
                    if (channel == null)
                        return "";
                    return tc; 
                }
            }

            public string AccessTime
            {
                get
                {
                    if (channel == null)
                        return "";
                    return access;
                }
            }

            /// <summary>
            /// Fixed at construction to the row's position in m_activeChannels and drawn as the row
            /// number by the indicator painter.
            /// </summary>
            public int ChannelIndex
            {
                get
                {
                    return channelIndex;
                }
            }

            /// <summary>
            /// Returns 0 for empty rows. CustomDrawCell shows a blank for those instead, using
            /// IsEmpty.
            /// </summary>
            public UInt16 DataSize
            {
                get 
                {
                    if (channel == null)
                        return 0;
                    return channel.DataSize; 
                }
            }

            public UInt16 ErrorCode
            {
                get 
                {
                    if (channel == null)
                        return 0;                 
                    return channel.ErrorCode; 
                }
            }
        }

		#region ctor
        public FobSTeInterfaceLinkControl() : this(false)
        {
        }

		/// <summary>
		/// Builds the tabs and relabels the configuration texts for the SD variant. It also creates
		/// the hex viewer and the fixed set of 257 row models, all before any node is set.
		/// </summary>
		public FobSTeInterfaceLinkControl(bool SD) : base()
		{
            // Set to -1 so that no incoming result matches until requests are registered.
            m_iDiag = -1;
            // Non-null from the start so that the first tab change passes the check in
            // TabControlSelectedChanged. Its entries stay null until GetDiagRequests replaces the
            // array.
            m_diag = new DiagnoseRequest[2];
            m_toolTipRow = -1;

			// Dieser Aufruf ist für den Windows.Forms-Designer erforderlich.

            InitializeComponent();

            m_SD = SD;

            if (SD)
            {
                // Replaces a word in the label text loaded from resources. It then picks the
                // alternate resource strings for the other two labels and the report button.
                lbFobSD1.Text = lbFobSD1.Text.Replace("FOB-SD", "FOB-TDC");
                lbBgName1.Text = IOManagerResources.GetString("TDCBgName") + ":";
                lbVersion1.Text = IOManagerResources.GetString("TDCSoftwareVersion") + ":";
               
                btCentralReport.Text = IOManagerResources.GetString("TDCCentralReport");

            }
            else 
            {
                lbBgName1.Text = IOManagerResources.GetString("SDBgName") + ":";
                lbVersion1.Text = IOManagerResources.GetString("SDSoftwareVersion") + ":";
                btCentralReport.Text = IOManagerResources.GetString("SDCentralReport");
            }

            TabControlStyle.Style(tabControl1);
            tabControl1.SelectedIndex = 0;
            tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;

			m_cytaRioDatFileViewer = new cytaRioDatFileViewer();
            // Keeps the viewer no taller than its own default height and at least 20 pixels
            // shorter than the tab.
            m_cytaRioDatFileViewer.Height = Math.Min(m_cytaRioDatFileViewer.Height, tabHex.Height - 20);
            m_cytaRioDatFileViewer.Location = new Point(95, 10);
            m_cytaRioDatFileViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            // Starts with 1024 zero bytes at offset 0 within the 524288-byte range, so the viewer
            // has content before the first read.
            m_cytaRioDatFileViewer.FillData(new byte[1024], 0, PAGEREGSIZE);
			// Scrolling re-reads the new window at once, and edits made in the viewer are written
			// back through OnPageRegNeedsData.
			m_cytaRioDatFileViewer.DataDisplayRangeChanged += new EventHandler(OnPageRegRangeChanged);
            m_cytaRioDatFileViewer.NeedsData += new NeedsDataHandler(OnPageRegNeedsData);
            tabHex.Controls.Add(m_cytaRioDatFileViewer);

            m_linkTreeHelper = new FobSTeLinkTreeHelper(configTree);
            // These arrays must stay index-aligned with the designer controls: four labels and
            // spins for classes 2 to 5, and five text boxes each for classes 1 to 5.
            cycleTimeLabels = new Label[] { lbT2, lbT3, lbT4, lbT5 };
            transferTimeTextBoxes = new TextBox[] { tbCycleT1, tbCycleT2, tbCycleT3, tbCycleT4, tbCycleT5 };
            validTransfersTextBoxes = new TextBox[] { tbTransferT1, tbTransferT2, tbTransferT3, tbTransferT4, tbTransferT5 };
            fasterTimeSetting = new NumericUpDown[] { spT2, spT3, spT4, spT5 };

            // Rows are created once and bound directly as the data source. Later updates change
            // the models in place and then only call LayoutChanged.
            m_activeChannels = new ActiveChannelViewModel[257];
            for(int ii = 0; ii < m_activeChannels.Length; ++ii)
                m_activeChannels[ii] = new ActiveChannelViewModel(ii);
            
            gridActiveChannels.DataSource = m_activeChannels;
            m_timeClasses = new int[6];		
		}
		#endregion

        /// <summary>
        /// These explicit interface members forward to the public methods, so the host can drive
        /// the control through either interface.
        /// </summary>
        void iomid.iomax(object data, object context) { SetPN(data, context); }

        void iomid.iomay() { WriteDeviceSettings(); }

        void iomih.ionl(IDiagnoseProvider provider) { HandleDiagnoseRequests(provider); }

        void iomih.iomac(string name, int id, object[] results) { HandleDiagnoseResult(name, id, results); }

        /// <summary>
        /// Loads the node's values into the configuration tab and refreshes the tree. It must be
        /// called before polling or any button, since those derive the device id from pn.
        /// </summary>
        public void SetPN(object configNode, object pnode)
		{
            pn = configNode as ioczt;

            // Either module type marks transfer on demand, which hides the three link checkboxes
            // below. Those checkboxes also show only for interface number 0.
            bool transferOnDemand = ((iocarf)pn).iocax.ioca.ioccx.ioca(ModuleType.FOBSTe_TransferOnDemand) ||
                                    ((iocarf)pn).iocax.ioca.ioccx.ioca(ModuleType.FOBSTeIO14);

            // The BGT name box becomes editable only when Shift is held at the moment SetPN runs.
            // Only then does WriteDeviceSettings write that name back.
            tbBGTName.ReadOnly = !((ModifierKeys & Keys.Shift) == Keys.Shift);
            tbBGTName.Text = ((ioczp)pn).ioca;
            tbOwnName.Text = ((ioczp)pn).iocb;
            tbPartnerName.Text = ((ioczp)pn).iocc;
            tbSoftVersion.Text = ((ioczp)pn).iocd;
            ckAutoDisableOnBrokenLink.Checked = ((ioczp)pn).ioce;
            ckAutoDisableOnBrokenLink.Visible = !transferOnDemand && ((iocarf)pn).ioca.InterfaceNr == 0;
            ckBgtRestart.Checked = ((ioczp)pn).iocf;
            ckBgtRestart.Visible = !transferOnDemand && ((iocarf)pn).ioca.InterfaceNr == 0;
			ckLinkReconnect.Checked = ((ioczp)pn).iocg;
			ckLinkReconnect.Visible = !transferOnDemand && ((iocarf)pn).ioca.InterfaceNr == 0;
			ckManualTimes.Checked = pn.iocc;
            // The stored base time may be negative (see WriteDeviceSettings), so its absolute
            // value is used and clamped to the spin's range of 0.1 to 10000. Both 25000 and -25000
            // show 2.5.
            spT1.Value = Math.Max(spT1.Minimum, Math.Min(spT1.Maximum, new decimal(Math.Abs(pn.iocd) / 10000.0)));
			// Assumes pn.ioce has at most four entries, one per multiplier spin.
			for (int ii = 0; ii < pn.ioce.Length; ++ii)
				NumericUpDownHelper.SetIntValue(fasterTimeSetting[ii], pn.ioce[ii]);

            m_linkTreeHelper.GetTreeInfo(((iocarf)pn).iocax.ioca, m_SD);
        }

        /// <summary>
        /// Copies the configuration tab back into the object in pn. Names are written first, then
        /// the tree is refreshed if the BGT or own name changed, and the timing values come last.
        /// </summary>
        public void WriteDeviceSettings()
        {
            bool configChanged = false;

            if (!tbBGTName.ReadOnly)
            {
                configChanged = ((ioczp)pn).ioca != tbBGTName.Text;
                ((ioczp)pn).ioca = tbBGTName.Text;
                // Each text box is re-read from its property after assignment, so the box shows
                // what the property returns.
                tbBGTName.Text = ((ioczp)pn).ioca;
            }
            
            configChanged = configChanged || ((ioczp)pn).iocb != tbOwnName.Text;
            ((ioczp)pn).iocb = tbOwnName.Text;
            tbOwnName.Text = ((ioczp)pn).iocb;
            ((ioczp)pn).iocc = tbPartnerName.Text;
            tbPartnerName.Text = ((ioczp)pn).iocc;
            ((ioczp)pn).iocd = tbSoftVersion.Text;
            tbSoftVersion.Text = ((ioczp)pn).iocd;
            // Hidden checkboxes are skipped, so values that SetPN did not show stay as they were.
            if (ckAutoDisableOnBrokenLink.Visible)
                ((ioczp)pn).ioce = ckAutoDisableOnBrokenLink.Checked;
            if (ckBgtRestart.Visible)
                ((ioczp)pn).iocf = ckBgtRestart.Checked;
			if (ckLinkReconnect.Visible)
				((ioczp)pn).iocg = ckLinkReconnect.Checked;

            if (configChanged)
                m_linkTreeHelper.GetTreeInfo(((iocarf)pn).iocax.ioca, m_SD);

			// Base time is stored times 10000 and negated when manual times are off. For example,
			// 2.5 becomes 25000, or -25000 when unchecked.
			pn.iocd = (int)(Convert.ToDouble(spT1.Value) * 10000);
			if (!ckManualTimes.Checked)
				pn.iocd *= -1;
			for (int ii = 0; ii < pn.ioce.Length; ++ii)
				pn.ioce[ii] = NumericUpDownHelper.GetIntValue(fasterTimeSetting[ii]);
        }

        // Response to a diagnose request
        public void HandleDiagnoseRequests(IDiagnoseProvider driver)
        {
            // Any exception is swallowed. If it happens before SetRequests returns, m_iDiag keeps
            // its previous session id.
            try
            {
                // The synchronous reads run first, so the selected tab shows fresh data before the
                // asynchronous requests are registered.
                PreparePageRegRequest(driver);

                // GetDiagRequests may change this timeout depending on the selected tab.
                int timeout = 250;
                m_diag = GetDiagRequests(driver, ref timeout);

                m_iDiag = driver.SetRequests(m_diag, timeout);


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the request list for the selected tab only. The order of entries fixes the order
        /// of results that HandleDiagnoseResult expects. The configuration and channel search tabs
        /// get an empty list, so nothing is polled there.
        /// </summary>
        protected DiagnoseRequest[] GetDiagRequests(IDiagnoseProvider driver, ref int timeout)
        {
            DiagnoseRequest[] diag = null;
            // The device id comes from the node in pn. The hex tab ORs 0x0001 into it for its
            // memory reads.
            int devid = (int)((iocarf)pn).ioca;

            if (tabSystem.Selected)
            {
                timeout = 250;
                // Two requests are built: 16 bytes from register offset 0x80, and the
                // configuration diagnosis. The result handler rejects any other count.
                diag = new DiagnoseRequest[2];
                diag[0] = new DiagnoseRequest();
                diag[0].RequestType = DiagnoseRequestType.ReadRegisters;
                diag[0].Id = devid;
                diag[0].Offset = 0x80;
                diag[0].Size = 16;

                diag[1] = new DiagnoseRequest();
                diag[1].RequestType = qualeliaDiagnosticRequestTypes.SDConfigDiag;
                diag[1].Id = devid;

            }
            else if (tabHex.Selected)
            {
                timeout = 250;
                diag = new DiagnoseRequest[1];
                diag[0] = new DiagnoseRequest();
                diag[0].RequestType = DiagnoseRequestType.ReadMemory;
                // The same id with 0x0001 is used by PreparePageRegRequest and OnPageRegNeedsData,
                // and OnPageRegRangeChanged reads it back from this entry.
                diag[0].Id = devid | 0x0001;
                diag[0].Offset = m_cytaRioDatFileViewer.DataOffset;
                diag[0].Size = m_cytaRioDatFileViewer.DataSize;

            }
            else if (tabTiming.Selected)
            {
                timeout = 250;
                diag = new DiagnoseRequest[1];
                diag[0] = new DiagnoseRequest();
                diag[0].RequestType = qualeliaDiagnosticRequestTypes.FobSTeLinkDiag;
                diag[0].Id = devid;
            }
            else if (tabActiveChannels.Selected)
            {
                // The active-channel request gets a timeout of 1000 instead of 250.
                timeout = 1000;
                diag = new DiagnoseRequest[1];
                diag[0] = new DiagnoseRequest();
                diag[0].RequestType = qualeliaDiagnosticRequestTypes.FobSTeActiveChannelsDiag;
                diag[0].Id = devid;
            }
            else
            {
                // no active control
                // no diag request
                diag = new DiagnoseRequest[0];
            }

            return diag;
        }

        /// <summary>
        /// Performs the synchronous part of a poll. The system tab reads system info through
        /// HandleSystemRequest, and the hex tab reads the viewer's current window.
        /// </summary>
        protected void PreparePageRegRequest(IDiagnoseProvider driver)
        {
            int devid = (int)((iocarf)pn).ioca;

            if (tabSystem.Selected)
                HandleSystemRequest(driver);
            else if (tabHex.Selected)
            {
                byte[] buf = driver.ReadMemory(devid | 0x0001, m_cytaRioDatFileViewer.DataOffset, m_cytaRioDatFileViewer.DataSize);
                // A successful read is placed at the viewer's offset within the full 524288-byte
                // range. A null read goes to the single-argument FillData instead.
                if (buf != null)
                    m_cytaRioDatFileViewer.FillData(buf, m_cytaRioDatFileViewer.DataOffset, PAGEREGSIZE);
                else
                    m_cytaRioDatFileViewer.FillData(buf);
            }
        }

        // Handle the diagnose result
        public void HandleDiagnoseResult(string DriverName, int diagnosisSession, object[] Requests)
        {
            // Results from an older session are dropped here, such as one registered before a tab
            // change or a hex scroll.
            if (diagnosisSession != m_iDiag)
				return;

            if (Requests.Length == 0)
                return;

			// Results are decoded by the tab selected now. This stays consistent because a tab
			// change registers new requests, whose session id replaces m_iDiag.
			if (tabSystem.Selected)
			{
                if (Requests.Length != 2)
                    return;

                byte[] buf = Requests[0] as byte[];
                if (buf == null)
                    return;
                // Bit 0x80 of byte 3 gives the link status. The error count is the 16-bit value at
                // offset 2 without that bit. On a little-endian machine, bytes 2 and 3 of 0x05 and
                // 0x80 show link OK and a count of 5.
                bool bInit = (buf[3] & 0x80) != 0;
                TBHelper.Update(tbLinkStatus, bInit ? IOManagerResources.GetString("StrLinkOk") : IOManagerResources.GetString("StrLinkBroken"));
                TBHelper.UpdateBackColor(tbLinkStatus, bInit ? Color.LimeGreen : Color.Red);
				TBHelper.Update(tbErrorBytes, (BitConverter.ToUInt16(buf, 2) & 0x7FFF));
				// Both access times are divided by 256 and shown as microseconds, so 640 shows as
				// "2.5 µs".
				UInt32 dwLogic = BitConverter.ToUInt32(buf, 8);
				UInt32 dwValid = BitConverter.ToUInt32(buf, 12);
				TBHelper.Update(tbLastAccess, (dwLogic / 256.0).ToString("f1") + " µs");
				TBHelper.Update(tbMaxAccess, (dwValid / 256.0).ToString("f1") + " µs");

                // The tree helper receives the diagnosis even when it is null. Only the report box
                // treats null separately, by clearing itself to the control colour.
                SDConfigDiag diag = Requests[1]as SDConfigDiag;
                m_linkTreeHelper.AddLinkConfig(diag);
                if (diag != null)
                {
                    if (diag.ConfigError == 0)
                    {
                        TBHelper.Update(tbCentralReport, IOManagerResources.GetString("OK"));
                        TBHelper.UpdateBackColor(tbCentralReport, Color.LimeGreen);
                    }
                    else
                    {
                        // A nonzero configuration error is turned into text by ioczp.ioca and
                        // shown on red.
                        TBHelper.Update(tbCentralReport, ioczp.ioca(diag.ConfigError));
                        TBHelper.UpdateBackColor(tbCentralReport, Color.Red);
                    }
                }
                else
                {
                    TBHelper.Update(tbCentralReport, "");
                    TBHelper.UpdateBackColor(tbCentralReport, SystemColors.Control);
                }
            }
            else if (tabHex.Selected)
            {
                byte[] buf = Requests[0] as byte[];
                if (buf == null)
                    return;
				// Data is only applied while the hex tab is visible.
				if (tabHex.Visible)
    				m_cytaRioDatFileViewer.FillBufferData(buf, 0, buf.Length, 0);
            }
            else if (tabTiming.Selected)
            {
                CFobSTeLinkDiag diag = Requests[0] as CFobSTeLinkDiag;
                if (diag == null)
                    return;

                // Covers five classes. A valid-transfer value of 255 shows "-" instead of a
                // percentage.
                for (int ii = 0; ii < transferTimeTextBoxes.Length; ++ii)
                {
                    TBHelper.Update(transferTimeTextBoxes[ii], (diag.cycleTimes[ii] / 10000.0).ToString("f1") + " ms");
                    TBHelper.Update(validTransfersTextBoxes[ii], diag.validTransfers[ii] == 255 ? "-" : diag.validTransfers[ii].ToString() + "%");
                }

                TBHelper.Update(tbTransferCurrent, diag.transferDurationAct.ToString() + " μs");
                TBHelper.Update(tbTransferMax, diag.transferDurationMax.ToString() + " μs");
                TBHelper.Update(tbDropped, diag.droppedTransfers);
                TBHelper.Update(tbInits, diag.autoInits);

                // imagegen register?
                if ((diag.imageGenReg & 0x40000000) != 0)
                {
                    // Bit 0x40000000 of imageGenReg gates all image statistics. Without it, every
                    // image box shows "?".
                    TBHelper.Update(tbTelAvAct, diag.blocksProcessedFromLink[0]);
                    TBHelper.Update(tbTelAvMin, diag.blocksProcessedFromLink[1]);
                    TBHelper.Update(tbTelAvMax, diag.blocksProcessedFromLink[2]);
                    TBHelper.Update(tbDmaBuf, diag.blocksInDMABuffer);
                    TBHelper.Update(tbCopied, diag.counterCopy);
                    TBHelper.Update(tbEmptyDmaBuf, diag.counterZeroNoDataInDMABuffer);

                    // Dropped images come from bits 16 to 19, so imageGenReg 0x40030000 gives 3.
                    UInt32 dwDropped = (diag.imageGenReg & 0x000F0000) >> 16;
                    TBHelper.Update(tbDroppedImages, dwDropped);
                    TBHelper.Update(tbImageSampleRate, (diag.imageSampleRate / 10000).ToString() + " ms");
                    TBHelper.Update(tbImageSize, diag.imageSize);
                }
                else
                {
                    TBHelper.Update(tbTelAvAct, "?");
                    TBHelper.Update(tbTelAvMin, "?");
                    TBHelper.Update(tbTelAvMax, "?");
                    TBHelper.Update(tbDmaBuf, "?");
                    TBHelper.Update(tbCopied, "?");
                    TBHelper.Update(tbEmptyDmaBuf, "?");
                    TBHelper.Update(tbDroppedImages, "?");
                    TBHelper.Update(tbImageSampleRate, "?");
                    TBHelper.Update(tbImageSize, "?");
                }

                // Buffer sizes are shown whether or not the image bit is set.
                TBHelper.UpdateBytes(tbDmaBufSize, (ulong)diag.dmaRxBufferSize);
                TBHelper.UpdateBytes(tbDmaBufElementSize, (ulong)diag.dmaRxBufferElementSize);
            }
            else if (tabActiveChannels.Selected)
            {
                // A result that is not a CFobSTeActiveChannelsDiag arrives as null, which empties
                // every row.
                HandleActiveChannelsResult(Requests[0] as CFobSTeActiveChannelsDiag);
            }
        }        


        /// <summary>
        /// Stops hex auto-scroll whenever another tab becomes active. It then re-requests for the
        /// new tab at once instead of waiting for the next poll.
        /// </summary>
        private void TabControlSelectedChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            if (newPage != this.tabHex && m_cytaRioDatFileViewer != null)
                m_cytaRioDatFileViewer.PageRegScrollStop();

            if (m_diag != null && oldPage != null)
            {
                UpdateSystemRequest();
            }
        }

        /// <summary>
        /// Runs the same two-stage sequence as HandleDiagnoseRequests but fetches the provider
        /// itself. It returns early until SetPN has set pn.
        /// </summary>
        private void UpdateSystemRequest()
        {
            if (pn == null)
                return;

            // new behaviour, only request data on the currently selected page

            IDiagnoseProvider driver = OpenPowerPack.ape.iomhb(false);
            if (driver != null)
            {
                try
                {
                    PreparePageRegRequest(driver);
                    int timeout = 250;
                    m_diag = GetDiagRequests(driver, ref timeout);

                    m_iDiag = driver.SetRequests(m_diag, timeout);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Asks the device for its name and software version and puts them into the partner and
        /// version boxes. They reach the node only when WriteDeviceSettings runs. A null answer or
        /// any exception ends in the error message, since success returns before it.
        /// </summary>
        private void OnDetect(object sender, System.EventArgs e)
        {
            IDiagnoseProvider3 drv = OpenPowerPack.ape.iomhb(false) as IDiagnoseProvider3;
            if (drv == null)
                return;

            // detect system information
            try
            {
                CFobSTeSystemInfo systemInfo = drv.DoCommandEx(DiagCommandType.FobSTeSystemInfo, (int)((iocarf)pn).ioca) as CFobSTeSystemInfo;
                if (systemInfo != null)
                {
                    tbPartnerName.Text = systemInfo.Name;
                    tbSoftVersion.Text = systemInfo.SwVersion;
                    return;
                }
            }
            catch (System.Exception)
            {
            }
            MessageBox.Show(OpenPowerPack.ape,
                IOManagerResources.GetString("FobSTeDetectSystemInfoFailed"),
                                  btAutodetectSystem.Text,
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Error);
        }

        /// <summary>
        /// Runs as the synchronous step of a system-tab poll and fills the system info boxes, or
        /// clears all six when no info comes back. Memory is shown in KB, so 2097152 free out of
        /// 4194304 gives "2048 KB / 4096 KB".
        /// </summary>
        private void HandleSystemRequest(IDiagnoseProvider driver)
        {
            int id = (int)((iocarf)pn).ioca;
            IDiagnoseProvider3 drv = driver as IDiagnoseProvider3;
            if (drv == null)
                return;

            CFobSTeSystemInfo systemInfo = drv.DoCommandEx(DiagCommandType.FobSTeSystemInfo, id) as CFobSTeSystemInfo;
            if (systemInfo != null)
            {
                TBHelper.Update(tbDiagBGT, systemInfo.RackName);
                TBHelper.Update(tbDiagBG, systemInfo.Name);
                TBHelper.Update(tbDiagSoft, systemInfo.SwVersion);
                TBHelper.Update(tbDiagCycle, systemInfo.CycleTime.ToString() + " ms");
                TBHelper.Update(tbDiagMem, string.Format("{0} KB / {1} KB", systemInfo.FreeMemorySize / 1024, systemInfo.MemorySize / 1024)); 
                TBHelper.Update(tbDiagChan, systemInfo.NrChannels);
            }
            else
            {
                TBHelper.Update(tbDiagBGT, "");
                TBHelper.Update(tbDiagBG, "");
                TBHelper.Update(tbDiagSoft, "");
                TBHelper.Update(tbDiagCycle, "");
                TBHelper.Update(tbDiagMem, "");
                TBHelper.Update(tbDiagChan, "");
            }
        }

        private void OnResetCounters(object sender, System.EventArgs e)
        {
            IDiagnoseProvider3 drv = OpenPowerPack.ape.iomhb(false) as IDiagnoseProvider3;
            if (drv == null)
                return;

			// Writes these four bytes to offset 140 of the device id, after setting Position to 1.
			byte[] par = new byte[] { 1, 0, 0, 0 }; // LinkCountersReset_SD

			PhysId physId = ((iocarf)pn).ioca;
			physId.Position = 1;
			drv.WriteMemory((int)physId, 140, par);
        }

        /// <summary>
        /// Saves the configuration tab first, so the report info built from pn carries the current
        /// edits. Failures are shown with the exception message.
        /// </summary>
        private void OnCentralReport(object sender, System.EventArgs e)
        {
            IDiagnoseProvider3 drv = OpenPowerPack.ape.iomhb(true) as IDiagnoseProvider3;
            if (drv == null)
                return;

            WriteDeviceSettings();
            try
            {
                using (new WaitCursor())
                {
                    CSDCentralReportInfo reportInfo = new CSDCentralReportInfo((ioczp)pn);
                    drv.DoCommand(DiagCommandType.SDCentralReport, reportInfo);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, btCentralReport.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Manual times enable the base spin and all four multiplier spins; otherwise all five are
        /// locked.
        /// </summary>
        private void OnSpinCheckedChanged(object sender, System.EventArgs e)
        {
            bool manual = ckManualTimes.Checked;
            spT1.Enabled = manual;
            foreach (NumericUpDown spin in fasterTimeSetting)
                spin.Enabled = manual;
        }

        /// <summary>
        /// Ignored while OnSpinValueChanged is adjusting spins, because that method refreshes the
        /// labels itself afterwards.
        /// </summary>
        private void OnBaseTimeValueChanged(object sender, System.EventArgs e)
        {
            if (m_bInUpdateUpDash)
                return;
            UpdateCycleTimeLabels();
        }

        /// <summary>
        /// Keeps the multipliers ordered from faster to slower. Example: with spT2..spT5 at 16, 4,
        /// 4, 2 and spT4 set to 8, spT2 drops to 8, spT3 stays at 4, and spT5 rises to 8.
        /// </summary>
        private void OnSpinValueChanged(object sender, System.EventArgs e)
        {
            if (m_bInUpdateUpDash)
                return;

            NumericUpDown changed = sender as NumericUpDown;
            if (changed == null)
                return;

            m_bInUpdateUpDash = true;

            // faster time classes may not exceed the changed value, slower ones may not fall below it
            int index = 0;
            // Spins before the changed one are capped at its value. The loop stops on the changed
            // spin itself, leaving index at its position.
            while (index < fasterTimeSetting.Length && fasterTimeSetting[index] != changed)
            {
                if (fasterTimeSetting[index].Value > changed.Value)
                    fasterTimeSetting[index].Value = changed.Value;
                index++;
            }
            // Spins after the changed one are raised to at least its value.
            for (index = index + 1; index < fasterTimeSetting.Length; index++)
            {
                if (fasterTimeSetting[index].Value < changed.Value)
                    fasterTimeSetting[index].Value = changed.Value;
            }

            m_bInUpdateUpDash = false;
            UpdateCycleTimeLabels();
        }

        /// <summary>
        /// Each label shows base time times multiplier, so base 2.5 with multiplier 4 gives "10.0
        /// ms".
        /// </summary>
        private void UpdateCycleTimeLabels()
        {
            double baseTime = Convert.ToDouble(spT1.Value);
            for (int ii = 0; ii < cycleTimeLabels.Length; ++ii)
            {
                double cycleTime = baseTime * NumericUpDownHelper.GetIntValue(fasterTimeSetting[ii]);
                cycleTimeLabels[ii].Text = cycleTime.ToString("f1") + " ms";
            }
        }

        /// <summary>
        /// Maps a channel diagnosis onto the fixed rows and calls LayoutChanged only if some row
        /// reported a change. A null diagnosis empties every row.
        /// </summary>
        private void HandleActiveChannelsResult(CFobSTeActiveChannelsDiag diag)
        {
            bool changed = false;
            if (diag == null)
            {
                foreach (ActiveChannelViewModel model in m_activeChannels)
                {
                    if (model.UpdateChannel(null, null))
                        changed = true;
                }
            }
            else
            {
                // A change in length or in any value of the time bases clears all rows.
                // UpdateChannel's equality test ignores time bases and would otherwise keep stale
                // access times.
                bool timeClassesChanged = m_timeClasses.Length != diag.TimeClasses.Length;
                for (int ii = 0; !timeClassesChanged && ii < m_timeClasses.Length; ++ii)
                {
                    if (m_timeClasses[ii] != diag.TimeClasses[ii])
                        timeClassesChanged = true;
                }

                if (timeClassesChanged)
                {
                    m_timeClasses = diag.TimeClasses;
                    foreach (ActiveChannelViewModel model in m_activeChannels)
                        model.ClearChannel();
                }

                // next walks the rows once, and rows skipped between two channels are emptied.
                // Channels land in the right rows only when diag.Channels comes in ascending row
                // order.
                int next = 0;
                foreach (CFobSTeChannelDiag channel in diag.Channels)
                {
                    int index = channel.ChannelIndex;
                    // Type 4 channels go to rows from 256 on. Only index 0 fits; higher ones are
                    // skipped by the bound check.
                    if (channel.Type == 4)
                        index += 256;
                    if (index >= m_activeChannels.Length)
                        continue;

                    // rows without a channel in between are emptied
                    for (; next < index; ++next)
                    {
                        if (m_activeChannels[next].UpdateChannel(null, null))
                            changed = true;
                    }
                    if (m_activeChannels[next].UpdateChannel(channel, diag.TimeClasses))
                        changed = true;
                    ++next;
                }

                // Rows after the last placed channel are emptied.
                for (; next < m_activeChannels.Length; ++next)
                {
                    if (m_activeChannels[next].UpdateChannel(null, null))
                        changed = true;
                }
            }

            if (changed)
                activeChannelView.LayoutChanged();
        }

        /// <summary>
        /// Sets cell text from the model's properties and colours the row: grey when empty,
        /// orange-red for a real error, green otherwise. The size column shows a blank for empty
        /// rows instead of 0.
        /// </summary>
        private void activeChannelView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            ActiveChannelViewModel model = activeChannelView.GetRow(e.RowHandle) as ActiveChannelViewModel;
            if (model == null)
                return;

            if (e.Column == colACName)
                e.DisplayText = model.Name;
            else if (e.Column == colACChannelName)
                e.DisplayText = model.ChannelName;
            else if (e.Column == colACType)
                e.DisplayText = model.ChannelTypeString;
            else if (e.Column == colACTimeClass)
                e.DisplayText = model.TimeClass;
            else if (e.Column == colACAccess)
                e.DisplayText = model.AccessTime;
            else if (e.Column == colACSize)
                e.DisplayText = model.IsEmpty ? "" : model.DataSize.ToString();

            if (model.IsEmpty)
                e.Appearance.BackColor = Color.Gainsboro;
            else if (model.IsError)
                e.Appearance.BackColor = Color.OrangeRed;
            else
                e.Appearance.BackColor = Color.PaleGreen;
        }

        /// <summary>
        /// Paints the indicator background without its default text and image, then draws the
        /// model's ChannelIndex right-aligned with 4 pixels of right padding. Negative handles,
        /// such as the header, are left to default painting.
        /// </summary>
        private void activeChannelView_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (e.RowHandle < 0 || view == null)
                return;

            ActiveChannelViewModel model = view.GetRow(e.RowHandle) as ActiveChannelViewModel;
            string text = (model != null) ? model.ChannelIndex.ToString() : e.RowHandle.ToString();

            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            if (m_indicatorFormat == null)
            {
                m_indicatorFormat = new StringFormat();
                m_indicatorFormat.Alignment = StringAlignment.Far;
            }
            Rectangle textBounds = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, text, textBounds, m_indicatorFormat);
            e.Handled = true;
        }

        /// <summary>
        /// Supplies the error text as a tooltip for rows with a real error. The result is cached
        /// per row and rebuilt only when the pointer moves to another row. The object key combines
        /// the hit area and the row handle.
        /// </summary>
        private void gridTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridActiveChannels)
                return;

            DevExpress.XtraGrid.Views.Grid.GridView view = gridActiveChannels.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
            if (!hitInfo.InRow)
                return;

            if (m_toolTipRow != hitInfo.RowHandle)
            {
                m_toolTipRow = hitInfo.RowHandle;
                ActiveChannelViewModel model = view.GetRow(m_toolTipRow) as ActiveChannelViewModel;
                if (model.IsError)
                    m_toolTipInfo = new DevExpress.Utils.ToolTipControlInfo(hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString(), ioczp.ioca(model.ErrorCode));
                else
                    m_toolTipInfo = null;
            }
            if (m_toolTipInfo != null)
                e.Info = m_toolTipInfo;
        }

        /// <summary>
        /// Jumps to a channel's memory in the hex tab when the focused row is double-clicked. Only
        /// types 0 to 2 qualify.
        /// </summary>
        private void activeChannelView_DoubleClick(object sender, EventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = activeChannelView.CalcHitInfo(gridActiveChannels.PointToClient(Cursor.Position));
            if (!hitInfo.IsValid || !hitInfo.InRow)
                return;
            if (hitInfo.RowHandle != activeChannelView.FocusedRowHandle)
                return;

            ActiveChannelViewModel model = activeChannelView.GetRow(hitInfo.RowHandle) as ActiveChannelViewModel;
            if (model == null || model.ChannelType > 2)
                return;

            // show the channel's memory in the hex view
            tabControl1.SelectedTab = tabHex;
            // The offset is 256 KB plus 1024 bytes per index, so index 3 scrolls to 262144 + 3072
            // = 265216.
            m_cytaRioDatFileViewer.ScrollToOffset(256 * 1024 + 1024 * model.ChannelIndex);
        }

        /// <summary>
        /// Runs a channel search for this device. Patterns shorter than 8 characters are padded
        /// with '?', and longer ones are kept as they are. The device id text and a tab go in
        /// front, so "AB" becomes the id text, a tab, then "AB??????".
        /// </summary>
        private void OnChanSearch(object sender, EventArgs e)
        {
            string pattern = tbChanSearch.Text;
            if (pattern.Length < 8)
                pattern += new string('?', 8 - pattern.Length);
            pattern = ((iocarf)pn).ioca.ToString() + "\t" + pattern;

            IDiagnoseProvider3 drv = OpenPowerPack.ape.iomhb(false) as IDiagnoseProvider3;
            if (drv == null)
                return;

            SDDiagChannelList channelList = null;
            try
            {
                using (new WaitCursor())
                {
                    channelList = drv.DoCommandEx(DiagCommandType.SDChannelSearch, pattern) as SDDiagChannelList;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this.ParentForm, ex.Message);
            }

            // A failed or null search shows zero channels found and unbinds the grid.
            if (channelList == null)
            {
                lbSearch.Text = IOManagerResources.GetString("ChannelsFound", 0);
                channelGrid.DataSource = null;
                return;
            }
            lbSearch.Text = IOManagerResources.GetString("ChannelsFound", channelList.Channels.Count);
            channelGrid.DataSource = channelList.Channels;
        }

        /// <summary>
        /// Gives keyboard focus to the hex viewer whenever its tab page gets focus.
        /// </summary>
        private void tabControl1_PageGotFocus(object sender, EventArgs e)
        {
            if (tabHex.Selected && m_cytaRioDatFileViewer != null)
                m_cytaRioDatFileViewer.Focus();
        }

        /// <summary>
        /// Handles scrolling in the hex viewer by reading the new window at once and moving the
        /// polled request to it. m_iDiag is set to -1 and pending requests are cleared first, so
        /// any result for the old window that arrives meanwhile is dropped.
        /// </summary>
        private void OnPageRegRangeChanged(object sender, EventArgs e)
        {
            if (OpenPowerPack.ape == null)
                return;
            if (!tabHex.Selected)
                return;

            IDiagnoseProvider driver = OpenPowerPack.ape.iomhb(false);
            // Needs a request list built for the hex tab. Its first entry holds the memory id
            // reused below.
            if (driver == null || m_diag == null || m_diag.Length == 0 || m_diag[0] == null)
                return;

            m_iDiag = -1;
            driver.ClearRequests();
            byte[] buf = driver.ReadMemory(m_diag[0].Id, m_cytaRioDatFileViewer.DataOffset, m_cytaRioDatFileViewer.DataSize);
            if (buf != null)
                m_cytaRioDatFileViewer.FillBufferData(buf, 0, buf.Length, 0, m_cytaRioDatFileViewer.DataOffset);
            m_diag[0].Offset = m_cytaRioDatFileViewer.DataOffset;
            m_diag[0].Size = m_cytaRioDatFileViewer.DataSize;
            m_iDiag = driver.SetRequests(m_diag, 250);
        }

        /// <summary>
        /// Writes bytes edited in the viewer back to device memory at the given offset, using the
        /// same memory id as the reads.
        /// </summary>
        private void OnPageRegNeedsData(int offset, byte[] data)
        {
            IDiagnoseProvider driver = OpenPowerPack.ape.iomhb(false);
            if (driver == null || data == null || data.Length == 0)
                return;

            int devid = (int)((iocarf)pn).ioca;
            driver.WriteMemory(devid | 0x0001, offset, data);
        }

        /// <summary>
        /// Resets the link counters for the device id through the second provider interface; any
        /// exception is ignored.
        /// </summary>
        private void OnResetLinkCounters(object sender, EventArgs e)
        {
            IDiagnoseProvider2 drv = OpenPowerPack.ape.iomhb(false) as IDiagnoseProvider2;
            if (drv == null)
                return;

            try
            {
                drv.DoCommand(DiagCommandType.FobSTeResetLinkCounters, (int)((iocarf)pn).ioca);
            }
            catch (Exception)
            {
            }
        }
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the designer container also releases gridTipController, which was created
			// inside it.
			if( disposing )
			{
                if (components != null)
                    components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FobSTeInterfaceLinkControl));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btAutodetectSystem = new System.Windows.Forms.Button();
            this.ckBgtRestart = new System.Windows.Forms.CheckBox();
            this.ckAutoDisableOnBrokenLink = new System.Windows.Forms.CheckBox();
            this.tbSoftVersion = new System.Windows.Forms.TextBox();
            this.lbVersion1 = new System.Windows.Forms.Label();
            this.tbPartnerName = new System.Windows.Forms.TextBox();
            this.lbBgName1 = new System.Windows.Forms.Label();
            this.tbOwnName = new System.Windows.Forms.TextBox();
            this.lbFobSD1 = new System.Windows.Forms.Label();
            this.tbBGTName = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tabSystem = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tbCentralReport = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbMaxAccess = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btResetCounters = new System.Windows.Forms.Button();
            this.tbLastAccess = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbErrorBytes = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbLinkStatus = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tbDiagChan = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbDiagMem = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbDiagSoft = new System.Windows.Forms.TextBox();
            this.label57 = new System.Windows.Forms.Label();
            this.tbDiagCycle = new System.Windows.Forms.TextBox();
            this.label58 = new System.Windows.Forms.Label();
            this.tbDiagBG = new System.Windows.Forms.TextBox();
            this.label59 = new System.Windows.Forms.Label();
            this.tbDiagBGT = new System.Windows.Forms.TextBox();
            this.label60 = new System.Windows.Forms.Label();
            this.btCentralReport = new System.Windows.Forms.Button();
            this.configTree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.tabTiming = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btResetLinkCounters = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lbT2 = new System.Windows.Forms.Label();
            this.tbTransferMax = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.tbTransferCurrent = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.tbInits = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.tbTransferT5 = new System.Windows.Forms.TextBox();
            this.tbTransferT4 = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.tbDropped = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.lbT5 = new System.Windows.Forms.Label();
            this.tbCycleT5 = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.spT5 = new qualelia.Utility.iboNumericUpDown();
            this.tbCycleT4 = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.lbT4 = new System.Windows.Forms.Label();
            this.tbTransferT3 = new System.Windows.Forms.TextBox();
            this.tbCycleT3 = new System.Windows.Forms.TextBox();
            this.spT4 = new qualelia.Utility.iboNumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.tbTransferT2 = new System.Windows.Forms.TextBox();
            this.lbT3 = new System.Windows.Forms.Label();
            this.tbCycleT2 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.spT3 = new qualelia.Utility.iboNumericUpDown();
            this.tbTransferT1 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbCycleT1 = new System.Windows.Forms.TextBox();
            this.spT2 = new qualelia.Utility.iboNumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.ckManualTimes = new System.Windows.Forms.CheckBox();
            this.label29 = new System.Windows.Forms.Label();
            this.spT1 = new System.Windows.Forms.NumericUpDown();
            this.label34 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbImageSize = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbDmaBufElementSize = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbDmaBufSize = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbImageSampleRate = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbCopied = new System.Windows.Forms.TextBox();
            this.lbDelLinkBuf = new System.Windows.Forms.Label();
            this.tbTelAvMin = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbTelAvMax = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.tbTelAvAct = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tbDmaBuf = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbDroppedImages = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.tbEmptyDmaBuf = new System.Windows.Forms.TextBox();
            this.lbEmptyLinkBuf = new System.Windows.Forms.Label();
            this.tabActiveChannels = new Crownwood.DotNetMagic.Controls.TabPage();
            this.gridActiveChannels = new DevExpress.XtraGrid.GridControl();
            this.activeChannelView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colACName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colACChannelName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colACType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colACTimeClass = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colACAccess = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colACSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.tabChannels = new Crownwood.DotNetMagic.Controls.TabPage();
            this.lbSearch = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.btSearch = new System.Windows.Forms.Button();
            this.tbChanSearch = new System.Windows.Forms.TextBox();
            this.channelGrid = new DevExpress.XtraGrid.GridControl();
            this.channelView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colChannel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBGT = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPN = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            this.ckLinkReconnect = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabConfig.SuspendLayout();
            this.tabSystem.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabTiming.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spT5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spT4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spT3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spT2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spT1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.tabActiveChannels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridActiveChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.activeChannelView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            this.tabChannels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.gridTipController.SetSuperTip(this.tabControl1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tabControl1.SuperTip"))));
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConfig,
            this.tabSystem,
            this.tabTiming,
            this.tabActiveChannels,
            this.tabChannels,
            this.tabHex});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.TabControlSelectedChanged);
            this.tabControl1.PageGotFocus += new System.EventHandler(this.tabControl1_PageGotFocus);
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.ckLinkReconnect);
            this.tabConfig.Controls.Add(this.btAutodetectSystem);
            this.tabConfig.Controls.Add(this.ckBgtRestart);
            this.tabConfig.Controls.Add(this.ckAutoDisableOnBrokenLink);
            this.tabConfig.Controls.Add(this.tbSoftVersion);
            this.tabConfig.Controls.Add(this.lbVersion1);
            this.tabConfig.Controls.Add(this.tbPartnerName);
            this.tabConfig.Controls.Add(this.lbBgName1);
            this.tabConfig.Controls.Add(this.tbOwnName);
            this.tabConfig.Controls.Add(this.lbFobSD1);
            this.tabConfig.Controls.Add(this.tbBGTName);
            this.tabConfig.Controls.Add(this.label9);
            this.tabConfig.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConfig.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConfig.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabConfig, "tabConfig");
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConfig.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConfig.SelectTextColor = System.Drawing.Color.Empty;
            this.gridTipController.SetSuperTip(this.tabConfig, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tabConfig.SuperTip"))));
            // 
            // btAutodetectSystem
            // 
            resources.ApplyResources(this.btAutodetectSystem, "btAutodetectSystem");
            this.btAutodetectSystem.Name = "btAutodetectSystem";
            this.gridTipController.SetSuperTip(this.btAutodetectSystem, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btAutodetectSystem.SuperTip"))));
            this.btAutodetectSystem.UseVisualStyleBackColor = true;
            this.btAutodetectSystem.Click += new System.EventHandler(this.OnDetect);
            // 
            // ckBgtRestart
            // 
            resources.ApplyResources(this.ckBgtRestart, "ckBgtRestart");
            this.ckBgtRestart.Name = "ckBgtRestart";
            this.gridTipController.SetSuperTip(this.ckBgtRestart, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckBgtRestart.SuperTip"))));
            // 
            // ckAutoDisableOnBrokenLink
            // 
            resources.ApplyResources(this.ckAutoDisableOnBrokenLink, "ckAutoDisableOnBrokenLink");
            this.ckAutoDisableOnBrokenLink.Name = "ckAutoDisableOnBrokenLink";
            this.gridTipController.SetSuperTip(this.ckAutoDisableOnBrokenLink, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckAutoDisableOnBrokenLink.SuperTip"))));
            // 
            // tbSoftVersion
            // 
            resources.ApplyResources(this.tbSoftVersion, "tbSoftVersion");
            this.tbSoftVersion.Name = "tbSoftVersion";
            this.gridTipController.SetSuperTip(this.tbSoftVersion, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbSoftVersion.SuperTip"))));
            // 
            // lbVersion1
            // 
            resources.ApplyResources(this.lbVersion1, "lbVersion1");
            this.lbVersion1.Name = "lbVersion1";
            this.gridTipController.SetSuperTip(this.lbVersion1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbVersion1.SuperTip"))));
            // 
            // tbPartnerName
            // 
            resources.ApplyResources(this.tbPartnerName, "tbPartnerName");
            this.tbPartnerName.Name = "tbPartnerName";
            this.gridTipController.SetSuperTip(this.tbPartnerName, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbPartnerName.SuperTip"))));
            // 
            // lbBgName1
            // 
            resources.ApplyResources(this.lbBgName1, "lbBgName1");
            this.lbBgName1.Name = "lbBgName1";
            this.gridTipController.SetSuperTip(this.lbBgName1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbBgName1.SuperTip"))));
            // 
            // tbOwnName
            // 
            resources.ApplyResources(this.tbOwnName, "tbOwnName");
            this.tbOwnName.Name = "tbOwnName";
            this.gridTipController.SetSuperTip(this.tbOwnName, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbOwnName.SuperTip"))));
            // 
            // lbFobSD1
            // 
            resources.ApplyResources(this.lbFobSD1, "lbFobSD1");
            this.lbFobSD1.Name = "lbFobSD1";
            this.gridTipController.SetSuperTip(this.lbFobSD1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbFobSD1.SuperTip"))));
            // 
            // tbBGTName
            // 
            resources.ApplyResources(this.tbBGTName, "tbBGTName");
            this.tbBGTName.Name = "tbBGTName";
            this.tbBGTName.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbBGTName, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbBGTName.SuperTip"))));
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.gridTipController.SetSuperTip(this.label9, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label9.SuperTip"))));
            // 
            // tabSystem
            // 
            this.tabSystem.Controls.Add(this.tbCentralReport);
            this.tabSystem.Controls.Add(this.label5);
            this.tabSystem.Controls.Add(this.groupBox1);
            this.tabSystem.Controls.Add(this.groupBox4);
            this.tabSystem.Controls.Add(this.btCentralReport);
            this.tabSystem.Controls.Add(this.configTree);
            this.tabSystem.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabSystem.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabSystem.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabSystem, "tabSystem");
            this.tabSystem.Name = "tabSystem";
            this.tabSystem.SelectBackColor = System.Drawing.Color.Empty;
            this.tabSystem.Selected = false;
            this.tabSystem.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabSystem.SelectTextColor = System.Drawing.Color.Empty;
            this.gridTipController.SetSuperTip(this.tabSystem, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tabSystem.SuperTip"))));
            // 
            // tbCentralReport
            // 
            resources.ApplyResources(this.tbCentralReport, "tbCentralReport");
            this.tbCentralReport.Name = "tbCentralReport";
            this.tbCentralReport.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbCentralReport, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbCentralReport.SuperTip"))));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.gridTipController.SetSuperTip(this.label5, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label5.SuperTip"))));
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tbMaxAccess);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btResetCounters);
            this.groupBox1.Controls.Add(this.tbLastAccess);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbErrorBytes);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.tbLinkStatus);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Name = "groupBox1";
            this.gridTipController.SetSuperTip(this.groupBox1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupBox1.SuperTip"))));
            this.groupBox1.TabStop = false;
            // 
            // tbMaxAccess
            // 
            resources.ApplyResources(this.tbMaxAccess, "tbMaxAccess");
            this.tbMaxAccess.Name = "tbMaxAccess";
            this.tbMaxAccess.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbMaxAccess, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbMaxAccess.SuperTip"))));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.gridTipController.SetSuperTip(this.label3, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label3.SuperTip"))));
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.gridTipController.SetSuperTip(this.btResetCounters, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btResetCounters.SuperTip"))));
            this.btResetCounters.UseVisualStyleBackColor = true;
            this.btResetCounters.Click += new System.EventHandler(this.OnResetCounters);
            // 
            // tbLastAccess
            // 
            resources.ApplyResources(this.tbLastAccess, "tbLastAccess");
            this.tbLastAccess.Name = "tbLastAccess";
            this.tbLastAccess.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbLastAccess, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbLastAccess.SuperTip"))));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.gridTipController.SetSuperTip(this.label4, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label4.SuperTip"))));
            // 
            // tbErrorBytes
            // 
            resources.ApplyResources(this.tbErrorBytes, "tbErrorBytes");
            this.tbErrorBytes.Name = "tbErrorBytes";
            this.tbErrorBytes.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbErrorBytes, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbErrorBytes.SuperTip"))));
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.gridTipController.SetSuperTip(this.label10, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label10.SuperTip"))));
            // 
            // tbLinkStatus
            // 
            resources.ApplyResources(this.tbLinkStatus, "tbLinkStatus");
            this.tbLinkStatus.Name = "tbLinkStatus";
            this.tbLinkStatus.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbLinkStatus, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbLinkStatus.SuperTip"))));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.gridTipController.SetSuperTip(this.label11, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label11.SuperTip"))));
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.tbDiagChan);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.tbDiagMem);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.tbDiagSoft);
            this.groupBox4.Controls.Add(this.label57);
            this.groupBox4.Controls.Add(this.tbDiagCycle);
            this.groupBox4.Controls.Add(this.label58);
            this.groupBox4.Controls.Add(this.tbDiagBG);
            this.groupBox4.Controls.Add(this.label59);
            this.groupBox4.Controls.Add(this.tbDiagBGT);
            this.groupBox4.Controls.Add(this.label60);
            this.groupBox4.Name = "groupBox4";
            this.gridTipController.SetSuperTip(this.groupBox4, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupBox4.SuperTip"))));
            this.groupBox4.TabStop = false;
            // 
            // tbDiagChan
            // 
            resources.ApplyResources(this.tbDiagChan, "tbDiagChan");
            this.tbDiagChan.Name = "tbDiagChan";
            this.tbDiagChan.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDiagChan, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDiagChan.SuperTip"))));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.gridTipController.SetSuperTip(this.label2, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label2.SuperTip"))));
            // 
            // tbDiagMem
            // 
            resources.ApplyResources(this.tbDiagMem, "tbDiagMem");
            this.tbDiagMem.Name = "tbDiagMem";
            this.tbDiagMem.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDiagMem, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDiagMem.SuperTip"))));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.gridTipController.SetSuperTip(this.label1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label1.SuperTip"))));
            // 
            // tbDiagSoft
            // 
            resources.ApplyResources(this.tbDiagSoft, "tbDiagSoft");
            this.tbDiagSoft.Name = "tbDiagSoft";
            this.tbDiagSoft.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDiagSoft, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDiagSoft.SuperTip"))));
            // 
            // label57
            // 
            resources.ApplyResources(this.label57, "label57");
            this.label57.Name = "label57";
            this.gridTipController.SetSuperTip(this.label57, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label57.SuperTip"))));
            // 
            // tbDiagCycle
            // 
            resources.ApplyResources(this.tbDiagCycle, "tbDiagCycle");
            this.tbDiagCycle.Name = "tbDiagCycle";
            this.tbDiagCycle.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDiagCycle, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDiagCycle.SuperTip"))));
            // 
            // label58
            // 
            resources.ApplyResources(this.label58, "label58");
            this.label58.Name = "label58";
            this.gridTipController.SetSuperTip(this.label58, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label58.SuperTip"))));
            // 
            // tbDiagBG
            // 
            resources.ApplyResources(this.tbDiagBG, "tbDiagBG");
            this.tbDiagBG.Name = "tbDiagBG";
            this.tbDiagBG.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDiagBG, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDiagBG.SuperTip"))));
            // 
            // label59
            // 
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            this.gridTipController.SetSuperTip(this.label59, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label59.SuperTip"))));
            // 
            // tbDiagBGT
            // 
            resources.ApplyResources(this.tbDiagBGT, "tbDiagBGT");
            this.tbDiagBGT.Name = "tbDiagBGT";
            this.tbDiagBGT.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDiagBGT, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDiagBGT.SuperTip"))));
            // 
            // label60
            // 
            resources.ApplyResources(this.label60, "label60");
            this.label60.Name = "label60";
            this.gridTipController.SetSuperTip(this.label60, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label60.SuperTip"))));
            // 
            // btCentralReport
            // 
            resources.ApplyResources(this.btCentralReport, "btCentralReport");
            this.btCentralReport.Name = "btCentralReport";
            this.gridTipController.SetSuperTip(this.btCentralReport, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btCentralReport.SuperTip"))));
            this.btCentralReport.Click += new System.EventHandler(this.OnCentralReport);
            // 
            // configTree
            // 
            resources.ApplyResources(this.configTree, "configTree");
            this.configTree.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
            this.configTree.FocusNode = null;
            this.configTree.HideLineNodes = null;
            this.configTree.HotBackColor = System.Drawing.Color.Empty;
            this.configTree.HotForeColor = System.Drawing.Color.Empty;
            this.configTree.HotTrack = false;
            this.configTree.LabelEdit = false;
            this.configTree.Name = "configTree";
            this.configTree.SelectedNode = null;
            this.configTree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.configTree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.One;
            this.configTree.SelectOnGotFocus = true;
            this.gridTipController.SetSuperTip(this.configTree, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("configTree.SuperTip"))));
            // 
            // tabTiming
            // 
            this.tabTiming.Controls.Add(this.btResetLinkCounters);
            this.tabTiming.Controls.Add(this.groupBox3);
            this.tabTiming.Controls.Add(this.groupBox2);
            this.tabTiming.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabTiming.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabTiming.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabTiming, "tabTiming");
            this.tabTiming.Name = "tabTiming";
            this.tabTiming.SelectBackColor = System.Drawing.Color.Empty;
            this.tabTiming.Selected = false;
            this.tabTiming.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabTiming.SelectTextColor = System.Drawing.Color.Empty;
            this.gridTipController.SetSuperTip(this.tabTiming, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tabTiming.SuperTip"))));
            // 
            // btResetLinkCounters
            // 
            resources.ApplyResources(this.btResetLinkCounters, "btResetLinkCounters");
            this.btResetLinkCounters.Name = "btResetLinkCounters";
            this.gridTipController.SetSuperTip(this.btResetLinkCounters, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btResetLinkCounters.SuperTip"))));
            this.btResetLinkCounters.UseVisualStyleBackColor = true;
            this.btResetLinkCounters.Click += new System.EventHandler(this.OnResetLinkCounters);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.lbT2);
            this.groupBox3.Controls.Add(this.tbTransferMax);
            this.groupBox3.Controls.Add(this.label27);
            this.groupBox3.Controls.Add(this.label43);
            this.groupBox3.Controls.Add(this.tbTransferCurrent);
            this.groupBox3.Controls.Add(this.label30);
            this.groupBox3.Controls.Add(this.label42);
            this.groupBox3.Controls.Add(this.tbInits);
            this.groupBox3.Controls.Add(this.label26);
            this.groupBox3.Controls.Add(this.label41);
            this.groupBox3.Controls.Add(this.tbTransferT5);
            this.groupBox3.Controls.Add(this.tbTransferT4);
            this.groupBox3.Controls.Add(this.label40);
            this.groupBox3.Controls.Add(this.tbDropped);
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.lbT5);
            this.groupBox3.Controls.Add(this.tbCycleT5);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.spT5);
            this.groupBox3.Controls.Add(this.tbCycleT4);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.lbT4);
            this.groupBox3.Controls.Add(this.tbTransferT3);
            this.groupBox3.Controls.Add(this.tbCycleT3);
            this.groupBox3.Controls.Add(this.spT4);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.tbTransferT2);
            this.groupBox3.Controls.Add(this.lbT3);
            this.groupBox3.Controls.Add(this.tbCycleT2);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.spT3);
            this.groupBox3.Controls.Add(this.tbTransferT1);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.label36);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.tbCycleT1);
            this.groupBox3.Controls.Add(this.spT2);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.ckManualTimes);
            this.groupBox3.Controls.Add(this.label29);
            this.groupBox3.Controls.Add(this.spT1);
            this.groupBox3.Controls.Add(this.label34);
            this.groupBox3.Controls.Add(this.label31);
            this.groupBox3.Controls.Add(this.label33);
            this.groupBox3.Controls.Add(this.label32);
            this.groupBox3.Name = "groupBox3";
            this.gridTipController.SetSuperTip(this.groupBox3, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupBox3.SuperTip"))));
            this.groupBox3.TabStop = false;
            // 
            // lbT2
            // 
            resources.ApplyResources(this.lbT2, "lbT2");
            this.lbT2.Name = "lbT2";
            this.gridTipController.SetSuperTip(this.lbT2, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbT2.SuperTip"))));
            // 
            // tbTransferMax
            // 
            resources.ApplyResources(this.tbTransferMax, "tbTransferMax");
            this.tbTransferMax.Name = "tbTransferMax";
            this.tbTransferMax.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTransferMax, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTransferMax.SuperTip"))));
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            this.gridTipController.SetSuperTip(this.label27, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label27.SuperTip"))));
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            this.gridTipController.SetSuperTip(this.label43, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label43.SuperTip"))));
            // 
            // tbTransferCurrent
            // 
            resources.ApplyResources(this.tbTransferCurrent, "tbTransferCurrent");
            this.tbTransferCurrent.Name = "tbTransferCurrent";
            this.tbTransferCurrent.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTransferCurrent, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTransferCurrent.SuperTip"))));
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            this.gridTipController.SetSuperTip(this.label30, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label30.SuperTip"))));
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            this.gridTipController.SetSuperTip(this.label42, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label42.SuperTip"))));
            // 
            // tbInits
            // 
            resources.ApplyResources(this.tbInits, "tbInits");
            this.tbInits.Name = "tbInits";
            this.tbInits.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbInits, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbInits.SuperTip"))));
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            this.gridTipController.SetSuperTip(this.label26, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label26.SuperTip"))));
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            this.gridTipController.SetSuperTip(this.label41, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label41.SuperTip"))));
            // 
            // tbTransferT5
            // 
            resources.ApplyResources(this.tbTransferT5, "tbTransferT5");
            this.tbTransferT5.Name = "tbTransferT5";
            this.tbTransferT5.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTransferT5, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTransferT5.SuperTip"))));
            // 
            // tbTransferT4
            // 
            resources.ApplyResources(this.tbTransferT4, "tbTransferT4");
            this.tbTransferT4.Name = "tbTransferT4";
            this.tbTransferT4.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTransferT4, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTransferT4.SuperTip"))));
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            this.gridTipController.SetSuperTip(this.label40, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label40.SuperTip"))));
            // 
            // tbDropped
            // 
            resources.ApplyResources(this.tbDropped, "tbDropped");
            this.tbDropped.Name = "tbDropped";
            this.tbDropped.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDropped, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDropped.SuperTip"))));
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            this.gridTipController.SetSuperTip(this.label20, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label20.SuperTip"))));
            // 
            // lbT5
            // 
            resources.ApplyResources(this.lbT5, "lbT5");
            this.lbT5.Name = "lbT5";
            this.gridTipController.SetSuperTip(this.lbT5, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbT5.SuperTip"))));
            // 
            // tbCycleT5
            // 
            resources.ApplyResources(this.tbCycleT5, "tbCycleT5");
            this.tbCycleT5.Name = "tbCycleT5";
            this.tbCycleT5.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbCycleT5, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbCycleT5.SuperTip"))));
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            this.gridTipController.SetSuperTip(this.label19, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label19.SuperTip"))));
            // 
            // spT5
            // 
            this.spT5.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.spT5, "spT5");
            this.spT5.Maximum = new decimal(new int[] {
            8192,
            0,
            0,
            0});
            this.spT5.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spT5.Name = "spT5";
            this.spT5.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.spT5, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spT5.SuperTip"))));
            this.spT5.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spT5.ValueChanged += new System.EventHandler(this.OnSpinValueChanged);
            // 
            // tbCycleT4
            // 
            resources.ApplyResources(this.tbCycleT4, "tbCycleT4");
            this.tbCycleT4.Name = "tbCycleT4";
            this.tbCycleT4.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbCycleT4, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbCycleT4.SuperTip"))));
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            this.gridTipController.SetSuperTip(this.label18, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label18.SuperTip"))));
            // 
            // lbT4
            // 
            resources.ApplyResources(this.lbT4, "lbT4");
            this.lbT4.Name = "lbT4";
            this.gridTipController.SetSuperTip(this.lbT4, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbT4.SuperTip"))));
            // 
            // tbTransferT3
            // 
            resources.ApplyResources(this.tbTransferT3, "tbTransferT3");
            this.tbTransferT3.Name = "tbTransferT3";
            this.tbTransferT3.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTransferT3, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTransferT3.SuperTip"))));
            // 
            // tbCycleT3
            // 
            resources.ApplyResources(this.tbCycleT3, "tbCycleT3");
            this.tbCycleT3.Name = "tbCycleT3";
            this.tbCycleT3.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbCycleT3, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbCycleT3.SuperTip"))));
            // 
            // spT4
            // 
            this.spT4.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.spT4, "spT4");
            this.spT4.Maximum = new decimal(new int[] {
            8192,
            0,
            0,
            0});
            this.spT4.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spT4.Name = "spT4";
            this.spT4.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.spT4, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spT4.SuperTip"))));
            this.spT4.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spT4.ValueChanged += new System.EventHandler(this.OnSpinValueChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.gridTipController.SetSuperTip(this.label17, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label17.SuperTip"))));
            // 
            // tbTransferT2
            // 
            resources.ApplyResources(this.tbTransferT2, "tbTransferT2");
            this.tbTransferT2.Name = "tbTransferT2";
            this.tbTransferT2.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTransferT2, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTransferT2.SuperTip"))));
            // 
            // lbT3
            // 
            resources.ApplyResources(this.lbT3, "lbT3");
            this.lbT3.Name = "lbT3";
            this.gridTipController.SetSuperTip(this.lbT3, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbT3.SuperTip"))));
            // 
            // tbCycleT2
            // 
            resources.ApplyResources(this.tbCycleT2, "tbCycleT2");
            this.tbCycleT2.Name = "tbCycleT2";
            this.tbCycleT2.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbCycleT2, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbCycleT2.SuperTip"))));
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            this.gridTipController.SetSuperTip(this.label16, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label16.SuperTip"))));
            // 
            // spT3
            // 
            this.spT3.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.spT3, "spT3");
            this.spT3.Maximum = new decimal(new int[] {
            8192,
            0,
            0,
            0});
            this.spT3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spT3.Name = "spT3";
            this.spT3.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.spT3, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spT3.SuperTip"))));
            this.spT3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spT3.ValueChanged += new System.EventHandler(this.OnSpinValueChanged);
            // 
            // tbTransferT1
            // 
            resources.ApplyResources(this.tbTransferT1, "tbTransferT1");
            this.tbTransferT1.Name = "tbTransferT1";
            this.tbTransferT1.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTransferT1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTransferT1.SuperTip"))));
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.gridTipController.SetSuperTip(this.label13, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label13.SuperTip"))));
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            this.gridTipController.SetSuperTip(this.label36, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label36.SuperTip"))));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.gridTipController.SetSuperTip(this.label7, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label7.SuperTip"))));
            // 
            // tbCycleT1
            // 
            resources.ApplyResources(this.tbCycleT1, "tbCycleT1");
            this.tbCycleT1.Name = "tbCycleT1";
            this.tbCycleT1.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbCycleT1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbCycleT1.SuperTip"))));
            // 
            // spT2
            // 
            this.spT2.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.spT2, "spT2");
            this.spT2.Maximum = new decimal(new int[] {
            8192,
            0,
            0,
            0});
            this.spT2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spT2.Name = "spT2";
            this.spT2.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.spT2, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spT2.SuperTip"))));
            this.spT2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spT2.ValueChanged += new System.EventHandler(this.OnSpinValueChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.gridTipController.SetSuperTip(this.label6, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label6.SuperTip"))));
            // 
            // ckManualTimes
            // 
            resources.ApplyResources(this.ckManualTimes, "ckManualTimes");
            this.ckManualTimes.Name = "ckManualTimes";
            this.gridTipController.SetSuperTip(this.ckManualTimes, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckManualTimes.SuperTip"))));
            this.ckManualTimes.UseVisualStyleBackColor = true;
            this.ckManualTimes.CheckedChanged += new System.EventHandler(this.OnSpinCheckedChanged);
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            this.gridTipController.SetSuperTip(this.label29, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label29.SuperTip"))));
            // 
            // spT1
            // 
            this.spT1.DecimalPlaces = 1;
            resources.ApplyResources(this.spT1, "spT1");
            this.spT1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spT1.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spT1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spT1.Name = "spT1";
            this.gridTipController.SetSuperTip(this.spT1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spT1.SuperTip"))));
            this.spT1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spT1.ValueChanged += new System.EventHandler(this.OnBaseTimeValueChanged);
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            this.gridTipController.SetSuperTip(this.label34, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label34.SuperTip"))));
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            this.gridTipController.SetSuperTip(this.label31, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label31.SuperTip"))));
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            this.gridTipController.SetSuperTip(this.label33, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label33.SuperTip"))));
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            this.gridTipController.SetSuperTip(this.label32, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label32.SuperTip"))));
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tbImageSize);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.tbDmaBufElementSize);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.tbDmaBufSize);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.tbImageSampleRate);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.tbCopied);
            this.groupBox2.Controls.Add(this.lbDelLinkBuf);
            this.groupBox2.Controls.Add(this.tbTelAvMin);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.tbTelAvMax);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.label23);
            this.groupBox2.Controls.Add(this.tbTelAvAct);
            this.groupBox2.Controls.Add(this.label24);
            this.groupBox2.Controls.Add(this.tbDmaBuf);
            this.groupBox2.Controls.Add(this.label25);
            this.groupBox2.Controls.Add(this.tbDroppedImages);
            this.groupBox2.Controls.Add(this.label28);
            this.groupBox2.Controls.Add(this.tbEmptyDmaBuf);
            this.groupBox2.Controls.Add(this.lbEmptyLinkBuf);
            this.groupBox2.Name = "groupBox2";
            this.gridTipController.SetSuperTip(this.groupBox2, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupBox2.SuperTip"))));
            this.groupBox2.TabStop = false;
            // 
            // tbImageSize
            // 
            resources.ApplyResources(this.tbImageSize, "tbImageSize");
            this.tbImageSize.Name = "tbImageSize";
            this.tbImageSize.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbImageSize, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbImageSize.SuperTip"))));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.gridTipController.SetSuperTip(this.label12, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label12.SuperTip"))));
            // 
            // tbDmaBufElementSize
            // 
            resources.ApplyResources(this.tbDmaBufElementSize, "tbDmaBufElementSize");
            this.tbDmaBufElementSize.Name = "tbDmaBufElementSize";
            this.tbDmaBufElementSize.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDmaBufElementSize, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDmaBufElementSize.SuperTip"))));
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.gridTipController.SetSuperTip(this.label8, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label8.SuperTip"))));
            // 
            // tbDmaBufSize
            // 
            resources.ApplyResources(this.tbDmaBufSize, "tbDmaBufSize");
            this.tbDmaBufSize.Name = "tbDmaBufSize";
            this.tbDmaBufSize.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDmaBufSize, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDmaBufSize.SuperTip"))));
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.gridTipController.SetSuperTip(this.label14, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label14.SuperTip"))));
            // 
            // tbImageSampleRate
            // 
            resources.ApplyResources(this.tbImageSampleRate, "tbImageSampleRate");
            this.tbImageSampleRate.Name = "tbImageSampleRate";
            this.tbImageSampleRate.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbImageSampleRate, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbImageSampleRate.SuperTip"))));
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            this.gridTipController.SetSuperTip(this.label15, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label15.SuperTip"))));
            // 
            // tbCopied
            // 
            this.tbCopied.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tbCopied, "tbCopied");
            this.tbCopied.Name = "tbCopied";
            this.tbCopied.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbCopied, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbCopied.SuperTip"))));
            // 
            // lbDelLinkBuf
            // 
            resources.ApplyResources(this.lbDelLinkBuf, "lbDelLinkBuf");
            this.lbDelLinkBuf.Name = "lbDelLinkBuf";
            this.gridTipController.SetSuperTip(this.lbDelLinkBuf, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbDelLinkBuf.SuperTip"))));
            // 
            // tbTelAvMin
            // 
            resources.ApplyResources(this.tbTelAvMin, "tbTelAvMin");
            this.tbTelAvMin.Name = "tbTelAvMin";
            this.tbTelAvMin.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTelAvMin, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTelAvMin.SuperTip"))));
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            this.gridTipController.SetSuperTip(this.label21, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label21.SuperTip"))));
            // 
            // tbTelAvMax
            // 
            resources.ApplyResources(this.tbTelAvMax, "tbTelAvMax");
            this.tbTelAvMax.Name = "tbTelAvMax";
            this.tbTelAvMax.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTelAvMax, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTelAvMax.SuperTip"))));
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            this.gridTipController.SetSuperTip(this.label22, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label22.SuperTip"))));
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            this.gridTipController.SetSuperTip(this.label23, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label23.SuperTip"))));
            // 
            // tbTelAvAct
            // 
            resources.ApplyResources(this.tbTelAvAct, "tbTelAvAct");
            this.tbTelAvAct.Name = "tbTelAvAct";
            this.tbTelAvAct.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbTelAvAct, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbTelAvAct.SuperTip"))));
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            this.gridTipController.SetSuperTip(this.label24, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label24.SuperTip"))));
            // 
            // tbDmaBuf
            // 
            this.tbDmaBuf.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tbDmaBuf, "tbDmaBuf");
            this.tbDmaBuf.Name = "tbDmaBuf";
            this.tbDmaBuf.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDmaBuf, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDmaBuf.SuperTip"))));
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            this.gridTipController.SetSuperTip(this.label25, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label25.SuperTip"))));
            // 
            // tbDroppedImages
            // 
            resources.ApplyResources(this.tbDroppedImages, "tbDroppedImages");
            this.tbDroppedImages.Name = "tbDroppedImages";
            this.tbDroppedImages.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbDroppedImages, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbDroppedImages.SuperTip"))));
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            this.gridTipController.SetSuperTip(this.label28, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label28.SuperTip"))));
            // 
            // tbEmptyDmaBuf
            // 
            resources.ApplyResources(this.tbEmptyDmaBuf, "tbEmptyDmaBuf");
            this.tbEmptyDmaBuf.Name = "tbEmptyDmaBuf";
            this.tbEmptyDmaBuf.ReadOnly = true;
            this.gridTipController.SetSuperTip(this.tbEmptyDmaBuf, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbEmptyDmaBuf.SuperTip"))));
            // 
            // lbEmptyLinkBuf
            // 
            resources.ApplyResources(this.lbEmptyLinkBuf, "lbEmptyLinkBuf");
            this.lbEmptyLinkBuf.Name = "lbEmptyLinkBuf";
            this.gridTipController.SetSuperTip(this.lbEmptyLinkBuf, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbEmptyLinkBuf.SuperTip"))));
            // 
            // tabActiveChannels
            // 
            this.tabActiveChannels.Controls.Add(this.gridActiveChannels);
            this.tabActiveChannels.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabActiveChannels.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabActiveChannels.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabActiveChannels, "tabActiveChannels");
            this.tabActiveChannels.Name = "tabActiveChannels";
            this.tabActiveChannels.SelectBackColor = System.Drawing.Color.Empty;
            this.tabActiveChannels.Selected = false;
            this.tabActiveChannels.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabActiveChannels.SelectTextColor = System.Drawing.Color.Empty;
            this.gridTipController.SetSuperTip(this.tabActiveChannels, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tabActiveChannels.SuperTip"))));
            // 
            // gridActiveChannels
            // 
            resources.ApplyResources(this.gridActiveChannels, "gridActiveChannels");
            // 
            // 
            // 
            this.gridActiveChannels.EmbeddedNavigator.Name = "";
            this.gridActiveChannels.MainView = this.activeChannelView;
            this.gridActiveChannels.Name = "gridActiveChannels";
            this.gridActiveChannels.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit2});
            this.gridActiveChannels.ToolTipController = this.gridTipController;
            this.gridActiveChannels.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.activeChannelView});
            // 
            // activeChannelView
            // 
            this.activeChannelView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colACName,
            this.colACChannelName,
            this.colACType,
            this.colACTimeClass,
            this.colACAccess,
            this.colACSize});
            this.activeChannelView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.activeChannelView.GridControl = this.gridActiveChannels;
            resources.ApplyResources(this.activeChannelView, "activeChannelView");
            this.activeChannelView.IndicatorWidth = 28;
            this.activeChannelView.Name = "activeChannelView";
            this.activeChannelView.OptionsBehavior.AutoPopulateColumns = false;
            this.activeChannelView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.activeChannelView.OptionsBehavior.Editable = false;
            this.activeChannelView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.activeChannelView.OptionsCustomization.AllowColumnMoving = false;
            this.activeChannelView.OptionsDetail.EnableMasterViewMode = false;
            this.activeChannelView.OptionsMenu.EnableColumnMenu = false;
            this.activeChannelView.OptionsMenu.EnableFooterMenu = false;
            this.activeChannelView.OptionsMenu.EnableGroupPanelMenu = false;
            this.activeChannelView.OptionsNavigation.AutoMoveRowFocus = false;
            this.activeChannelView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.activeChannelView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.activeChannelView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.activeChannelView.OptionsView.ShowGroupPanel = false;
            this.activeChannelView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.activeChannelView_CustomDrawRowIndicator);
            this.activeChannelView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.activeChannelView_CustomDrawCell);
            this.activeChannelView.DoubleClick += new System.EventHandler(this.activeChannelView_DoubleClick);
            // 
            // colACName
            // 
            resources.ApplyResources(this.colACName, "colACName");
            this.colACName.FieldName = "Name";
            this.colACName.Name = "colACName";
            // 
            // colACChannelName
            // 
            resources.ApplyResources(this.colACChannelName, "colACChannelName");
            this.colACChannelName.FieldName = "ChannelName";
            this.colACChannelName.Name = "colACChannelName";
            // 
            // colACType
            // 
            resources.ApplyResources(this.colACType, "colACType");
            this.colACType.FieldName = "ChannelTypeString";
            this.colACType.Name = "colACType";
            // 
            // colACTimeClass
            // 
            resources.ApplyResources(this.colACTimeClass, "colACTimeClass");
            this.colACTimeClass.FieldName = "TimeClass";
            this.colACTimeClass.Name = "colACTimeClass";
            // 
            // colACAccess
            // 
            resources.ApplyResources(this.colACAccess, "colACAccess");
            this.colACAccess.FieldName = "AccessTime";
            this.colACAccess.Name = "colACAccess";
            // 
            // colACSize
            // 
            this.colACSize.AppearanceCell.Options.UseTextOptions = true;
            this.colACSize.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colACSize, "colACSize");
            this.colACSize.FieldName = "DataSize";
            this.colACSize.Name = "colACSize";
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // gridTipController
            // 
            this.gridTipController.InitialDelay = 1;
            this.gridTipController.ReshowDelay = 1;
            this.gridTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.gridTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.gridTipController_GetActiveObjectInfo);
            // 
            // tabChannels
            // 
            this.tabChannels.Controls.Add(this.lbSearch);
            this.tabChannels.Controls.Add(this.label55);
            this.tabChannels.Controls.Add(this.btSearch);
            this.tabChannels.Controls.Add(this.tbChanSearch);
            this.tabChannels.Controls.Add(this.channelGrid);
            this.tabChannels.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabChannels.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabChannels.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabChannels, "tabChannels");
            this.tabChannels.Name = "tabChannels";
            this.tabChannels.SelectBackColor = System.Drawing.Color.Empty;
            this.tabChannels.Selected = false;
            this.tabChannels.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabChannels.SelectTextColor = System.Drawing.Color.Empty;
            this.gridTipController.SetSuperTip(this.tabChannels, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tabChannels.SuperTip"))));
            // 
            // lbSearch
            // 
            resources.ApplyResources(this.lbSearch, "lbSearch");
            this.lbSearch.Name = "lbSearch";
            this.gridTipController.SetSuperTip(this.lbSearch, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lbSearch.SuperTip"))));
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            this.gridTipController.SetSuperTip(this.label55, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label55.SuperTip"))));
            // 
            // btSearch
            // 
            resources.ApplyResources(this.btSearch, "btSearch");
            this.btSearch.Name = "btSearch";
            this.gridTipController.SetSuperTip(this.btSearch, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btSearch.SuperTip"))));
            this.btSearch.Click += new System.EventHandler(this.OnChanSearch);
            // 
            // tbChanSearch
            // 
            resources.ApplyResources(this.tbChanSearch, "tbChanSearch");
            this.tbChanSearch.Name = "tbChanSearch";
            this.gridTipController.SetSuperTip(this.tbChanSearch, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tbChanSearch.SuperTip"))));
            // 
            // channelGrid
            // 
            resources.ApplyResources(this.channelGrid, "channelGrid");
            // 
            // 
            // 
            this.channelGrid.EmbeddedNavigator.Name = "";
            this.channelGrid.MainView = this.channelView;
            this.channelGrid.Name = "channelGrid";
            this.channelGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.channelGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.channelView});
            // 
            // channelView
            // 
            this.channelView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colChannel,
            this.colBGT,
            this.colPN,
            this.colLength,
            this.colMode,
            this.colStatus});
            this.channelView.GridControl = this.channelGrid;
            resources.ApplyResources(this.channelView, "channelView");
            this.channelView.Name = "channelView";
            this.channelView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.channelView.OptionsBehavior.Editable = false;
            this.channelView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.channelView.OptionsDetail.EnableMasterViewMode = false;
            this.channelView.OptionsNavigation.AutoMoveRowFocus = false;
            this.channelView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.channelView.OptionsView.ShowIndicator = false;
            this.channelView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            // 
            // colChannel
            // 
            resources.ApplyResources(this.colChannel, "colChannel");
            this.colChannel.FieldName = "ChannelName";
            this.colChannel.Name = "colChannel";
            // 
            // colBGT
            // 
            resources.ApplyResources(this.colBGT, "colBGT");
            this.colBGT.FieldName = "BgtName";
            this.colBGT.Name = "colBGT";
            // 
            // colPN
            // 
            resources.ApplyResources(this.colPN, "colPN");
            this.colPN.FieldName = "PNName";
            this.colPN.Name = "colPN";
            // 
            // colLength
            // 
            resources.ApplyResources(this.colLength, "colLength");
            this.colLength.FieldName = "Length";
            this.colLength.Name = "colLength";
            // 
            // colMode
            // 
            resources.ApplyResources(this.colMode, "colMode");
            this.colMode.FieldName = "Mode";
            this.colMode.Name = "colMode";
            // 
            // colStatus
            // 
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.FieldName = "Status";
            this.colStatus.Name = "colStatus";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // tabHex
            // 
            this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabHex, "tabHex");
            this.tabHex.Name = "tabHex";
            this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
            this.tabHex.Selected = false;
            this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
            this.gridTipController.SetSuperTip(this.tabHex, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("tabHex.SuperTip"))));
            // 
            // ckLinkReconnect
            // 
            resources.ApplyResources(this.ckLinkReconnect, "ckLinkReconnect");
            this.ckLinkReconnect.Name = "ckLinkReconnect";
            this.gridTipController.SetSuperTip(this.ckLinkReconnect, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckLinkReconnect.SuperTip"))));
            // 
            // FobSTeInterfaceLinkControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "FobSTeInterfaceLinkControl";
            this.gridTipController.SetSuperTip(this, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("$this.SuperTip"))));
            this.tabControl1.ResumeLayout(false);
            this.tabConfig.ResumeLayout(false);
            this.tabConfig.PerformLayout();
            this.tabSystem.ResumeLayout(false);
            this.tabSystem.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabTiming.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spT5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spT4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spT3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spT2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spT1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabActiveChannels.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridActiveChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.activeChannelView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            this.tabChannels.ResumeLayout(false);
            this.tabChannels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Created first in InitializeComponent. It owns gridTipController and is disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Tab host whose SelectionChanged event drives TabControlSelectedChanged, and with it the
        /// re-registration of requests.
        /// </summary>
        protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        /// <summary>
        /// The Selected state of this page, tabHex, tabTiming and tabActiveChannels decides which
        /// requests are built and how results are decoded.
        /// </summary>
        protected Crownwood.DotNetMagic.Controls.TabPage tabSystem;
        /// <summary>
        /// Its text is set per variant in the constructor, and a click runs OnCentralReport.
        /// </summary>
        private System.Windows.Forms.Button btCentralReport;
        /// <summary>
        /// Filled only through m_linkTreeHelper, never directly in this class.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.TreeControl configTree;
        /// <summary>
        /// Hosts the hex viewer, which is added in code rather than by the designer.
        /// </summary>
        protected Crownwood.DotNetMagic.Controls.TabPage tabHex;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label29;
        /// <summary>
        /// Base time with one decimal place, range 0.1 to 10000 from the designer. It is stored in
        /// pn times 10000.
        /// </summary>
        private System.Windows.Forms.NumericUpDown spT1;
        protected System.Windows.Forms.TextBox tbSoftVersion;
        private System.Windows.Forms.Label lbVersion1;
        protected System.Windows.Forms.TextBox tbPartnerName;
        private System.Windows.Forms.Label lbBgName1;
        protected System.Windows.Forms.TextBox tbOwnName;
        private System.Windows.Forms.Label lbFobSD1;
        /// <summary>
        /// Read-only unless Shift was held while SetPN ran.
        /// </summary>
        protected System.Windows.Forms.TextBox tbBGTName;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btAutodetectSystem;
        protected System.Windows.Forms.CheckBox ckBgtRestart;
        /// <summary>
        /// Like ckBgtRestart and ckLinkReconnect, shown only without transfer on demand and for
        /// interface 0, and written back only when visible.
        /// </summary>
        protected System.Windows.Forms.CheckBox ckAutoDisableOnBrokenLink;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbMaxAccess;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btResetCounters;
        private System.Windows.Forms.TextBox tbLastAccess;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbErrorBytes;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// Shows the link status text on green or red, based on bit 0x80 of the register read.
        /// </summary>
        private System.Windows.Forms.TextBox tbLinkStatus;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox tbTransferT5;
        private System.Windows.Forms.TextBox tbTransferT4;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox tbDropped;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label lbT5;
        private System.Windows.Forms.TextBox tbCycleT5;
        private System.Windows.Forms.Label label19;
        /// <summary>
        /// The multiplier spins spT2 to spT5 range from 1 to 8192 and start at 1.
        /// </summary>
        private qualelia.Utility.iboNumericUpDown spT5;
        private System.Windows.Forms.TextBox tbCycleT4;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label lbT4;
        private System.Windows.Forms.TextBox tbTransferT3;
        private System.Windows.Forms.TextBox tbCycleT3;
        private qualelia.Utility.iboNumericUpDown spT4;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbTransferT2;
        private System.Windows.Forms.Label lbT3;
        private System.Windows.Forms.TextBox tbCycleT2;
        private System.Windows.Forms.Label label16;
        private qualelia.Utility.iboNumericUpDown spT3;
        private System.Windows.Forms.TextBox tbTransferT1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbCycleT1;
        private qualelia.Utility.iboNumericUpDown spT2;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// CheckedChanged enables or locks all five timing spins.
        /// </summary>
        private System.Windows.Forms.CheckBox ckManualTimes;
        private System.Windows.Forms.TextBox tbTransferMax;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox tbTransferCurrent;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox tbInits;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbImageSize;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbDmaBufElementSize;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbDmaBufSize;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbImageSampleRate;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbCopied;
        private System.Windows.Forms.Label lbDelLinkBuf;
        private System.Windows.Forms.TextBox tbTelAvMin;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbTelAvMax;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox tbTelAvAct;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox tbDmaBuf;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox tbDroppedImages;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox tbEmptyDmaBuf;
        private System.Windows.Forms.Label lbEmptyLinkBuf;
        private Crownwood.DotNetMagic.Controls.TabPage tabTiming;
        private Crownwood.DotNetMagic.Controls.TabPage tabConfig;
        private System.Windows.Forms.Button btResetLinkCounters;
        /// <summary>
        /// Central report result: OK on green, error text on red, or blank on the control colour
        /// when no diagnosis came back.
        /// </summary>
        private System.Windows.Forms.TextBox tbCentralReport;
        private System.Windows.Forms.Label label5;
        private Crownwood.DotNetMagic.Controls.TabPage tabActiveChannels;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbDiagMem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbDiagSoft;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.TextBox tbDiagBGT;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.TextBox tbDiagChan;
        private System.Windows.Forms.TextBox tbDiagCycle;
        private System.Windows.Forms.TextBox tbDiagBG;
        protected Crownwood.DotNetMagic.Controls.TabPage tabChannels;
        private System.Windows.Forms.Button btSearch;
        /// <summary>
        /// Search text, padded to eight characters by OnChanSearch.
        /// </summary>
        private System.Windows.Forms.TextBox tbChanSearch;
        /// <summary>
        /// Bound to the channel list of the last search, or to null when the search found nothing.
        /// </summary>
        private DevExpress.XtraGrid.GridControl channelGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView channelView;
        private DevExpress.XtraGrid.Columns.GridColumn colChannel;
        private DevExpress.XtraGrid.Columns.GridColumn colBGT;
        private DevExpress.XtraGrid.Columns.GridColumn colPN;
        private DevExpress.XtraGrid.Columns.GridColumn colLength;
        private DevExpress.XtraGrid.Columns.GridColumn colMode;
        private DevExpress.XtraGrid.Columns.GridColumn colStatus;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Label lbT2;
        private System.Windows.Forms.Label lbSearch;
        /// <summary>
        /// Bound to the 257 row models. It uses gridTipController for error tooltips.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridActiveChannels;
        private DevExpress.XtraGrid.Views.Grid.GridView activeChannelView;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        /// <summary>
        /// Created inside the components container. With initial and reshow delays of 1, it shows
        /// row error tooltips almost at once.
        /// </summary>
        protected DevExpress.Utils.ToolTipController gridTipController;
        private DevExpress.XtraGrid.Columns.GridColumn colACName;
        private DevExpress.XtraGrid.Columns.GridColumn colACChannelName;
        private DevExpress.XtraGrid.Columns.GridColumn colACType;
        private DevExpress.XtraGrid.Columns.GridColumn colACTimeClass;
        private DevExpress.XtraGrid.Columns.GridColumn colACAccess;
        private DevExpress.XtraGrid.Columns.GridColumn colACSize;
        /// <summary>
        /// Follows the same visibility rule as the other two link checkboxes and is written back
        /// only when visible.
        /// </summary>
        protected System.Windows.Forms.CheckBox ckLinkReconnect;
    }
}
