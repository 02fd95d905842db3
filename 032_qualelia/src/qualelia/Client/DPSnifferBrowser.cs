/*
 * Implements a dialog for browsing a CPU's DP systems. The user picks a CPU type and a system,
 * sees that system's slaves in a tree, and sees the selected slave's modules in a grid; chosen
 * modules go to the callbacks' AddSignals. Init syncs the form with an IoDpSnifferConfig, and that
 * config also receives the user's CPU, station and address-language choices. The flag
 * m_bFillingTreeOrTable is set whenever code fills the combo boxes or the tree, so the change
 * handlers ignore those programmatic changes and do not re-enter FillTree. While the form is
 * visible, PerformResponse polls an address table keyed by connection and module type, and
 * m_ADREntrys caches each table so the provider is asked once per key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager.Dpms;
using Crownwood.DotNetMagic.Controls;
using qualelia;

namespace qualelia.Client
{
    partial class DPSnifferBrowser : Form
    {
        /// <summary>
        /// Profile section that the constructor reads the two checkbox options from and SaveOptions
        /// writes them back to.
        /// </summary>
        private const string ProfileHeader = "S7ProfibusSymbolBrowser";

        private S7CpuComboBox m_cpuSelector;
        private DPSnifferBrowserCallbacks m_Callbacks;
        private IoDpSnifferConfig m_SnifferConfig;
        /// <summary>
        /// Manager ViewModelNr recorded by the last full Init; when it differs, Init rebuilds even
        /// for the same config object.
        /// </summary>
        private int m_iGridViewModellNr;
        /// <summary>
        /// Re-entrancy guard: while it is true, the selection, checkbox and tree handlers return at
        /// once. Each fill sets it first and clears it afterwards.
        /// </summary>
        private bool m_bFillingTreeOrTable;
        /// <summary>
        /// Chooses the address letters for new grid rows; Init compares it with the config to
        /// decide whether to rebuild.
        /// </summary>
        private bool m_bEnglishAddresses;
        /// <summary>
        /// The grid's DataSource. tree_AfterSelect clears and refills this list in place and then
        /// calls RefreshDataSource, so the binding never has to be replaced.
        /// </summary>
        private List<DPSignalViewModel> m_GridItemList;
        /// <summary>
        /// Tooltip cache state: the last cell and whether the controller offered its own tooltip
        /// there. Controller_GetActiveObjectInfo rebuilds the info only when one of these changes.
        /// </summary>
        protected DevExpress.Utils.ToolTipControlInfo m_oLastToolTipInfo;
        protected int m_iLastToolTipRow = -1;
        protected DevExpress.XtraGrid.Columns.GridColumn m_LastToolTipColumn;
        protected bool m_bDefaultToolTip = true;
        /// <summary>
        /// Connection index and module type used by the last poll; both stay -1 until
        /// PerformResponse has found a row.
        /// </summary>
        private int m_iSelectedConnection = -1;
        private int m_iSelectedModuleType = -1;
        /// <summary>
        /// Address-table cache with 256 slots, indexed by connection * 128 + module type and
        /// created on first use. Example: connection 1 and module type 5 use slot 133.
        /// </summary>
        private byte[][] m_ADREntrys;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer m_splitContainer1;
        private System.Windows.Forms.ComboBox m_cbDummyCpu;
        private System.Windows.Forms.ComboBox m_cbConn;
        private System.Windows.Forms.Label m_lbCpu;
        private System.Windows.Forms.Label m_lbConnnection;
        private System.Windows.Forms.Button m_btCreateAdb;
        private System.Windows.Forms.Button m_btAdd;
        private System.Windows.Forms.Button m_btCancel;
        private Crownwood.DotNetMagic.Controls.TreeControl m_tree;
        private DevExpress.XtraGrid.GridControl m_Grid;
        private DevExpress.XtraGrid.Views.Grid.GridView m_GridView;
        private DevExpress.XtraGrid.Columns.GridColumn m_colName;
        private DevExpress.XtraGrid.Columns.GridColumn m_colComment;
        private DevExpress.XtraGrid.Columns.GridColumn m_colValue;
        private DevExpress.XtraGrid.Columns.GridColumn m_colSlot;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit m_repositoryItemTextEdit1;
        private System.Windows.Forms.CheckBox m_ckUseComment;
        private System.Windows.Forms.CheckBox m_ckHideEmptySlaves;
        private System.Windows.Forms.ImageList m_imgList;
        private System.Windows.Forms.Label m_lbSystem;
        private System.Windows.Forms.ComboBox m_cbSystem;
        protected DevExpress.Utils.ToolTipController m_toolTipController;
        private DevExpress.XtraGrid.Columns.GridColumn m_colAddress;
        private System.Windows.Forms.ContextMenuStrip m_contextMenu;
        private System.Windows.Forms.ToolStripMenuItem m_miEnglish;
        private System.Windows.Forms.ToolStripMenuItem m_miGerman;
        private System.Windows.Forms.Button m_btDeleteAddr;

        public DPSnifferBrowser(DPSnifferBrowserCallbacks callbacks)
        {
            InitializeComponent();
            S7CpuComboBox.Initialize();
            // The designer combo box is wrapped by S7CpuComboBox, and the returned selector is
            // used for the CPU type and for positioning from then on.
            m_cpuSelector = S7CpuComboBox.Attach(m_cbDummyCpu);
            m_cpuSelector.ProjectType = S7ProjectType.CompleteProject;
            m_cpuSelector.SelectedValueChanged += new EventHandler(OnCpuTypeChanged);

            m_Callbacks = callbacks;
            m_tree.PathSeparator = "\\";
            m_imgList.Images.AddStrip(IOManagerResources.xpimages12);
            m_GridItemList = new List<DPSignalViewModel>();
            m_Grid.DataSource = m_GridItemList;

            // Restoring the checkboxes from the profile would otherwise raise CheckedChanged and
            // fill the tree before Init has supplied a config.
            m_bFillingTreeOrTable = true;

            m_ckHideEmptySlaves.Checked = Profiler.ReadProfileBool(ProfileHeader, "HideEmptySlaves", false);
            m_ckUseComment.Checked = Profiler.ReadProfileBool(ProfileHeader, "UseComment", false);

            m_bFillingTreeOrTable = false;
        }


        public void Init(IoDpSnifferConfig ioDpCfg)
        {
            // Nothing that affects the view has changed: same config reference, same manager view
            // model number and same address language. In that case the current tree and grid are
            // kept.
            if (m_SnifferConfig == ioDpCfg
                && m_iGridViewModellNr == S7ProfibusAdbManager.Instance.ViewModelNr
                && m_bEnglishAddresses == m_SnifferConfig.m_oDPSnifferCfg.bEnglishAddresses)
                return;

            m_SnifferConfig = ioDpCfg;
            m_bEnglishAddresses = m_SnifferConfig.m_oDPSnifferCfg.bEnglishAddresses;
            m_miEnglish.Checked = m_bEnglishAddresses;
            m_miGerman.Checked = !m_bEnglishAddresses;
            // ComboBox throws if the index is outside -1..Items.Count-1, and the designer gives
            // m_cbConn two items, so BusNr must be -1, 0 or 1.
            m_cbConn.SelectedIndex = m_SnifferConfig.BusNr;
            // Shift that repositions the controls below the connection row. For ECAT/PCAT the row
            // is hidden and the CPU selector moves up to where m_cbConn sits; otherwise the
            // selector sits 6 pixels below m_cbConn. The shift is measured from the current
            // positions, so a repeated Init in the same mode gives 0. Example: m_cbConn Top 10,
            // Bottom 31 and selector Top 37 give 0 in normal mode, and switching to ECAT gives 10
            // - 37 = -27.
            int iDiff = 0;
            if (m_SnifferConfig.ModuleType == ModuleType.TYPE_ECAT
                || m_SnifferConfig.ModuleType == ModuleType.TYPE_PCAT)
            {
                iDiff = m_cbConn.Top - m_cpuSelector.Top;
                m_lbConnnection.Visible = false;
                m_cbConn.Visible = false;
            }
            else
            {
                iDiff = m_cbConn.Bottom + 6 - m_cpuSelector.Top;
                m_lbConnnection.Visible = true;
                m_cbConn.Visible = true;
            }
            if (iDiff != 0)
            {
                m_lbCpu.Top += iDiff;
                m_cpuSelector.Top += iDiff;
                m_btCreateAdb.Top += iDiff;
                m_btDeleteAddr.Top += iDiff;
                m_lbSystem.Top += iDiff;
                m_cbSystem.Top += iDiff;
                m_splitContainer1.Top += iDiff;
                // The height changes by the opposite amount so the split container's bottom edge
                // stays where it was.
                m_splitContainer1.Height -= iDiff;
            }
            // Setting m_cpuSelector.Type raises SelectedValueChanged. Without the guard, that
            // handler would overwrite the config's CpuType and SelectedStation and fill the tree
            // halfway through Init.
            m_bFillingTreeOrTable = true;
            S7ProfibusAdbManager.Instance.ReadAdbFiles(false);
            // Read after ReadAdbFiles, so the next Init compares against the number this read left
            // behind.
            m_iGridViewModellNr = S7ProfibusAdbManager.Instance.ViewModelNr;
            m_cpuSelector.Type = m_SnifferConfig.CpuType;
            m_bFillingTreeOrTable = false;

            // Calls the string overload directly so the config's saved station is preselected,
            // then builds the tree for it.
            OnCpuTypeChanged(m_SnifferConfig.CpuType, m_SnifferConfig.SelectedStation);
            FillTree();
        }

        /// <summary>
        /// Refills m_cbSystem with the CPU's ports without subnets and selects the one whose Name
        /// equals strConfigFolder, or index 0. With no CPU or no ports it adds a single localized
        /// placeholder string. That placeholder is not a Hardware, so FillTree then shows its
        /// no-hardware node.
        /// </summary>
        private void OnCpuTypeChanged(string cpuTyp, string strConfigFolder)
        {
            m_bFillingTreeOrTable = true;
            m_cbSystem.Items.Clear();
            int selIndex = -1;
            List<Hardware> portsWOSubnets = null;
            var adbCpu = S7ProfibusAdbManager.Instance.GetAdbCpu(cpuTyp);
            if (adbCpu != null)
                portsWOSubnets = adbCpu.GetPortsWOSubnets();
                 
            if (portsWOSubnets == null || portsWOSubnets.Count == 0)
            {
                m_cbSystem.Items.Add(LocalizedStrings.Get("DPSnifferNoDPSystem"));
            }
            else
            {
                m_cbSystem.Items.AddRange(portsWOSubnets.ToArray());
                for (int i = 0; i < portsWOSubnets.Count; i++)
                if (portsWOSubnets[i].Name == strConfigFolder)
                {
                    selIndex = i;
                    break;
                }
            }

            // Index 0 is either the placeholder or the first port, so the combo box always ends
            // with a selection.
            if (selIndex >= 0)
                m_cbSystem.SelectedIndex = selIndex;
            else
                m_cbSystem.SelectedIndex = 0;
            m_bFillingTreeOrTable = false;
        }
        #region TreeAndTableFilling

        /// <summary>
        /// Rebuilds the tree with one node (image 13) per slave of the selected system, or with a
        /// single placeholder node (image 15) when no CPU or no Hardware is selected. The
        /// previously selected path is restored by node text. The finally block runs on every exit,
        /// including the early returns: it picks a default selection and always refreshes the grid.
        /// </summary>
        private void FillTree()
        {
            try
            {
                m_bFillingTreeOrTable = true;
                string colBeforeFilling = null;
                // Captured before Nodes.Clear discards the selection.
                if (m_tree.SelectedNode != null)
                    colBeforeFilling = m_tree.SelectedNode.FullPath;
                m_tree.SuspendLayout();
                m_tree.Nodes.Clear();
                S7Cpu iCpu = null;
                string cpuTyp = m_cpuSelector.Type;

                if (!String.IsNullOrEmpty(cpuTyp))
                    iCpu = S7ProfibusAdbManager.Instance.GetAdbCpu(cpuTyp);
                if (iCpu == null)
                {
                    m_tree.Nodes.Add(new Node(LocalizedStrings.Get("DPSnifferNoCpu"), 15));
                    return;
                }
                Hardware system = m_cbSystem.SelectedItem as Hardware;
                if (system == null)
                {
                    m_tree.Nodes.Add(new Node(LocalizedStrings.Get("DPSnifferNoHw"), 15));
                    return;
                }
                bool bHideEmptySlaves = m_ckHideEmptySlaves.Checked;
                foreach (Slave slave in system.Slaves)
                {
                    // Slaves without modules are dropped only when the checkbox is set; otherwise
                    // every slave gets a node.
                    if (bHideEmptySlaves && slave.Modules.Count == 0)
                        continue;

                    Node n = new Node(slave.Name, 13);
                    n.Tag = slave;
                    m_tree.Nodes.Add(n);
                }

                //try to have the correct slave selected
                if (!String.IsNullOrEmpty(colBeforeFilling))
                {
                    // Splits on the same backslash that the constructor set as PathSeparator. A
                    // top-level slave gives a single part, which is matched at depth 0.
                    string[] colBefore = colBeforeFilling.Split(new char[] { '\\' });
                    m_tree.SelectedNode = SelectSlave(colBefore, 0, m_tree.Nodes);
                }
            }
            finally
            {
                // After an early return this selects the placeholder node. Its Tag is null, so the
                // grid ends up empty.
                if (m_tree.SelectedNode == null && m_tree.Nodes.Count > 0)
                    m_tree.SelectedNode = m_tree.Nodes[0];
                m_tree.ResumeLayout(true);
                m_bFillingTreeOrTable = false;
                // Called explicitly because any AfterSelect raised while the guard was set was
                // ignored.
                tree_AfterSelect(m_tree, new NodeEventArgs(m_tree.SelectedNode));
            }
        }

        /// <summary>
        /// Matches parts level by level against node text, and the first node with matching text
        /// wins. If a deeper part has no match, the deepest matched node is returned. Example:
        /// parts ["A","B"] where A has no child B returns A. A top-level miss returns null.
        /// </summary>
        private Node SelectSlave(string[] parts, int depth, NodeCollection nodeCollection)
        {
            string actualText = parts[depth];
            foreach (Node n in nodeCollection)
            {
                if (n.Text == actualText)
                {
                    if (depth < parts.Length - 1)
                    {
                        Node retNode = SelectSlave(parts, depth + 1, n.Nodes);
                        if (retNode != null)
                            return retNode;
                    }
                    return n;
                }
            }
            return null;
        }


        /// <summary>
        /// Rebuilds the grid rows from the selected slave's modules using the current address
        /// language. A null node or a placeholder node leaves the grid empty. Afterwards the
        /// callbacks are notified on every call that is not suppressed.
        /// </summary>
        private void tree_AfterSelect(TreeControl sender, NodeEventArgs e)
        {
            if (m_bFillingTreeOrTable)
                return;

            m_GridItemList.Clear();

            Slave currentSlave = e.Node?.Tag as Slave;
            if (currentSlave != null)
                foreach (Module signal in currentSlave.Modules)
                    m_GridItemList.Add(new DPSignalViewModel(signal, m_bEnglishAddresses));

            m_Grid.RefreshDataSource();
            m_Callbacks.OnUpdateTreeAndGrid();
        }

        #endregion //TreeAndTableFilling
        /// <summary>
        /// A user change of CPU stores the type, rebuilds the system list with the saved station
        /// preferred, then stores the resulting selection's text before the tree is refilled. A
        /// placeholder selection stores an empty string.
        /// </summary>
        private void OnCpuTypeChanged(object sender, EventArgs e)
        {
            if (m_bFillingTreeOrTable)
                return;

            m_SnifferConfig.CpuType = m_cpuSelector.Type;
            OnCpuTypeChanged(m_SnifferConfig.CpuType, m_SnifferConfig.SelectedStation);
            if (m_cbSystem.SelectedItem is Hardware)
                m_SnifferConfig.SelectedStation = m_cbSystem.SelectedItem.ToString();
            else
                m_SnifferConfig.SelectedStation = "";
            FillTree();
        }

        /// <summary>
        /// A user change of system; the placeholder stores an empty station.
        /// </summary>
        private void OnSystemSelected(object sender, EventArgs e)
        {
            if (m_bFillingTreeOrTable)
                return;

            if (m_cbSystem.SelectedItem is Hardware)
                m_SnifferConfig.SelectedStation = m_cbSystem.SelectedItem.ToString();
            else
                m_SnifferConfig.SelectedStation = "";
            FillTree();
        }

        private void OnHideEmptySlavesChanged(object sender, EventArgs e)
        {
            if (m_bFillingTreeOrTable)
                return;

            FillTree();
        }

        /// <summary>
        /// The config reference is unchanged, so Init rebuilds only if browsing changed the
        /// manager's ViewModelNr or the language differs.
        /// </summary>
        private void OnBtnCreate(object sender, EventArgs e)
        {
            S7ProfibusAdbManager.Instance.BrowseForAdb();
            Init(m_SnifferConfig);
        }

        private void BtnDeleteAddr_Click(object sender, EventArgs e)
        {
            // Builds the ADB_Address device id with index 0 and asks IoManagerMain to delete that
            // device, with this form passed as the owner argument.
            PhysId adbId = PhysIdFactory.Create(PcInterfaceType.ADB_Address, 0);
            IoManagerMain.Instance.DeleteDevice((int)adbId, null, this);

            S7ProfibusAdbManager.Instance.ReadAdbFiles(true);
            //previous action might have deleted files
            Init(m_SnifferConfig);
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            InsertIOsFromGrid(true);
            m_btAdd.Focus();
        }

        /// <summary>
        /// Collects the Source modules of the selected data rows; group rows are skipped because
        /// the view groups by one column. They go to AddSignals together with the connection index
        /// and the comment option. If AddSignals returns false, nothing more happens. With
        /// bFocusNext, focus and selection move one handle down so repeated Add presses walk the
        /// list. Example: focus 2 with 5 data rows moves to 3.
        /// </summary>
        private void InsertIOsFromGrid(bool bFocusNext)
        {
            List<Module> signals = new List<Module>();
            foreach (int row in m_GridView.GetSelectedRows())
            {
                if (m_GridView.IsGroupRow(row))
                    continue;
                if (m_GridView.GetRow(row) is DPSignalViewModel signalVm)
                signals.Add(signalVm.Source);
            }

            if (!m_Callbacks.AddSignals(signals, m_cbConn.SelectedIndex, m_ckUseComment.Checked))
                return;

            if (bFocusNext)
            {
                int iOldFocus = m_GridView.FocusedRowHandle;
                m_GridView.FocusedRowHandle = -1;
                m_GridView.ClearSelection();
                if (iOldFocus < m_GridView.DataRowCount)
                {
                    m_GridView.FocusedRowHandle = iOldFocus + 1;
                    m_GridView.SelectRow(iOldFocus + 1);
                }
            }
        }

        /// <summary>
        /// Cancel hides the form instead of closing it, so the instance and its loaded state remain
        /// for the next Init.
        /// </summary>
        private void BtDone_Click(object sender, EventArgs e)
        {
            SaveOptions();
            this.Hide();
        }

        /// <summary>
        /// Closing by other means also persists the checkbox options.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            SaveOptions();
            base.OnClosing(e);
        }

        private void SaveOptions()
        {
            Profiler.WriteProfileBool(ProfileHeader, "HideEmptySlaves", m_ckHideEmptySlaves.Checked);
            Profiler.WriteProfileBool(ProfileHeader, "UseComment", m_ckUseComment.Checked);
        }

        //GridView
        private void GridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // Add needs at least one selected row and a focused row that is not a group row.
            m_btAdd.Enabled = (m_GridView.SelectedRowsCount > 0 && !m_GridView.IsGroupRow(m_GridView.FocusedRowHandle));
        }

        /// <summary>
        /// Inserts only when the double click lands on the focused data row and Add is enabled;
        /// focus is not advanced, and it returns to the grid.
        /// </summary>
        private void GridControl_DoubleClick(object sender, EventArgs e)
        {
            if (m_btAdd.Enabled == false)
                return;
            var hit = m_GridView.CalcHitInfo(m_Grid.PointToClient(Cursor.Position));
            if (hit.InRow == false)
                return;
            if (hit.RowHandle == m_GridView.FocusedRowHandle)
            {
                InsertIOsFromGrid(false);
                m_Grid.Focus();
            }
        }

        /// <summary>
        /// Draws only the Value column, centred: lime with the value when it is valid, red with "-"
        /// otherwise. The hidden text of an invalid value is exposed through the tooltip handler.
        /// </summary>
        private void GridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column != m_colValue)
                return;

            DPSignalViewModel signal = m_GridView.GetRow(e.RowHandle) as DPSignalViewModel;
            if (signal == null)
                return;

            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            if (signal.IsValueOk)
            {
                e.Appearance.BackColor = System.Drawing.Color.Lime;
                e.Appearance.ForeColor = System.Drawing.Color.Black;
                e.DisplayText = signal.Value;
            }
            else
            {
                e.Appearance.BackColor = System.Drawing.Color.Red;
                e.Appearance.ForeColor = System.Drawing.Color.Black;
                e.DisplayText = "-";
            }
        }

        /// <summary>
        /// The designer sets Custom SortMode and an ascending default sort on the Slot column, so
        /// rows are ordered with StringNumericComparer instead of plain string order.
        /// </summary>
        private void GridView_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
        {
            if (e.Column != m_colSlot)
                return;

            var addr1 = e.Value1 as string;
            var addr2 = e.Value2 as string;
            e.Result = StringNumericComparer.Compare(addr1, addr2);
            e.Handled = true;
        }

        /// <summary>
        /// Handles grid cells only. The info is recomputed when the hovered cell changes or when
        /// the controller switches between supplying a default tooltip (Info not null) and
        /// supplying none. In the Value column an invalid signal's Value replaces the default text,
        /// and the cached object is reused while that text is unchanged. For other columns the
        /// cache is cleared, so the controller's own info stays.
        /// </summary>
        private void Controller_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != m_Grid)
                return;
            DevExpress.XtraGrid.Views.Grid.GridView view = m_Grid.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);
            if (hi.InRowCell)
            {
                bool bSameCell = (m_iLastToolTipRow == hi.RowHandle && m_LastToolTipColumn == hi.Column);
                if (!bSameCell || m_bDefaultToolTip != (e.Info == null))
                {
                    m_LastToolTipColumn = hi.Column;
                    m_iLastToolTipRow = hi.RowHandle;
                    m_bDefaultToolTip = (e.Info == null);
                    string defaultToolTip = e.Info?.Text;
                    if (m_LastToolTipColumn == m_colValue)
                    {
                        DPSignalViewModel signal = view.GetRow(hi.RowHandle) as DPSignalViewModel;
                        string toolTip = defaultToolTip;
                        if (signal != null && !signal.IsValueOk)
                        {
                            toolTip = signal.Value;
                        }
                        if (!bSameCell || m_oLastToolTipInfo == null || m_oLastToolTipInfo.Text != toolTip)
                        {
                            m_oLastToolTipInfo = new DevExpress.Utils.ToolTipControlInfo(
                                new DevExpress.XtraGrid.GridToolTipInfo(view, new DevExpress.XtraGrid.Views.Base.CellToolTipInfo(hi.RowHandle, hi.Column, "Text")), toolTip ?? "");
                        }
                    }
                    else
                        m_oLastToolTipInfo = null;
                }
                if (m_oLastToolTipInfo != null)
                    e.Info = m_oLastToolTipInfo;
            }
        }

        /// <summary>
        /// Does nothing while the form is hidden. Otherwise the connection index and the first data
        /// row's module type form one GeneralRequest, which is added to the request list and
        /// answered through the PerformRequest cache. The resulting table is passed, wrapped in a
        /// one-element array, to the object[] overload. The poll interval is given in 100 ms units,
        /// so 250 means 25 seconds.
        /// </summary>
        public void PerformResponse(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int pollInterval100ms)
        {
            if (!Visible)
                return;

            byte[] addrtable = null;
            int adrMgntId = S7ProfibusAddressBrowser.GetDiagnoseTableIdForProvider(m_SnifferConfig.Connection.IpAddress, DpDiagDeviceType.DP, provider as IDiagnoseProvider3);
            // With no rows nothing is requested, but the interval is still set. A non-view-model
            // row 0 returns before the interval is set.
            if (m_GridView.DataRowCount > 0)
            {
                if (!(m_GridView.GetRow(0) is DPSignalViewModel nextSignal))
                    return;
                m_iSelectedConnection = m_cbConn.SelectedIndex;
                m_iSelectedModuleType = nextSignal.Source.ModuleType;

                DiagnoseRequest req = new DiagnoseRequest();
                req.RequestType = DiagnoseRequestType.GeneralRequest;
                req.Id = adrMgntId;
                req.Offset = m_iSelectedConnection;
                req.Size = m_iSelectedModuleType;
                requests.Add(req);

                addrtable = PerformRequest(provider as IDiagnoseProvider3, req);
                PerformResponse(new object[] {addrtable } );
            }
            pollInterval100ms = 250;
        }

        /// <summary>
        /// Only GeneralRequest is served. DoCommandEx runs once per Offset * 128 + Size key, and
        /// later calls return the cached array. A non-byte[] reply is stored as an empty array, so
        /// that key is never queried again. The index must stay within 0..255: Offset 1 with Size
        /// 127 gives 255, while Offset 2 would exceed the array.
        /// </summary>
        public byte[] PerformRequest(IDiagnoseProvider3 provider, DiagnoseRequest request)
        {
            if (request.RequestType != DiagnoseRequestType.GeneralRequest)
                return null;
            if (m_ADREntrys == null)
                m_ADREntrys = new byte[256][];

            int iIndex = request.Offset * 128 + request.Size; // get unique index
            if (m_ADREntrys[iIndex] == null)
            {
                object resp = provider.DoCommandEx(DiagCommandType.DPSnifferSlaveTablePollPrepare,
                    request);

                byte[] addrtable = resp as byte[];

                if (addrtable == null)
                    addrtable = new byte[0];
                m_ADREntrys[iIndex] = addrtable;
            }
            return m_ADREntrys[iIndex];
        }

        /// <summary>
        /// Preloads the same cache slot that PerformRequest uses, with a null table stored as
        /// empty. A later request with this key then returns the preloaded table without calling
        /// the provider.
        /// </summary>
        public void SetADREntlist(byte[] adrtable, int conNr, int moduleType)
        {
            if (adrtable == null)
                adrtable = new byte[0];
            if (m_ADREntrys == null)
                m_ADREntrys = new byte[256][];
            m_ADREntrys[conNr * 128 + moduleType] = adrtable;
        }

        /// <summary>
        /// Clicking the already checked item does nothing. Otherwise the language flips and is
        /// written to the config, so the next Init's comparison matches. The grid is rebuilt so the
        /// rows get the new address letters.
        /// </summary>
        private void ModelType_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem item)
            {
                if (item.Checked)
                    return;
                m_bEnglishAddresses = (item == m_miEnglish);
                m_miEnglish.Checked = m_bEnglishAddresses;
                m_miGerman.Checked = !m_bEnglishAddresses;
                m_SnifferConfig.m_oDPSnifferCfg.bEnglishAddresses = m_bEnglishAddresses;
                tree_AfterSelect(m_tree, new NodeEventArgs(m_tree.SelectedNode));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: sizes and texts come from the resources, and this method wires the
        /// grid, tree, tooltip and button events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPSnifferBrowser));
            this.m_splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.m_imgList = new System.Windows.Forms.ImageList(this.components);
            this.m_Grid = new DevExpress.XtraGrid.GridControl();
            this.m_contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_miEnglish = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miGerman = new System.Windows.Forms.ToolStripMenuItem();
            this.m_GridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colComment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colSlot = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.m_toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.m_cbDummyCpu = new System.Windows.Forms.ComboBox();
            this.m_cbConn = new System.Windows.Forms.ComboBox();
            this.m_lbCpu = new System.Windows.Forms.Label();
            this.m_lbConnnection = new System.Windows.Forms.Label();
            this.m_btCreateAdb = new System.Windows.Forms.Button();
            this.m_btAdd = new System.Windows.Forms.Button();
            this.m_btCancel = new System.Windows.Forms.Button();
            this.m_ckUseComment = new System.Windows.Forms.CheckBox();
            this.m_ckHideEmptySlaves = new System.Windows.Forms.CheckBox();
            this.m_lbSystem = new System.Windows.Forms.Label();
            this.m_cbSystem = new System.Windows.Forms.ComboBox();
            this.m_btDeleteAddr = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer1)).BeginInit();
            this.m_splitContainer1.Panel1.SuspendLayout();
            this.m_splitContainer1.Panel2.SuspendLayout();
            this.m_splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
            this.m_contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.m_splitContainer1, "splitContainer1");
            this.m_splitContainer1.Name = "splitContainer1";
            this.m_splitContainer1.Panel1.Controls.Add(this.m_tree);
            this.m_splitContainer1.Panel2.Controls.Add(this.m_Grid);
            // 
            // tree
            // 
            this.m_tree.AllowDrop = true;
            this.m_tree.BoxVisibility = Crownwood.DotNetMagic.Controls.LineBoxVisibility.Nowhere;
            resources.ApplyResources(this.m_tree, "tree");
            this.m_tree.FocusNode = null;
            this.m_tree.HideLineNodes = null;
            this.m_tree.HotBackColor = System.Drawing.Color.Empty;
            this.m_tree.HotForeColor = System.Drawing.Color.Empty;
            this.m_tree.HotTrack = false;
            this.m_tree.ImageIndex = 0;
            this.m_tree.ImageList = this.m_imgList;
            this.m_tree.LabelEdit = false;
            this.m_tree.LineVisibility = Crownwood.DotNetMagic.Controls.LineBoxVisibility.Nowhere;
            this.m_tree.Name = "tree";
            this.m_tree.SelectedImageIndex = 0;
            this.m_tree.SelectedNode = null;
            this.m_tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.m_tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.m_tree.SelectOnGotFocus = true;
            this.m_tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
            // 
            // imageList
            // 
            this.m_imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.m_imgList, "imageList");
            this.m_imgList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // grid
            // 
            this.m_Grid.ContextMenuStrip = this.m_contextMenu;
            resources.ApplyResources(this.m_Grid, "grid");
            this.m_Grid.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grid.EmbeddedNavigator.Anchor")));
            this.m_Grid.EmbeddedNavigator.Enabled = ((bool)(resources.GetObject("grid.EmbeddedNavigator.Enabled")));
            this.m_Grid.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grid.EmbeddedNavigator.ImeMode")));
            this.m_Grid.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("grid.EmbeddedNavigator.TextLocation")));
            this.m_Grid.EmbeddedNavigator.TextStringFormat = resources.GetString("grid.EmbeddedNavigator.TextStringFormat");
            this.m_Grid.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("grid.EmbeddedNavigator.ToolTipIconType")));
            this.m_Grid.MainView = this.m_GridView;
            this.m_Grid.Name = "grid";
            this.m_Grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_repositoryItemTextEdit1});
            this.m_Grid.ToolTipController = this.m_toolTipController;
            this.m_Grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_GridView});
            // 
            // contextMenu
            // 
            this.m_contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_miEnglish,
            this.m_miGerman});
            this.m_contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.m_contextMenu, "contextMenu");
            // 
            // miEnglish
            // 
            this.m_miEnglish.Name = "miEnglish";
            resources.ApplyResources(this.m_miEnglish, "miEnglish");
            this.m_miEnglish.Click += new System.EventHandler(this.ModelType_Click);
            // 
            // miGerman
            // 
            this.m_miGerman.Name = "miGerman";
            resources.ApplyResources(this.m_miGerman, "miGerman");
            this.m_miGerman.Click += new System.EventHandler(this.ModelType_Click);
            // 
            // gridView
            // 
            this.m_GridView.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
            this.m_GridView.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.ForeColor")));
            this.m_GridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this.m_GridView.Appearance.FocusedCell.Options.UseForeColor = true;
            this.m_GridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_colName,
            this.m_colAddress,
            this.m_colComment,
            this.m_colValue,
            this.m_colSlot});
            this.m_GridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.m_GridView.GridControl = this.m_Grid;
            this.m_GridView.GroupCount = 1;
            this.m_GridView.IndicatorWidth = 16;
            this.m_GridView.Name = "gridView";
            this.m_GridView.OptionsBehavior.AutoExpandAllGroups = true;
            this.m_GridView.OptionsBehavior.AutoPopulateColumns = false;
            this.m_GridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.m_GridView.OptionsBehavior.Editable = false;
            this.m_GridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.m_GridView.OptionsCustomization.AllowColumnMoving = false;
            this.m_GridView.OptionsCustomization.AllowFilter = false;
            this.m_GridView.OptionsDetail.EnableMasterViewMode = false;
            this.m_GridView.OptionsMenu.EnableColumnMenu = false;
            this.m_GridView.OptionsMenu.EnableFooterMenu = false;
            this.m_GridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.m_GridView.OptionsSelection.MultiSelect = true;
            this.m_GridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.m_GridView.OptionsView.ShowGroupPanel = false;
            this.m_GridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.m_colSlot, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.m_GridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GridView_CustomDrawCell);
            this.m_GridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.GridView_SelectionChanged);
            this.m_GridView.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.GridView_CustomColumnSort);
            this.m_GridView.DoubleClick += new System.EventHandler(this.GridControl_DoubleClick);
            // 
            // colName
            // 
            resources.ApplyResources(this.m_colName, "colName");
            this.m_colName.FieldName = "Name";
            this.m_colName.Name = "colName";
            // 
            // colAddress
            // 
            resources.ApplyResources(this.m_colAddress, "colAddress");
            this.m_colAddress.FieldName = "Address";
            this.m_colAddress.Name = "colAddress";
            // 
            // colComment
            // 
            resources.ApplyResources(this.m_colComment, "colComment");
            this.m_colComment.FieldName = "Comment";
            this.m_colComment.Name = "colComment";
            // 
            // colValue
            // 
            this.m_colValue.AppearanceCell.Options.UseTextOptions = true;
            this.m_colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.m_colValue, "colValue");
            this.m_colValue.FieldName = "Value";
            this.m_colValue.Name = "colValue";
            // 
            // colSlot
            // 
            resources.ApplyResources(this.m_colSlot, "colSlot");
            this.m_colSlot.FieldName = "Slot";
            this.m_colSlot.Name = "colSlot";
            this.m_colSlot.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.m_repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.m_repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
            this.m_repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
            this.m_repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
            this.m_repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
            this.m_repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // toolTipController
            // 
            this.m_toolTipController.InitialDelay = 1;
            this.m_toolTipController.ReshowDelay = 1;
            this.m_toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.m_toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.Controller_GetActiveObjectInfo);
            // 
            // cbDummyCpu
            // 
            resources.ApplyResources(this.m_cbDummyCpu, "cbDummyCpu");
            this.m_cbDummyCpu.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbDummyCpu.FormattingEnabled = true;
            this.m_cbDummyCpu.Name = "cbDummyCpu";
            // 
            // cbConn
            // 
            this.m_cbConn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbConn.FormattingEnabled = true;
            this.m_cbConn.Items.AddRange(new object[] {
            resources.GetString("cbConn.Items"),
            resources.GetString("cbConn.Items1")});
            resources.ApplyResources(this.m_cbConn, "cbConn");
            this.m_cbConn.Name = "cbConn";
            // 
            // lbCpu
            // 
            resources.ApplyResources(this.m_lbCpu, "lbCpu");
            this.m_lbCpu.Name = "lbCpu";
            // 
            // lbConn
            // 
            resources.ApplyResources(this.m_lbConnnection, "lbConn");
            this.m_lbConnnection.Name = "lbConn";
            // 
            // btCreateAdb
            // 
            resources.ApplyResources(this.m_btCreateAdb, "btCreateAdb");
            this.m_btCreateAdb.Name = "btCreateAdb";
            this.m_btCreateAdb.UseVisualStyleBackColor = true;
            this.m_btCreateAdb.Click += new System.EventHandler(this.OnBtnCreate);
            // 
            // btAdd
            // 
            resources.ApplyResources(this.m_btAdd, "btAdd");
            this.m_btAdd.Name = "btAdd";
            this.m_btAdd.UseVisualStyleBackColor = true;
            this.m_btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.m_btCancel, "btCancel");
            this.m_btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btCancel.Name = "btCancel";
            this.m_btCancel.UseVisualStyleBackColor = true;
            this.m_btCancel.Click += new System.EventHandler(this.BtDone_Click);
            // 
            // ckUseComment
            // 
            resources.ApplyResources(this.m_ckUseComment, "ckUseComment");
            this.m_ckUseComment.Name = "ckUseComment";
            // 
            // ckHideEmptySlaves
            // 
            resources.ApplyResources(this.m_ckHideEmptySlaves, "ckHideEmptySlaves");
            this.m_ckHideEmptySlaves.Name = "ckHideEmptySlaves";
            this.m_ckHideEmptySlaves.CheckedChanged += new System.EventHandler(this.OnHideEmptySlavesChanged);
            // 
            // lbSystem
            // 
            resources.ApplyResources(this.m_lbSystem, "lbSystem");
            this.m_lbSystem.Name = "lbSystem";
            // 
            // cbSystem
            // 
            resources.ApplyResources(this.m_cbSystem, "cbSystem");
            this.m_cbSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbSystem.FormattingEnabled = true;
            this.m_cbSystem.Name = "cbSystem";
            this.m_cbSystem.SelectedIndexChanged += new System.EventHandler(this.OnSystemSelected);
            // 
            // btDeleteAddr
            // 
            resources.ApplyResources(this.m_btDeleteAddr, "btDeleteAddr");
            this.m_btDeleteAddr.Name = "btDeleteAddr";
            this.m_btDeleteAddr.Click += new System.EventHandler(this.BtnDeleteAddr_Click);
            // 
            // DPSnifferBrowser
            // 
            this.AcceptButton = this.m_btAdd;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btCancel;
            this.Controls.Add(this.m_btDeleteAddr);
            this.Controls.Add(this.m_lbSystem);
            this.Controls.Add(this.m_cbSystem);
            this.Controls.Add(this.m_ckHideEmptySlaves);
            this.Controls.Add(this.m_ckUseComment);
            this.Controls.Add(this.m_btCancel);
            this.Controls.Add(this.m_btAdd);
            this.Controls.Add(this.m_btCreateAdb);
            this.Controls.Add(this.m_lbConnnection);
            this.Controls.Add(this.m_lbCpu);
            this.Controls.Add(this.m_cbConn);
            this.Controls.Add(this.m_cbDummyCpu);
            this.Controls.Add(this.m_splitContainer1);
            this.Name = "DPSnifferBrowser";
            this.m_splitContainer1.Panel1.ResumeLayout(false);
            this.m_splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer1)).EndInit();
            this.m_splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
            this.m_contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_GridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// One grid row per Module, bound by the columns' FieldName values. The address letters are
        /// swapped once, at construction: English turns every 'E' into 'I' and every 'A' into 'Q',
        /// and German does the reverse. Example: "E 1.0" shows as "I 1.0". The value starts as the
        /// localized "NotConnected" and is marked invalid.
        /// </summary>
        private class DPSignalViewModel
        {
            private readonly Module source;
            private readonly string localizedAddress;
            private string currentVal;
            private bool bValOk;
            public DPSignalViewModel(Module module, bool bEnglish)
            {
                source = module;
                localizedAddress = module.IoAddress;
                if (bEnglish) //swap
                {
                    localizedAddress = localizedAddress.Replace('E', 'I');
                    localizedAddress = localizedAddress.Replace('A', 'Q');
                }
                else
                {
                    localizedAddress = localizedAddress.Replace('I', 'E');
                    localizedAddress = localizedAddress.Replace('Q', 'A');
                }
                currentVal = LocalizedStrings.Get("NotConnected");
                bValOk = false;
            }

            public Module Source
            {
                get { return source; }
            }

            public string Slot
            {
                get { return source.HardwareId; }
            }

            public string Name
            {
                get { return source.SymbolicAddress; }
            }
            public string Comment
            {
                get { return source.Comment; }
            }
            public string Address
            {
                get { return localizedAddress; }
            }
            public string Value
            {
                get { return currentVal; }
            }
            public bool IsValueOk
            {
                get { return bValOk; }
            }
            /// <summary>
            /// Stores the new pair and returns true only when the text or the flag differs from the
            /// current state; otherwise it returns false and changes nothing.
            /// </summary>
            public bool UpdateCurrentValue(string val, bool bOk)
            {
                if (val != currentVal || bOk != bValOk)
                {
                    currentVal = val;
                    bValOk = bOk;
                    return true;
                }
                return false;
            }
        }
    }
}
