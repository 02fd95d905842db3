/*
 * Shows diagnostics for one link in a set of tabs. iomax loads the config object into the text
 * boxes and check boxes, and iomay writes edits back. ionl starts things once a diagnose provider
 * exists: it fills the processor-info fields, reads static blocks for the selected tab, and
 * registers cyclic requests built by CreateDiagnoseRequests. The handle SetRequests returns is
 * kept in m_lastHandle, and iomac drops results that carry any other handle. Changing the tab or
 * the selected signal runs the same read-then-request sequence again through RefreshDiagnosis, so
 * the selected tab decides what is polled. Most methods cast m_config to iocarf, so iomax must
 * have run before them.
 */
using System;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia;
using jallaNex;
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

namespace belveRio
{
    public partial class iomjg : UserControl, iomih, iomid
    {
        protected HexViewer l_diagView;
        private int m_viewSize;
        /// <summary>
        /// Handle of the request set registered last; iomac ignores results whose handle differs.
        /// It is -1 while no set is active.
        /// </summary>
        private int m_lastHandle = -1;
        /// <summary>
        /// Buffer shown by the hex viewer. Reads from the provider replace the reference with
        /// whatever array they return.
        /// </summary>
        private byte[] l_areaBuffer = new byte[0x20000];
        /// <summary>
        /// Cyclic requests registered with the provider. The initial two-element array holds only
        /// nulls, so range changes are ignored until ionl or RefreshDiagnosis has filled it.
        /// </summary>
        private DiagnoseRequest[] m_diagRequests = new DiagnoseRequest[2];
        protected ioczp m_config;
        /// <summary>
        /// Two ASCII bytes per signal index, read by PnName. ReadReport copies 128 bytes into it,
        /// while ReadCommands and ReadData replace it with a fresh 128-byte read when that read
        /// succeeds.
        /// </summary>
        private byte[] l_buffer = new byte[128];
        private BitmaskControl l_report;
        /// <summary>
        /// One 16-bit info word per report signal, filled by ReadReport and indexed by the report
        /// BitmaskControl's SignalIndex (0..63).
        /// </summary>
        private ushort[] l_info = new ushort[64];
        /// <summary>
        /// Eight boxes whose order matches the eight consecutive 16-bit values ReadReport reads
        /// from offset 176.
        /// </summary>
        private TextBox[] l_fobBcChecksumFields;

        private BitmaskControl l_command;
        /// <summary>
        /// Per-command info words and request/acknowledge status words, both filled by ReadCommands
        /// from one 288-byte block.
        /// </summary>
        private ushort[] l_commandInfo = new ushort[64];
        private ushort[] l_commandReqAckStatus = new ushort[64];

        private BitmaskControl l_data;
        /// <summary>
        /// Per-signal info words for the data tab, filled by ReadData.
        /// </summary>
        private ushort[] l_dataInfo = new ushort[64];
        private iomjh l_configTree;

        /// <summary>
        /// Last timing result. gridView1_CustomDrawCell draws cell text from this object, not from
        /// the grid's data source.
        /// </summary>
        private SDTimingDiag l_timingDiag;
        /// <summary>
        /// Right-aligned format for row numbers, created on first use in
        /// gridView1_CustomDrawRowIndicator.
        /// </summary>
        private System.Drawing.StringFormat stringFormat;

        #region Constructor

        /// <summary>
        /// Usercontrol for TDC or SD CPU LInk Tab
        /// </summary>
        /// <param name="TDC">if true it is Fob-TDC and not Fob-SD</param>
        public iomjg(bool TDC) {
            // Must run first, because every designer control used below is created there.
            InitializeComponent();
            // 0x20000 (131072) equals the initial l_areaBuffer length and is the size of the empty
            // buffer ReadStaticDiagnosis uses when a hex read returns null.
            m_viewSize = 0x20000;
            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
            tabControl1.SelectedIndex = 0;
            tabControl1.ImageList = SignalTreeImageList.List;

            l_diagView = new HexViewer();
            // Caps the viewer height at the tab height minus 20 so it fits inside the hex tab.
            l_diagView.Height = Math.Min(l_diagView.Height, tabHex.Height - 20);
            l_diagView.Location = new Point(95, 10);
            l_diagView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            l_diagView.SetData(l_areaBuffer);
            // Scrolling the viewer re-reads and re-registers the visible window; edits in the
            // viewer are written back through _diagView_MemoryChanged.
            l_diagView.ViewChanged += _diagView_DiagnosisRangeChanged;
            l_diagView.WriteData += _diagView_MemoryChanged;
            tabHex.Controls.Add(l_diagView);
            tabControl1.PageGotFocus += tabControl1_PageGotFocus;

            l_report = new BitmaskControl();
            l_report.Location = new Point(0, 0);
            l_report.SignalIndexChanged += _report_PropertyChanged;
            this.pnlReport.Controls.Add(l_report);

            l_command = new BitmaskControl();
            l_command.Location = new Point(0, 0);
            l_command.SignalIndexChanged += _command_PropertyChanged;
            this.pnlCmd.Controls.Add(l_command);

            l_data = new BitmaskControl();
            l_data.Location = new Point(0, 0);
            l_data.SignalIndexChanged += _data_PropertyChanged;
            this.pnlData.Controls.Add(l_data);

            // The array order must stay in step with the offsets in ReadReport: tbCDM receives the
            // value at 176, tbKZS the value at 190.
            l_fobBcChecksumFields = new TextBox[]{tbCDM, tbCDA, tbNCP, tbQTS, tbENO, tbEZU,
                tbBZS, tbKZS};

            l_configTree = new iomjh(this.configTree);

            lbSearch.Text = global::iomf.ioma("ChannelsFound", 0);

            // prepare timing diag
            l_timingDiag = new SDTimingDiag();
            // Fills the timing grid with empty channel entries so it has rows before the first
            // timing result arrives.
            for (int i = 0; i < l_timingDiag.Channels.Length; ++i) {
                l_timingDiag.Channels[i] = new SDTimingDiag.SDChannelTiming();
            }
            gridTimings.DataSource = l_timingDiag.Channels;
            // update UI with tdc texts
            if (TDC) {
                lbFobSD1.Text = lbFobSD1.Text.Replace("FOB-SD", "FOB-TDC");
                lbFobSD2.Text = lbFobSD2.Text.Replace("FOB-SD", "FOB-TDC");
                lbBgName1.Text = global::iomf.ioma("TDCBgName") + ":";
                lbBgName2.Text = global::iomf.ioma("TDCBgName") + ":";
                lbVersion1.Text = global::iomf.ioma("TDCSoftwareVersion") + ":";
                lbVersion2.Text = global::iomf.ioma("TDCSoftwareVersion") + ":";
                btCentralReport.Text = global::iomf.ioma("TDCCentralReport");
            } else {
                lbBgName1.Text = global::iomf.ioma("SDBgName") + ":";
                lbBgName2.Text = global::iomf.ioma("SDBgName") + ":";
                lbVersion1.Text = global::iomf.ioma("SDSoftwareVersion") + ":";
                lbVersion2.Text = global::iomf.ioma("SDSoftwareVersion") + ":";
                btCentralReport.Text = global::iomf.ioma("SDCentralReport");
            }

            // Sets the channel grid's group panel text from the resource key GridGroupPanelText.
            channelView.GroupPanelText = global::iomf.ioma("GridGroupPanelText");
        }

        #endregion

        #region FOB SD init
        /// <summary>
        /// Gives keyboard focus to the hex viewer whenever the hex tab is the selected page.
        /// </summary>
        private void tabControl1_PageGotFocus(object sender, System.EventArgs e)
        {
            if (tabHex.Selected &&  l_diagView!=null)
                l_diagView.Focus();
        }

        #endregion

        #region FobDiagnose
        /// <summary>
        /// Runs when the hex viewer's visible window moves. It reads the new window at once so the
        /// display does not wait for the next cycle, then moves the first cyclic request to the new
        /// window.
        /// </summary>
        private void _diagView_DiagnosisRangeChanged(object sender, System.EventArgs e)
        {
            iomjp pda = iomjp.ape;
            if (pda == null) return;
            if (!tabHex.Selected) return;

            IDiagnoseProvider diag = pda.ioma.CreateDiagnoseProvider();
            if (diag != null && m_diagRequests != null && m_diagRequests.Length > 0 && m_diagRequests[0] != null) {
                // Cleared before ClearRequests so that results still arriving for the old window
                // fail the handle check in iomac.
                m_lastHandle = -1;
                diag.ClearRequests();
                // The file id is taken from the first request, so the read targets the same memory
                // the cyclic request uses.
                l_areaBuffer = diag.ReadMemory(
                    m_diagRequests[0].Id, l_diagView.FirstVisibleAddress, l_diagView.VisibleByteCount);
                if (l_areaBuffer != null) {
                    // The returned bytes are placed at FirstVisibleAddress, matching where they
                    // were read from.
                    l_diagView.ReplaceData(l_areaBuffer, 0, l_areaBuffer.Length, 0, l_diagView.FirstVisibleAddress);
                }

                m_diagRequests[0].Offset = l_diagView.FirstVisibleAddress;
                m_diagRequests[0].Size = l_diagView.VisibleByteCount;
                // Re-registers the adjusted requests with a cycle time of 250 and stores the new
                // handle so iomac accepts their results.
                m_lastHandle = diag.SetRequests(m_diagRequests, 250);
            }
        }

        #endregion

        #region Begin-End tabs

        /// <summary>
        /// Writes bytes edited in the hex viewer back to device memory at the same offset. Null or
        /// empty data, or a missing provider, makes it do nothing.
        /// </summary>
        private void _diagView_MemoryChanged(int offset, byte[] data)
        {
            IDiagnoseProvider prov = iomjp.ape.iomhb(false);
            if (prov != null && data != null && data.Length != 0) {
                int setupFileId = (int)((iocarf)m_config).ioca;
                prov.WriteMemory(setupFileId, offset, data);
            }
        }

        /// <summary>
        /// Reads the static processor information and starts the cyclic diagnosis requests.
        /// </summary>
        public void ionl(IDiagnoseProvider provider)
        {
            // Any exception from a read or cast is swallowed. Fields already filled keep their
            // values, and the cyclic requests are not registered.
            try {
                int fileId = (int)((iocarf)m_config).ioca;

                byte[] areabuffer = null;
                areabuffer = provider.ReadMemory(fileId, 150, 10);
                // The 16-bit value is multiplied by 10 before display; a raw 33 shows as "330".
                // The next eight bytes are shown as ASCII text.
                tbMicro.Text = (BitConverter.ToInt16(areabuffer, 0) * 10).ToString();
                tbMicroId.Text = TextHelper.AsciiBytesToString(areabuffer, 2, 8);

                areabuffer = provider.ReadMemory(fileId, 192, 4);
                int selbaugrosse = BitConverter.ToInt32(areabuffer, 0);
                // The 32-bit size is shown in whole kilobytes; 262144 shows as "256 KB", and any
                // remainder under 1024 is dropped.
                tbAddress.Text = string.Format("{0} KB", selbaugrosse / 1024);

                // The byte at offset 224 is read only when LinkNr is 0; otherwise the four related
                // fields are hidden. Bit 0 picks Master or Slave, bit 1 picks the external or
                // internal text and is shown only for Master, and bit 2 picks enable or disable.
                if (((iocarf)m_config).ioca.LinkNr == 0) {
                    areabuffer = provider.ReadMemory(fileId, 224, 1);
                    tbIntMaster.Text = (areabuffer[0] & 1) != 0 ? "Master" : "Slave";
                    tbIntMaster.Visible = true;

                    if ((areabuffer[0] & 1) != 0)  // only visible if master
                    {
                        tbIntExt.Text = global::iomf.ioma((areabuffer[0] & 2) != 0 ? "StrIntExternal" : "StrIntInternal");
                        tbIntExt.Visible = true;
                    } else
                        tbIntExt.Visible = false;

                    tbIntPci.Text = global::iomf.ioma((areabuffer[0] & 4) != 0 ? "StrIntEnable" : "StrIntDisable");
                    tbIntPci.Visible = true;
                    lblIntControl.Visible = true;
                } else {
                    tbIntMaster.Visible = false;
                    tbIntExt.Visible = false;
                    tbIntPci.Visible = false;
                    lblIntControl.Visible = false;
                }

                // The 48 bytes hold three name/version pairs of 12 and 4 characters, starting at
                // offsets 0, 16 and 32.
                areabuffer = provider.ReadMemory(fileId, 64, 48);
                tbHWdes.Text = TextHelper.AsciiBytesToString(areabuffer, 0, 12);
                tbHWver.Text = TextHelper.AsciiBytesToString(areabuffer, 12, 4);
                tbQualeliaDes.Text = TextHelper.AsciiBytesToString(areabuffer, 16, 12);
                tbQualeliaVer.Text = TextHelper.AsciiBytesToString(areabuffer, 28, 4);
                tbFWDes.Text = TextHelper.AsciiBytesToString(areabuffer, 32, 12);
                tbFWver.Text = TextHelper.AsciiBytesToString(areabuffer, 44, 4);

                areabuffer = provider.ReadMemory(fileId, 256, 256);
                tbVerInfo.Text = TextHelper.AsciiBytesToString(areabuffer);

                // Static blocks for the selected tab are read before the cyclic requests are
                // built. area starts at 250 and comes back as the cycle time for SetRequests.
                ReadStaticDiagnosis(provider);
                int area = 250;
                m_diagRequests = CreateDiagnoseRequests(provider, ref area);
                m_lastHandle = provider.SetRequests(m_diagRequests, area);
            } catch (System.Exception) {
                // do nothing
            }
        }

        /// <summary>
        /// Builds the cyclic requests for whichever tab is selected, checked in the order below,
        /// and sets cycleTime to 250 for each matched tab. The report, command and channel tabs get
        /// an empty array. Their data comes only from ReadStaticDiagnosis or a button.
        /// </summary>
        protected DiagnoseRequest[] CreateDiagnoseRequests(IDiagnoseProvider provider, ref int cycleTime) {
            DiagnoseRequest[] requests = null;
            int fileId = (int)((iocarf)m_config).ioca;
            if (tabLinkInfo.Selected) {
                cycleTime = 250;
                requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.Memory;
                requests[0].Id = fileId;
                requests[0].Offset = 656;
                requests[0].Size = 6;
            } else if (tabProcInfo.Selected) {
                cycleTime = 250;
                requests = new DiagnoseRequest[3];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.Memory;
                requests[0].Id = fileId;
                requests[0].Offset = 128;
                requests[0].Size = 2;
                requests[1] = new DiagnoseRequest();
                requests[1].RequestType = DiagnoseRequestType.Memory;
                requests[1].Id = fileId;
                requests[1].Offset = 512;
                requests[1].Size = 6;
                requests[2] = new DiagnoseRequest();
                requests[2].RequestType = DiagnoseRequestType.Memory;
                requests[2].Id = fileId;
                requests[2].Offset = 640;
                requests[2].Size = 8;
            } else if (tabData.Selected) {
                cycleTime = 250;
                requests = new DiagnoseRequest[1];
                int dataIndex = l_data.SignalIndex;
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.Memory;
                requests[0].Id = fileId;
                // Address of the selected signal's 8-byte status. Index 2 gives 49152 + 320 + 150
                // = 49622. ReadData reads the same address, and both results go to ShowDataStatus.
                requests[0].Offset = 49152 + dataIndex * 160 + 150;
                requests[0].Size = 8;
            } else if (tabHex.Selected) {
                cycleTime = 250;
                requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.Memory;
                requests[0].Id = fileId;
                // Covers exactly the bytes the hex viewer currently shows.
                requests[0].Offset = l_diagView.FirstVisibleAddress;
                requests[0].Size = l_diagView.VisibleByteCount;
            } else if (tabConfig.Selected) {
                cycleTime = 250;
                requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.SDConfig;
                requests[0].Id = (int)((iocarf)m_config).ioca;
            } else if (tabTiming.Selected) {
                cycleTime = 250;
                requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.SDTiming;
                requests[0].Id = (int)((iocarf)m_config).ioca;
            } else {
                // No matching tab gives an empty array; cycleTime is left as the caller passed it.
                requests = new DiagnoseRequest[0];
            }

            return requests;
        }

        /// <summary>
        /// One-off reads for the selected tab, made before cyclic requests start. The report and
        /// command tabs get their data only from here.
        /// </summary>
        protected void ReadStaticDiagnosis(IDiagnoseProvider provider) {
            int fileId = (int)((iocarf)m_config).ioca;
            if (tabReport.Selected) {
                ReadReport(provider);
            } else if (tabCmd.Selected) {
                ReadCommands(provider);
            } else if (tabData.Selected) {
                ReadData(provider);
            } else if (tabHex.Selected) {
                l_areaBuffer = provider.ReadMemory(fileId, l_diagView.FirstVisibleAddress, l_diagView.VisibleByteCount);
                // A null read leaves the viewer on a zeroed buffer of m_viewSize bytes, so the
                // viewer never holds a null array.
                if (l_areaBuffer != null)
                    l_diagView.SetData(l_areaBuffer, l_diagView.FirstVisibleAddress, m_viewSize);
                else
                    l_diagView.SetData(new byte[m_viewSize]);
            }
        }

        /// <summary>
        /// Receives cyclic results. results[i] belongs to the i-th request CreateDiagnoseRequests
        /// built, and the branch is chosen by the tab selected now, which matches the requests
        /// because each tab change re-registers them.
        /// </summary>
        public void iomac(string name, int handle, object[] results)
        {
            // Drops results from request sets that have been replaced or cleared.
            if (handle != m_lastHandle) return;

            if (tabLinkInfo.Selected) {
                byte[] buffer = results[0] as byte[];
                if (buffer == null) return;

                // Two 16-bit counters at bytes 0 and 2; a nonzero byte 4 shows the link as OK in
                // green, zero shows it as broken in red.
                TBHelper.Update(tbFOError0, BitConverter.ToUInt16(buffer, 0));
                TBHelper.Update(tbFOError1, BitConverter.ToUInt16(buffer, 2));

                bool ok = buffer[4] != 0;
                TBHelper.Update(tbLinkStatus, ok ? global::iomf.ioma("StrLinkOk") : global::iomf.ioma("StrLinkBroken"));
                TBHelper.UpdateBackColor(tbLinkStatus, ok ? Color.LimeGreen : Color.Red);
            } else if (tabProcInfo.Selected) {
                byte[] buffer = results[0] as byte[];
                if (buffer != null) {
                    TBHelper.Update(tbLife, BitConverter.ToUInt16(buffer, 0));
                }

                // Each of the three results is checked on its own, so one missing buffer does not
                // stop the others from being shown.
                buffer = results[1] as byte[];
                if (buffer != null) {
                    // Three 16-bit command words shown as four hex digits each.
                    TBHelper.UpdateHex(tbResetCmd, BitConverter.ToUInt16(buffer, 0), 4);
                    TBHelper.UpdateHex(tbGenCmd, BitConverter.ToUInt16(buffer, 2), 4);
                    TBHelper.UpdateHex(tbDiagCmd, BitConverter.ToUInt16(buffer, 4), 4);
                }

                buffer = results[2] as byte[];
                if (buffer != null) {
                    TBHelper.Update(tbResetT, BitConverter.ToUInt16(buffer, 0).ToString() + " s");
                    TBHelper.Update(tbGenT, BitConverter.ToUInt16(buffer, 2).ToString() + " s");
                    TBHelper.Update(tbDiagT, BitConverter.ToUInt16(buffer, 4).ToString() + " s");
                    TBHelper.Update(tbIntCycle, BitConverter.ToUInt16(buffer, 6).ToString() + " ms");
                }
                // the rest of the ProcInfo is static and read on link initialization
            } else if (tabData.Selected) {
                byte[] buffer = results[0] as byte[];
                if (buffer == null) return;

                this.ShowDataStatus(buffer);
            } else if (tabHex.Selected) {
                byte[] buffer = results[0] as byte[];
                if (buffer == null) return;

                // The viewer is only updated while the hex tab is visible.
                if (tabHex.Visible)
                    l_diagView.UpdateData(buffer, 0, buffer.Length, 0);
            } else if (tabConfig.Selected) {
                // The cast result may be null; it is passed on unchanged.
                l_configTree.ioma(results[0] as SDConfigDiag);
            } else if (tabTiming.Selected) {
                // ShowTiming handles a null result by showing "??".
                ShowTiming(results[0] as SDTimingDiag);
            }
        }

        private void tabControl1_SelectedIndexChanged(Crownwood.DotNetMagic.Controls.TabControl sender,
            Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            // Leaving the hex tab calls iomac on the viewer.
            if (tabHex != newPage && l_diagView != null) {
                l_diagView.iomac();
            }
            ShowHelp();
            // Help is shown for every tab change. Re-registering is skipped when there was no
            // previous page or requests were never set up.
            if (m_diagRequests == null || oldPage == null) return;
            RefreshDiagnosis();
        }
        #endregion

        #region Received diag handling
        /// <summary>
        /// Re-reads static data and re-registers cyclic requests for the current tab. It does
        /// nothing without a config or provider, and errors are swallowed.
        /// </summary>
        private void RefreshDiagnosis()
        {
            if (m_config == null) return;

            IDiagnoseProvider diag = iomjp.ape.iomhb(false);
            if (diag != null) {
                try {
                    ReadStaticDiagnosis(diag);

                    int cycleTimeTemp = 250;
                    m_diagRequests = CreateDiagnoseRequests(diag, ref cycleTimeTemp);
                    m_lastHandle = diag.SetRequests(m_diagRequests, cycleTimeTemp);
                } catch (System.Exception) {
                    // do nothing
                }
            }
        }

        #endregion

        #region Server config handling

        /// <summary>
        /// Copies the editable fields back into m_config. Each text box is refilled from the config
        /// right after the write, so it shows the value the config kept.
        /// </summary>
        public virtual void iomay()
        {
            bool modified = false;
            // The first name field is written only while it is editable, which iomax allows only
            // when Shift was held.
            if (!tbBGTName.ReadOnly) {
                modified = m_config.ioca != tbBGTName.Text;
                m_config.ioca = tbBGTName.Text;
                tbBGTName.Text = m_config.ioca;         // truncated name can be displayed
            }
            // Only the first two names count as modifications. Because of the short-circuit, the
            // comparison is skipped once modified is already true, but the assignment below still
            // runs.
            modified = modified || m_config.iocb != tbOwnName.Text;
            m_config.iocb = tbOwnName.Text;
            tbOwnName.Text = m_config.iocb;
            m_config.iocc = tbPartnerName.Text;
            tbPartnerName.Text = m_config.iocc;
            m_config.iocd = tbSoftVersion.Text;
            tbSoftVersion.Text = m_config.iocd;
            // Hidden check boxes are not written, so their config values stay as loaded.
            if (ckAutoDisableOnBrokenLink.Visible)
                m_config.ioce = ckAutoDisableOnBrokenLink.Checked;

            if (ckBgtRestart.Visible)
                m_config.iocf = ckBgtRestart.Checked;
            if (ckLinkReconnect.Visible)
                m_config.iocg = ckLinkReconnect.Checked;

            // The config tree is rebuilt only when one of the two names changed.
            if (modified)
                l_configTree.ioma(((iocarf)m_config).iocax.ioca, m_config.ioci);
        }

        /// <summary>
        /// Loads a config object into the controls and decides which tab pages and options appear.
        /// config must be an ioczp that can also be cast to iocarf, because the next lines use it
        /// without a null check.
        /// </summary>
        public virtual void iomax(object config, object data)
        {
            if (iomjp.ape.iomhv())
                btReset.Visible = false;
            else
                btReset.Visible = true;
            ioczp b = config as ioczp;
            this.m_config = b;

            // faser is true when ioccx.ioca reports module type 47 or 50. It hides the three check
            // boxes and adds the command tab.
            bool faser = ((iocarf)m_config).iocax.ioca.ioccx.ioca((ModuleType)47)
                || ((iocarf)m_config).iocax.ioca.ioccx.ioca((ModuleType)50);

            tbBGTName.Text = m_config.ioca;
            // The first name field becomes editable only if Shift is held at the moment iomax
            // runs.
            tbBGTName.ReadOnly = (Control.ModifierKeys & Keys.Shift) != Keys.Shift;
            tbOwnName.Text = m_config.iocb;
            tbPartnerName.Text = m_config.iocc;
            tbSoftVersion.Text = m_config.iocd;
            ckAutoDisableOnBrokenLink.Checked = m_config.ioce;
            // The three check boxes are visible only when faser is false and InterfaceNr is 0;
            // iomay writes only visible ones back.
            ckAutoDisableOnBrokenLink.Visible = !faser && ((iocarf)m_config).ioca.InterfaceNr == 0;
            ckBgtRestart.Checked = m_config.iocf;
            ckBgtRestart.Visible = !faser && ((iocarf)m_config).ioca.InterfaceNr == 0;
            ckLinkReconnect.Checked = m_config.iocg;
            ckLinkReconnect.Visible = !faser && ((iocarf)m_config).ioca.InterfaceNr == 0;

            l_configTree.ioma(((iocarf)m_config).iocax.ioca, m_config.ioci);
            // Index 3 puts the command tab after link info, processor info and report, matching
            // the designer order. The Contains checks stop a double insert or a failed remove on
            // repeated calls.
            if (faser) {
                if (!tabControl1.TabPages.Contains(tabCmd))
                    tabControl1.TabPages.Insert(3, tabCmd);
            } else {
                if (tabControl1.TabPages.Contains(tabCmd))
                    tabControl1.TabPages.Remove(tabCmd);
            }
        }

        #endregion
        #region Button handling

        /// <summary>
        /// Passes the link's physical id, converted to int, to iomhc.
        /// </summary>
        private void btReset_Click(object sender, System.EventArgs e)
        {
            iomjp.ape.iomhc((int)((iocarf)m_config).ioca);
        }
        #endregion

        #region Update Report/Cmd/Data

        /// <summary>
        /// Casts each byte straight to a char. Zero bytes stay in the string as '\0', and data must
        /// hold offset + length bytes.
        /// </summary>
        private string AsciiString(byte[] data, int offset, int length)
        {
            char[] buff = new char[length];
            for (int i = 0; i < buff.Length; ++i) buff[i] = (char)data[offset + i];
            return new string(buff);
        }

        /// <summary>
        /// Two characters per signal. Index 63 reads bytes 126 and 127, the end of a 128-byte
        /// buffer.
        /// </summary>
        private string PnName(int index)
        {
            return AsciiString(l_buffer, index * 2, 2);
        }

        /// <summary>
        /// Reads 624 bytes from offset 768 and spreads them over the report fields. A null read
        /// leaves every report field unchanged.
        /// </summary>
        private void ReadReport(IDiagnoseProvider provider)
        {
            int fileId = (int)((iocarf)m_config).ioca;
            byte[] data = provider.ReadMemory(fileId, 768, 624);
            if (data == null) return;

            TBHelper.Update(tbRpValid, BitConverter.ToInt16(data, 0));
            // Three 64-bit masks at offsets 8, 16 and 24, one bit per signal, feed the report
            // BitmaskControl.
            l_report.ValidMask = BitConverter.ToUInt64(data, 8);
            l_report.OkMask = BitConverter.ToUInt64(data, 16);
            l_report.ErrorMask = BitConverter.ToUInt64(data, 24);

            for (int i = 0; i < l_fobBcChecksumFields.Length; ++i) {
                // Eight 16-bit values from 176 to 190, each shown as four hex digits in the
                // matching checksum box.
                TBHelper.UpdateHex(l_fobBcChecksumFields[i], BitConverter.ToInt16(data, 176 + i * 2), 4);
            }
            TBHelper.Update(tbRpBGT, AsciiString(data, 208, 6));
            TBHelper.Update(tbRpBG, AsciiString(data, 214, 6));
            TBHelper.Update(tbRpSoft, AsciiString(data, 220, 4));
            TBHelper.Update(tbRpBgCS, AsciiString(data, 224, 6));

            // 'P' shows the StrLite text, 'S' shows the StrFull text, and any other byte shows
            // "?".
            byte fo_type = data[238];
            if (fo_type == 'P') {
                TBHelper.Update(tbRpMode, global::iomf.ioma("StrLite"));
            } else if (fo_type == 'S') {
                TBHelper.Update(tbRpMode, global::iomf.ioma("StrFull"));
            } else {
                TBHelper.Update(tbRpMode, "?");
            }

            // BlockCopy counts bytes, so 128 bytes fill all 64 ushorts of l_info. The names at
            // 240..367 overwrite l_buffer.
            System.Buffer.BlockCopy(data, 32, l_info, 0, 128);
            System.Buffer.BlockCopy(data, 240, l_buffer, 0, 128);

            // Refreshes the fields for the currently selected signal, since its name and info word
            // may have changed.
            _report_PropertyChanged(this, l_report.SignalIndex);
        }

        /// <summary>
        /// Shows the name and info word of the selected report signal; index must be within 0..63.
        /// </summary>
        private void _report_PropertyChanged(object sender, int index)
        {
            TBHelper.Update(tbRpPN, PnName(index));
            TBHelper.UpdateHex(tbRpInfo, l_info[index], 4);
        }

        /// <summary>
        /// Reads 288 bytes from offset 1280. Info words at 32 and request/acknowledge words at 160
        /// each take 128 bytes, ending exactly at byte 288.
        /// </summary>
        private void ReadCommands(IDiagnoseProvider provider)
        {
            int fileId = (int)((iocarf)m_config).ioca;
            byte[] data = provider.ReadMemory(fileId, 1280, 288);
            if (data == null) return;

            TBHelper.Update(tbCmdValid, BitConverter.ToInt16(data, 0));
            l_command.ValidMask = BitConverter.ToUInt64(data, 8);
            l_command.OkMask = BitConverter.ToUInt64(data, 16);
            l_command.ErrorMask = BitConverter.ToUInt64(data, 24);
            System.Buffer.BlockCopy(data, 32, l_commandInfo, 0, 128);
            System.Buffer.BlockCopy(data, 160, l_commandReqAckStatus, 0, 128);

            // A separate read at 1008 replaces the signal names; if it fails, the names last held
            // in l_buffer stay.
            data = provider.ReadMemory(fileId, 1008, 128);
            if (data != null) l_buffer = data;

            _command_PropertyChanged((object)this, l_command.SignalIndex);
        }

        /// <summary>
        /// Updates the selected command's name and both status words, then fetches its
        /// request/acknowledge detail.
        /// </summary>
        private void _command_PropertyChanged(object sender, int index)
        {
            TBHelper.Update(tbCmdPN, PnName(index));
            TBHelper.UpdateHex(tbCmdInfo, l_commandInfo[index], 4);
            TBHelper.UpdateHex(tbCmdAckInfo, l_commandReqAckStatus[index], 4);

            UpdateReqAck(index);
        }

        /// <summary>
        /// Asks the provider for the request/acknowledge detail of one signal. It sets the signal
        /// index as Position on the id taken from the config, then passes the id as int. Any
        /// failure leaves the four fields empty.
        /// </summary>
        private void UpdateReqAck(int index)
        {
            qualelia.SDReqChannelDiagInfo reqAck = null;

            IDiagnoseProvider3 diag = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (diag != null) {
                try {
                    PhysId id = ((iocarf)m_config).ioca;
                    id.Position = index;
                    reqAck = diag.DoCommandEx(DiagCommandType.SDChannelReqAck, (int)id) as SDReqChannelDiagInfo;

                } catch (System.Exception) {
                    // do nothing
                }
            }
            if (reqAck != null) {
                TBHelper.Update(tbCmdBitReq, reqAck.ReqBits);
                TBHelper.Update(tbCmdFlReq, reqAck.ReqFloats);
                TBHelper.Update(tbCmdBitAck, reqAck.AckBits);
                TBHelper.Update(tbCmdFlAck, reqAck.AckFloats);
            } else {
                TBHelper.Update(tbCmdBitReq, "");
                TBHelper.Update(tbCmdFlReq, "");
                TBHelper.Update(tbCmdBitAck, "");
                TBHelper.Update(tbCmdFlAck, "");
            }
        }

        /// <summary>
        /// Reads 160 bytes from offset 1792: a 16-bit count at 0, a timebase at 2, three masks at
        /// 8..31, and 64 info words at 32..159.
        /// </summary>
        private void ReadData(IDiagnoseProvider provider)
        {
            int fileId = (int)((iocarf)m_config).ioca;
            byte[] data = provider.ReadMemory(fileId, 1792, 160);
            if (data == null) return;

            TBHelper.Update(tbDataValid, BitConverter.ToInt16(data, 0));
            TBHelper.Update(tbDataTimebase, BitConverter.ToInt16(data, 2));
            l_data.ValidMask = BitConverter.ToUInt64(data, 8);
            l_data.OkMask = BitConverter.ToUInt64(data, 16);
            l_data.ErrorMask = BitConverter.ToUInt64(data, 24);
            System.Buffer.BlockCopy(data, 32, l_dataInfo, 0, 128);

            data = provider.ReadMemory(fileId, 1008, 128);
            if (data != null) l_buffer = data;

            int index = l_data.SignalIndex;

            // Reads the selected signal's status once, from the same address the data-tab cyclic
            // request polls.
            data = provider.ReadMemory(fileId, 49152 + index * 160 + 150, 8);
            if (data != null) this.ShowDataStatus(data);

            TBHelper.Update(tbDataPN, PnName(index));
            TBHelper.UpdateHex(tbDataInfo, l_dataInfo[index], 4);
        }

        /// <summary>
        /// Besides updating name and info, re-registers requests, because the cyclic status address
        /// depends on the signal index.
        /// </summary>
        private void _data_PropertyChanged(object sender, int index)
        {
            TBHelper.Update(tbDataPN, PnName(index));
            TBHelper.UpdateHex(tbDataInfo, l_dataInfo[index], 4);

            RefreshDiagnosis();         // load correct data settings
        }

        /// <summary>
        /// Expects at least 8 bytes: four 16-bit values. A last value of 0xFFFF shows "?" instead
        /// of a number.
        /// </summary>
        private void ShowDataStatus(byte[] data)
        {
            TBHelper.Update(tbDataInt, BitConverter.ToUInt16(data, 0));
            TBHelper.Update(tbDataCompl, BitConverter.ToUInt16(data, 2));
            TBHelper.Update(tbDataIncompl, BitConverter.ToUInt16(data, 4));

            ushort perc = BitConverter.ToUInt16(data, 6);
            if (perc == 0xFFFF)
                TBHelper.Update(tbDataPerc, "?");
            else
                TBHelper.Update(tbDataPerc, perc);
        }

        /// <summary>
        /// Sends ResetCntDiagCounters for this link only when the provider supports
        /// IDiagnoseProvider2; errors are swallowed.
        /// </summary>
        private void btDataReset_Click(object sender, System.EventArgs e)
        {
            IDiagnoseProvider2 diag = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
            if (diag != null) {
                try {
                    diag.DoCommand(DiagCommandType.ResetCntDiagCounters,
                        (int)((iocarf)m_config).ioca);
                } catch (System.Exception) {
                    // do nothing
                }
            }
        }
        #endregion

        #region for Config

        /// <summary>
        /// Requests a central report for the link using a provider obtained with iomhb(true).
        /// </summary>
        private void btCentralReport_Click(object sender, System.EventArgs e)
        {
            qualelia.IoConfiguration.PhysId physid = ((iocarf)m_config).ioca;
            physid.Position = m_config.ioch ? 1 : 0;
            IDiagnoseProvider3 prov = iomjp.ape.iomhb(true) as IDiagnoseProvider3;
            if (prov == null) return;

            // Saves the UI into m_config first, because the command arguments are built from
            // m_config.
            iomay();
            try {
                using (new WaitCursor()) {
                    CSDCentralReportInfo args = new CSDCentralReportInfo(m_config);
                    prov.DoCommand(DiagCommandType.SDRequestCentralReport, args);
                }
            } catch (System.Exception ex) {
                // Unlike the other handlers, a failure is shown to the user in an error box titled
                // with the button text.
                System.Windows.Forms.MessageBox.Show(this, ex.Message, this.btCentralReport.Text, 
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        #endregion

        #region for Channels

        /// <summary>
        /// Searches channels. Text shorter than 8 characters is padded with '?', so "AB" becomes
        /// "AB??????", and the link's id string plus a tab character is put in front.
        /// </summary>
        private void btSearch_Click(object sender, EventArgs e)
        {
            string text = this.tbChanSearch.Text;
            if (text.Length < 8)
                text += new string('?', 8 - text.Length);
            text = ((iocarf)m_config).ioca.ToString() + "\t" + text;
            IDiagnoseProvider3 prov = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (prov == null) return;

            SDDiagChannelList list = null;
            try {
                using (new WaitCursor())
                    list = prov.DoCommandEx(DiagCommandType.SDChannelList, text) as SDDiagChannelList;
            } catch (System.Exception ex) {
                // After an error the list stays null, so the fields below are cleared.
                MessageBox.Show(this.ParentForm, ex.Message);
            }


            // With no result every field is cleared, the count shows 0, and the grid is unbound.
            if (list == null) {
                TBHelper.Update(this.tbChanBGT, "");
                TBHelper.Update(this.tbChanBG, "");
                TBHelper.Update(this.tbChanSoft, "");
                TBHelper.Update(this.tbChanCycle, "");
                TBHelper.Update(this.tbChanError, "");
                lbSearch.Text = global::iomf.ioma("ChannelsFound", 0);
                this.channelGrid.DataSource = null;
            } else {
                TBHelper.Update(this.tbChanBGT, list.BgtName);
                TBHelper.Update(this.tbChanBG, list.BgName);
                TBHelper.Update(this.tbChanSoft, list.SoftwareVersion);
                TBHelper.Update(this.tbChanCycle, list.CycleTime);
                TBHelper.UpdateHex(this.tbChanError, list.ErrorCode, 4);
                lbSearch.Text = global::iomf.ioma("ChannelsFound", list.Channels.Count);
                this.channelGrid.DataSource = list.Channels;
            }
        }

        #endregion

        #region for Timing

        /// <summary>
        /// Stores the latest timing result and shows its timebase and sampling value. A null result
        /// shows "??" and an empty progress bar.
        /// </summary>
        private void ShowTiming(SDTimingDiag diag)
        {
            l_timingDiag = diag;
            if (l_timingDiag == null) {
                TBHelper.Update(this.tbPdaCycleTime, "??");
                progress.Position = 0;
                // Repaints the grid so gridView1_CustomDrawCell redraws its cells from the new
                // l_timingDiag.
                gridView1.Invalidate();
            } else {
                TBHelper.Update(this.tbPdaCycleTime, l_timingDiag.Timebase);
                progress.Position = l_timingDiag.SamplingEff;
                gridView1.Invalidate();
            }
        }

        /// <summary>
        /// Same counter reset as btDataReset_Click, offered on the timing tab.
        /// </summary>
        private void btResetCounters_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider2 diag = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
            if (diag != null) {
                try {
                    diag.DoCommand(DiagCommandType.ResetCntDiagCounters,
                        (int)((iocarf)m_config).ioca);
                } catch (System.Exception) {
                    // do nothing
                }
            }
        }

        /// <summary>
        /// Draws the row handle as a right-aligned number in the row indicator. Negative handles
        /// are left to the default drawing.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null) return;

            // Clears the default text and image before the background is painted, so only the
            // number drawn below shows.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            if (stringFormat == null) {
                stringFormat = new System.Drawing.StringFormat();
                stringFormat.Alignment = StringAlignment.Far;
            }
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, (e.RowHandle).ToString(), r, stringFormat);
            e.Handled = true;
        }

        /// <summary>
        /// Colours and labels timing cells. Rows past the channel array, invalid entries, or no
        /// timing data give a grey "??"; valid rows turn pale green.
        /// </summary>
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            SDTimingDiag.SDChannelTiming item = null;
            if (l_timingDiag != null && e.RowHandle < l_timingDiag.Channels.Length) {
                item = l_timingDiag.Channels[e.RowHandle];
                if (!item.Valid)
                    item = null;
            }
            if (item == null) {
                e.Appearance.BackColor = SystemColors.Control;
                e.DisplayText = "??";
            } else {
                e.Appearance.BackColor = Color.PaleGreen;
                // Text is chosen by visible column position, so reordering columns changes which
                // value each column shows. Positions past 2 keep their default text.
                switch (e.Column.VisibleIndex) {
                    case 0: e.DisplayText = item.PNName; break;
                    case 1: e.DisplayText = item.ValidData.ToString(); break;
                    case 2: e.DisplayText = item.ValidDataCounter.ToString(); break;
                    default: break;
                }
            }
        }

        #endregion

        #region Help

        /// <summary>
        /// Picks a help page for the selected tab. The link info tab and any unmatched page use
        /// 1409.htm.
        /// </summary>
        private void ShowHelp() 
        {
            string url = "1409.htm";
            Crownwood.DotNetMagic.Controls.TabPage page = this.tabControl1.SelectedTab;
            if (page is object) {
                if (page == tabProcInfo)
                    url = "1414.htm";
                else if (page == tabReport)
                    url = "1415.htm";
                else if (page == tabCmd)
                    url = "1419.htm";
                else if (page == tabData)
                    url = "1422.htm";
                else if (page == tabConfig)
                    url = "1424.htm";
                else if (page == tabChannels)
                    url = "1426.htm";
                else if (page == tabTiming)
                    url = "1433.htm";
                else if (page == tabHex)
                    url = "1437.htm";
            }            
            // Hands the chosen page name to iomw.
            iomjp.ape.iomw(url);
        }


        #endregion
    }
}
