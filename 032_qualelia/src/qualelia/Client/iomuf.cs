/*
 * Lists the processors on a selected link in a grid and creates addressbooks for them. The
 * constructor chooses the communication object and device from useCCP and collects the links found
 * on bus ids 0–7 into both m_links and the combo box. Selecting a link runs iomd, which picks a
 * mode from the link's version string, builds one SdcProcInfo row per channel and rebinds the
 * grid. Create takes one of two paths. In one mode it hands the device settings to iomhm. In the
 * other it joins the short names of the rows marked for reload and runs them through the iomue
 * progress dialog. Both paths then refresh m_comm and rebuild the grid. The macro-filter and
 * timeout settings are read from the profile on open and written back on Close.
 */
namespace qualelia.Client
{
	using qualelia.Utility;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using qualelia.Data;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Drawing;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraGrid.Columns;
    using qualelia.Controls;
    using DevExpress.XtraGrid.Views.Base;
    using qualelia.Plugins;
    using qualelia.Diagnostics;

    internal class iomuf : System.Windows.Forms.Form
    {
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colBGT;
        private DevExpress.XtraGrid.Columns.GridColumn colPN;
        private DevExpress.XtraGrid.Columns.GridColumn colAddressbook;
        private DevExpress.XtraGrid.Columns.GridColumn colDate;
        private DevExpress.XtraGrid.Columns.GridColumn colReload;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
        private System.Windows.Forms.Button btCreate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbLinks;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.CheckBox ckMacroFilter;
        private System.Windows.Forms.Label lbMode;
        protected System.Windows.Forms.NumericUpDown spTimeout;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private iocagx m_client = null;
        private iocbcj m_cfc = null;
        private List<ioczp> m_links = null;
        private iocbca m_comm;
        private bool m_hala;
        private bool m_useCCP;

        private List<SdcProcInfo> m_procs;

        public iomuf(iocagx client, bool useCCP)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_client = client;
            m_useCCP = useCCP;
            m_hala = false;
            // m_comm serves both the per-channel lookups in ioma and the refresh after each
            // create.
            m_comm = m_useCCP ? (iocbca)iomus.ioma : iomur.ioma;
            IoConfiguration.PhysId id = useCCP ? iocbbk.ioca(IoConfiguration.PcInterfaceType.Hala_CFC_Capture, 0) : iocbbk.ioca(IoConfiguration.PcInterfaceType.Hala_CFC_PDA, 0);
            m_cfc = client.iocf(id) as iocbcj;

            m_links = new List<ioczp>(8);
            // Links and combo items are added together and null links are skipped, so a combo
            // index always addresses the same entry in m_links.
            for (int busId = 0; busId < 8; busId++)
            {
                ioczp l = m_cfc.ioca(busId);
                if (l != null)
                {
                    m_links.Add(l);
                    cbLinks.Items.Add(((iocarf)l).iocax.ioccz);
                }
            }
            // The handler is attached before index 0 is selected, so that selection already runs
            // iomd and fills the grid.
            cbLinks.SelectedIndexChanged += new EventHandler(OnSelectedChanged);
            if (cbLinks.Items.Count > 0)
            {
                cbLinks.SelectedIndex = 0;
                cbLinks.Text = cbLinks.SelectedItem.ToString();
            }
            // Covers the case with no links, where iomd never runs and Create must stay disabled.
            iome();
            // Commits each checkbox click at once (see OnEditValueChanged) so the Create button
            // follows the Reload marks.
            repositoryItemCheckEdit1.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
            ckMacroFilter.Checked = Profiler.ReadProfileBool("CFC", "MacroFilter", true);
            spTimeout.Value = Profiler.ReadProfileInt("CFC", "Timeout", 10);
        }

        /// <summary>
        ///		Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomuf));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colBGT = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPN = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAddressbook = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colReload = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.btCreate = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbLinks = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ckMacroFilter = new System.Windows.Forms.CheckBox();
            this.lbMode = new System.Windows.Forms.Label();
            this.spTimeout = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit1,
            this.repositoryItemDateEdit1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colBGT,
            this.colPN,
            this.colAddressbook,
            this.colDate,
            this.colReload});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.GroupCount = 1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colBGT, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView1.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnRowStyle);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnCellValueChanged);
            this.gridView1.MouseUp += new MouseEventHandler(this.OnMouseUp);
            // 
            // colBGT
            // 
            resources.ApplyResources(this.colBGT, "colBGT");
            this.colBGT.FieldName = "BgtName";
            this.colBGT.Name = "colBGT";
            this.colBGT.OptionsColumn.AllowEdit = false;
            this.colBGT.OptionsColumn.ReadOnly = true;
            // 
            // colPN
            // 
            resources.ApplyResources(this.colPN, "colPN");
            this.colPN.FieldName = "ProcName";
            this.colPN.Name = "colPN";
            this.colPN.OptionsColumn.AllowEdit = false;
            this.colPN.OptionsColumn.ReadOnly = true;
            // 
            // colAddressbook
            // 
            resources.ApplyResources(this.colAddressbook, "colAddressbook");
            this.colAddressbook.FieldName = "Addressbook";
            this.colAddressbook.Name = "colAddressbook";
            this.colAddressbook.OptionsColumn.AllowEdit = false;
            this.colAddressbook.OptionsColumn.ReadOnly = true;
            // 
            // colDate
            // 
            resources.ApplyResources(this.colDate, "colDate");
            this.colDate.ColumnEdit = this.repositoryItemTextEdit1;
            this.colDate.FieldName = "DateTimeModified";
            this.colDate.Name = "colDate";
            this.colDate.OptionsColumn.AllowEdit = false;
            this.colDate.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colReload
            // 
            resources.ApplyResources(this.colReload, "colReload");
            this.colReload.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colReload.FieldName = "Reload";
            this.colReload.Name = "colReload";
            this.colReload.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.FullFocusRect = true;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // repositoryItemDateEdit1
            // 
            resources.ApplyResources(this.repositoryItemDateEdit1, "repositoryItemDateEdit1");
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            // 
            // btCreate
            // 
            resources.ApplyResources(this.btCreate, "btCreate");
            this.btCreate.Name = "btCreate";
            this.btCreate.Click += new System.EventHandler(this.OnCreateAddressbook);
            // 
            // btClose
            // 
            resources.ApplyResources(this.btClose, "btClose");
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btClose.Name = "btClose";
            this.btClose.Click += new System.EventHandler(this.OnClose);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbLinks
            // 
            this.cbLinks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbLinks, "cbLinks");
            this.cbLinks.Name = "cbLinks";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ckMacroFilter
            // 
            resources.ApplyResources(this.ckMacroFilter, "ckMacroFilter");
            this.ckMacroFilter.Name = "ckMacroFilter";
            // 
            // lbMode
            // 
            resources.ApplyResources(this.lbMode, "lbMode");
            this.lbMode.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbMode.Name = "lbMode";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this.spTimeout, "spTimeout");
            this.spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spTimeout.Name = "spTimeout";
            this.spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // iomuf
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.Controls.Add(this.spTimeout);
            this.Controls.Add(this.lbMode);
            this.Controls.Add(this.ckMacroFilter);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.cbLinks);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.btCreate);
            this.Name = "CFCAddressbookForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void OnClose(object sender, System.EventArgs e)
        {
			// Settings are saved only through this handler. Because btClose is the CancelButton,
			// pressing Escape also comes here.
			qualelia.Utility.Profiler.WriteProfileBool("CFC", "MacroFilter", ckMacroFilter.Checked);
			qualelia.Utility.Profiler.WriteProfileInt("CFC", "Timeout", Convert.ToInt32(spTimeout.Value));
			DialogResult = DialogResult.OK;
        }

        private void OnCreateAddressbook(object sender, System.EventArgs e)
        {
            // m_hala is set by iomd from the selected link's version string.
            if (m_hala)
                CreateAddressbook_FF();
            else
                CreateAddressbooks();
        }

        private void CreateAddressbook_FF()
        {
            AddressbookArgs args = new AddressbookArgs((int)((iocarg)m_cfc).iocb);
            args.Settings = m_cfc.ioca;
            iomjp.ape.iomhm(args);

            // Refreshes the communication state for the device and rebuilds the grid, so new
            // addressbook names and dates appear.
            m_comm.ioiv(true);
            m_comm.ioca(m_cfc);
            iomd();
        }

        private void CreateAddressbooks()
        {
            ArrayList freshlyCreated = new ArrayList();
            System.Text.StringBuilder procs = new System.Text.StringBuilder();
            List<SdcProcInfo> sortedInfos = new List<SdcProcInfo>(m_procs);
            // Sorting uses SdcProcInfo.CompareTo, which puts channels whose type ends in 1 first
            // and then orders by ShortName.
            sortedInfos.Sort();
            foreach (SdcProcInfo info in sortedInfos)
            {
                if (info.Reload)
                {
                    bool found = false;
                    // Rows that share a FullName contribute only once, and the first row in sort
                    // order wins.
                    foreach (SdcProcInfo inf in freshlyCreated)
                        if (inf.FullName == info.FullName)
                        {
                            found = true;
                            break;
                        }
                    if (!found)
                    {
                        // Short names are joined with semicolons. For example, reload rows "P11"
                        // and "P21" give "P11;P21".
                        if (procs.Length == 0)
                            procs.Append(info.ShortName);
                        else
                            procs.Append(";" + info.ShortName);
                        freshlyCreated.Add(info);
                    }
                }
            }
            string procString = procs.ToString();
            // An empty list means no row is marked for reload, so the user is told and nothing is
            // started.
            if (procString.Length == 0)
            {
                MessageBox.Show(this, global::iomf.ioma("ErrNoCpusSelected"), Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // If this check fails, the method returns without a message.
            if (!iomjp.ape.iomha())
                return;
            try
            {
                IDiagnoseProvider2 provider = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
                if (provider == null)
                    return;
                // Safe to use for m_links because combo items and links share indices.
                int index = cbLinks.SelectedIndex;
                iomue dlg = new iomue(new CFCCreateAddressbookArgs()
                {
                    Id = (int)((iocarf)m_links[index]).ioca,
                    BgtName = m_links[index].ioca,
                    BgName = m_links[index].iocb,
                    PartnerName = m_links[index].iocc,
                    SoftwareVersion = m_links[index].iocd,
                    ProcessorList = procString,
                    MacroFilter = ckMacroFilter.Checked,
                    Timeout = Convert.ToInt32(spTimeout.Value)
                }, provider);
                // Blocks until the worker completes. Afterwards, the dialog's Exception holds any
                // failure reported through Completed.
                dlg.ShowDialog(this);
                if (dlg.Exception != null)
                {
                    MessageBox.Show(this, dlg.Exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                // The refresh runs even after a reported failure, so partly created addressbooks
                // also show up.
                m_comm.ioiv(true);
                m_comm.ioca(m_cfc);
                iomd();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void OnSelectedChanged(object sender, System.EventArgs e)
        {
            iomd();
        }

        private void iomd()
        {
            // This is an ordinary string comparison. For example, "V510" sorts before "V600" and
            // selects the m_hala mode, while "V610" selects CFC mode.
            m_hala = m_links[cbLinks.SelectedIndex].iocd.CompareTo("V600") < 0;
            lbMode.Text = global::iomf.ioma(m_hala ? "StrModeStruc" : "StrModeCFC");

            // The link's ioih selects its channel list from the device, and each channel becomes
            // one row.
            m_procs = ioma(m_cfc.iocb[m_links[cbLinks.SelectedIndex].ioih]);
            gridControl1.DataSource = m_procs;
            gridView1.LayoutChanged();
            gridView1.ExpandAllGroups();
            // The Reload marks are used only by CreateAddressbooks, so the column is hidden in
            // m_hala mode.
            colReload.Visible = !m_hala;
            iome();
        }

        private void iome()
        {
            bool enableCreate = false;
            // With no link selected, Create stays disabled. In m_hala mode it is always enabled;
            // otherwise at least one row must be marked for reload.
            if (cbLinks.SelectedIndex >= 0)
            {
                if (m_hala)
                    enableCreate = true;
                else if (m_procs != null)
                {
                    foreach (SdcProcInfo info in m_procs)
                        if (info.Reload)
                        {
                            enableCreate = true;
                            break;
                        }
                }
            }
            btCreate.Enabled = enableCreate;
        }

        private List<SdcProcInfo> ioma(List<IoConfiguration.CSDChannel> channels)
        {
            List<SdcProcInfo> infos = new List<SdcProcInfo>(channels.Count);
            foreach (IoConfiguration.CSDChannel csd in channels)
            {
                // A null result leaves the row without an addressbook and marks it for reload (see
                // SdcProcInfo).
                iocbcb cpu = m_comm.ioca(csd.ShortName);
                infos.Add(new SdcProcInfo(csd, cpu));
            }
            return infos;
        }

        protected void OnMouseUp(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;
            if (e.Button != MouseButtons.Left)
                return;
            // Clicks are ignored while the cursor shows something other than the default, such as
            // a wait cursor.
            if (Cursor.Current != Cursors.Default)
                return;
            GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y));
            // A left click on the Reload column header copies the focused row's Reload value to
            // every data row below it. For example, with row 2 of 5 focused and true, rows 3 and 4
            // become true while rows 0–2 are left unchanged.
            if (info.InColumn)
            {
                GridColumn column = info.Column;
                if (column != colReload)
                    return;
                int currentRow = view.FocusedRowHandle;
                // int.MinValue means no row is focused. New-item and group rows have no Reload
                // value to copy.
                if (currentRow == int.MinValue || view.IsNewItemRow(currentRow) ||
                        view.IsGroupRow(currentRow))
                    return;
                object source = view.GetRowCellValue(currentRow, column);
                // BeginUpdate and EndUpdate batch the changes into a single repaint.
                view.BeginUpdate();
                for (int rowHandle = currentRow + 1; rowHandle < view.DataRowCount; ++rowHandle)
                {
                    if (!view.IsNewItemRow(rowHandle))
                        view.SetRowCellValue(rowHandle, column, source);
                }
                view.EndUpdate();
            }
        }

        private void OnRowStyle(object sender, RowStyleEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;
            // The focused row keeps the grid's normal focus style.
            if (view.FocusedRowHandle == e.RowHandle || view.IsNewItemRow(e.RowHandle))
                return;
            SdcProcInfo info = view.GetRow(e.RowHandle) as SdcProcInfo;
            if (info == null)
                return;
            // Rows without an addressbook are highlighted in yellow.
            if (info.Addressbook.Length == 0)
                e.Appearance.BackColor = Color.Yellow;
        }

        private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Only changes to Reload can change whether Create is enabled.
            if (e.Column != colReload)
                return;
            iome();
        }

        private void OnEditValueChanged(object sender, System.EventArgs e)
        {
            DevExpress.XtraEditors.CheckEdit editor = sender as DevExpress.XtraEditors.CheckEdit;
            if (editor == null)
                return;
            // Marking the editor modified and closing it posts the value straight away. This
            // raises CellValueChanged without the user leaving the cell.
            editor.IsModified = true;
            gridView1.CloseEditor();
        }

        /// <summary>
        /// Grid row for one channel. Its getters are the FieldNames that the grid columns bind to.
        /// </summary>
        private class SdcProcInfo : IComparable<SdcProcInfo>
        {
            #region private variables
            private string bgtName;
            private string procName;
            private string shortName;
            private string fullName;
            private string addressbook;
            private DateTime date;
            private bool reload;
            #endregion

            #region Constructor
            public SdcProcInfo(IoConfiguration.CSDChannel channel, iocbcb cpu)
            {
                bgtName = channel.BgtName;
                // Display name in the form "ProcName (ShortName)".
                procName = channel.ProcName + " (" + channel.ShortName + ")";
                // The numeric channel type is appended, so shortName always has at least one
                // character for IsNewChannel to test. For example, "P1" with type 1 becomes "P11".
                shortName = channel.ShortName + ((int)channel.ChannelType).ToString();
                fullName = channel.FullName;

                if (cpu == null)
                {
                    addressbook = "";
                    // A channel without an addressbook shows the current time and starts marked
                    // for reload.
                    date = DateTime.Now;
                    reload = true;
                }
                else
                {
                    // Only the file-name part of the device's path is shown.
                    addressbook = Path.GetFileName(cpu.ioca);
                    date = cpu.iocb.ToLocalTime();
                    reload = false;
                }
            }
            #endregion

            #region access to private variables
            public string BgtName { get { return bgtName; } }
            public string ProcName { get { return procName; } }
            public string ShortName { get { return shortName; } }
            public string FullName { get { return fullName; } }
            /// <summary>
            /// Tests the last digit of the appended type number, so a type of 1 gives true.
            /// </summary>
            public bool IsNewChannel { get { return shortName[shortName.Length-1] == '1'; } }
            public string Addressbook { get { return addressbook; } }
            public DateTime DateModified { get { return date; } }
            /// <summary>
            /// "g" is the short date plus short time pattern of the current culture.
            /// </summary>
            public string DateTimeModified { get { return date.ToString("g"); } }
            public bool Reload { get { return reload; } set { reload = value; } }
            #endregion

            #region IComparable<SdcProcInfo> Members

            /// <summary>
            /// Returns a negative value when only this channel is new, so new channels sort first;
            /// otherwise the order falls back to comparing ShortName.
            /// </summary>
            public int CompareTo(SdcProcInfo other)
            {
                if (IsNewChannel != other.IsNewChannel)
                {
                    if (IsNewChannel)
                        return -1;
                    return 1;
                }
                return ShortName.CompareTo(other.ShortName);
            }

            #endregion
        }
    }
}
