using System;
using qualelia.Server.Archiver;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls.Tree;
namespace cytaRio
{
    class ArchiverMeasuringLocationsCtrl : System.Windows.Forms.UserControl, ibagl, iomeg
    {
        private System.Windows.Forms.Button btBrowse;
        private System.Windows.Forms.TextBox tbDir;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown spDays;
        private System.Windows.Forms.NumericUpDown spQuota;
        private DevExpress.XtraGrid.GridControl xrefGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView xrefView;
        private DevExpress.XtraGrid.Columns.GridColumn colSignal;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colMl;
        private DevExpress.XtraGrid.Columns.GridColumn colProfile;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colNrMls;
        private System.Windows.Forms.ContextMenuStrip xrefContextMenu;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private DevExpress.XtraGrid.Columns.GridColumn colId;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.CheckBox ckMaxEntryCoils;
        private System.Windows.Forms.NumericUpDown spMaxEntryCoils;
        private System.Windows.Forms.NumericUpDown spMaxEntryCoilsKeepOld;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// access to the MLManager
        /// </summary>
        protected ibagr mlManager;
        /// <summary>
        /// access to the QDR level configuration
        /// </summary>
        protected QdrLevelConfiguration qdrLevel;
        /// <summary>
        /// binding source object for grid
        /// </summary>
        private ibajn xrefSource;


        public static bool ReloadXref = false;

        private bool isLocalServer;
        private ibaau serverAccess;
        private string serverName;
        private bool tbDirUpdating;

        /// <summary> 
        /// constructor
        /// </summary>
        public ArchiverMeasuringLocationsCtrl()
        {
            InitializeComponent();
            xrefSource = new ibajn();
            xrefGrid.DataSource = xrefSource.azs;
            ReloadXref = true;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverMeasuringLocationsCtrl));
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition2 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.colNrMls = new DevExpress.XtraGrid.Columns.GridColumn();
            btBrowse = new System.Windows.Forms.Button();
            tbDir = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            spDays = new System.Windows.Forms.NumericUpDown();
            this.spQuota = new System.Windows.Forms.NumericUpDown();
            this.xrefGrid = new DevExpress.XtraGrid.GridControl();
            this.xrefContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xrefView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSignal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colMl = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.colProfile = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ckMaxEntryCoils = new System.Windows.Forms.CheckBox();
            this.spMaxEntryCoils = new System.Windows.Forms.NumericUpDown();
            this.spMaxEntryCoilsKeepOld = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(spDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spQuota)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrefGrid)).BeginInit();
            this.xrefContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xrefView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxEntryCoils)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxEntryCoilsKeepOld)).BeginInit();
            this.SuspendLayout();
            // 
            // colNrMls
            // 
            resources.ApplyResources(this.colNrMls, "colNrMls");
            this.colNrMls.FieldName = "NrMls";
            this.colNrMls.Name = "colNrMls";
            // 
            // btBrowse
            // 
            resources.ApplyResources(btBrowse, "btBrowse");
            btBrowse.Name = "btBrowse";
            btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
            // 
            // tbDir
            // 
            resources.ApplyResources(tbDir, "tbDir");
            tbDir.Name = "tbDir";
            tbDir.TextChanged += new System.EventHandler(this.tbDir_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";

            // 
            // spDays
            // 
            resources.ApplyResources(spDays, "spDays");
            spDays.Maximum = new decimal(new int[] {30,0,0,0});
            spDays.Minimum = new decimal(new int[] {1,0,0,0});
            spDays.Name = "spDays";
            spDays.Value = new decimal(new int[] {1,0,0,0});
            // 
            // spQuota
            // 
            resources.ApplyResources(this.spQuota, "spQuota");
            this.spQuota.Maximum = new decimal(new int[] {999999,0,0,0});
            this.spQuota.Minimum = new decimal(new int[] {100,0,0,0});
            this.spQuota.Name = "spQuota";
            this.spQuota.Value = new decimal(new int[] {100,0,0,0});

            // 
            // xrefGrid
            // 
            resources.ApplyResources(this.xrefGrid, "xrefGrid");
            this.xrefGrid.ContextMenuStrip = this.xrefContextMenu;
            this.xrefGrid.MainView = this.xrefView;
            this.xrefGrid.Name = "xrefGrid";
            this.xrefGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemMemoEdit1});
            this.xrefGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.xrefView});
            // 
            // xrefContextMenu
            // 
            this.xrefContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem});
            this.xrefContextMenu.Name = "xrefContextMenu";
            resources.ApplyResources(this.xrefContextMenu, "xrefContextMenu");
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // xrefView
            // 
            this.xrefView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colId,
            this.colSignal,
            this.colMl,
            this.colProfile,
            this.colNrMls});
            this.xrefView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            styleFormatCondition1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("resource.BackColor")));
            styleFormatCondition1.Appearance.Options.UseBackColor = true;
            styleFormatCondition1.ApplyToRow = true;
            styleFormatCondition1.Column = this.colNrMls;
            styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition1.Value1 = 1;
            styleFormatCondition2.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("resource.BackColor1")));
            styleFormatCondition2.Appearance.Options.UseBackColor = true;
            styleFormatCondition2.ApplyToRow = true;
            styleFormatCondition2.Column = this.colNrMls;
            styleFormatCondition2.Condition = DevExpress.XtraGrid.FormatConditionEnum.Greater;
            styleFormatCondition2.Value1 = 1;
            this.xrefView.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1,
            styleFormatCondition2});
            this.xrefView.GridControl = this.xrefGrid;
            this.xrefView.Name = "xrefView";
            this.xrefView.OptionsBehavior.AutoPopulateColumns = false;
            this.xrefView.OptionsBehavior.Editable = false;
            this.xrefView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            this.xrefView.OptionsCustomization.AllowColumnMoving = false;
            this.xrefView.OptionsCustomization.AllowFilter = false;
            this.xrefView.OptionsCustomization.AllowGroup = false;
            this.xrefView.OptionsDetail.EnableMasterViewMode = false;
            this.xrefView.OptionsMenu.EnableColumnMenu = false;
            this.xrefView.OptionsMenu.EnableFooterMenu = false;
            this.xrefView.OptionsMenu.EnableGroupPanelMenu = false;
            this.xrefView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xrefView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.xrefView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.xrefView.OptionsSelection.UseIndicatorForSelection = false;
            this.xrefView.OptionsView.RowAutoHeight = true;
            this.xrefView.OptionsView.ShowGroupPanel = false;
            this.xrefView.OptionsView.ShowIndicator = false;
            this.xrefView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colId, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.xrefView.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.xrefView_CustomColumnSort);
            // 
            // colId
            // 
            resources.ApplyResources(this.colId, "colId");
            this.colId.FieldName = "Id";
            this.colId.Name = "colId";
            this.colId.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // colSignal
            // 
            resources.ApplyResources(this.colSignal, "colSignal");
            this.colSignal.ColumnEdit = this.repositoryItemTextEdit1;
            this.colSignal.FieldName = "Name";
            this.colSignal.Name = "colSignal";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colMl
            // 
            resources.ApplyResources(this.colMl, "colMl");
            this.colMl.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colMl.FieldName = "Ml";
            this.colMl.Name = "colMl";
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // colProfile
            // 
            resources.ApplyResources(this.colProfile, "colProfile");
            this.colProfile.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colProfile.FieldName = "Profile";
            this.colProfile.Name = "colProfile";
            // 
            // ckMaxEntryCoils
            // 
            resources.ApplyResources(this.ckMaxEntryCoils, "ckMaxEntryCoils");
            this.ckMaxEntryCoils.Name = "ckMaxEntryCoils";
            this.ckMaxEntryCoils.UseVisualStyleBackColor = true;
            this.ckMaxEntryCoils.CheckedChanged += new System.EventHandler(this.ckMaxEntryCoils_CheckedChanged);
            // 
            // spMaxEntryCoils
            // 
            resources.ApplyResources(this.spMaxEntryCoils, "spMaxEntryCoils");
            this.spMaxEntryCoils.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.spMaxEntryCoils.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.spMaxEntryCoils.Name = "spMaxEntryCoils";
            this.spMaxEntryCoils.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // spMaxEntryCoilsKeepOld
            // 
            resources.ApplyResources(this.spMaxEntryCoilsKeepOld, "spMaxEntryCoilsKeepOld");
            this.spMaxEntryCoilsKeepOld.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.spMaxEntryCoilsKeepOld.Name = "spMaxEntryCoilsKeepOld";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // ArchiverMeasuringLocationsCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spMaxEntryCoils);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.spMaxEntryCoilsKeepOld);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.ckMaxEntryCoils);
            this.Controls.Add(this.xrefGrid);
            this.Controls.Add(label5);
            this.Controls.Add(spDays);
            this.Controls.Add(this.spQuota);
            this.Controls.Add(label4);
            this.Controls.Add(btBrowse);
            this.Controls.Add(tbDir);
            this.Controls.Add(label1);
            this.Controls.Add(label3);
            this.Controls.Add(label2);
            this.Name = "ArchiverMeasuringLocationsCtrl";
            ((System.ComponentModel.ISupportInitialize)(spDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spQuota)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrefGrid)).EndInit();
            this.xrefContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xrefView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxEntryCoils)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxEntryCoilsKeepOld)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public void iomax(object data)
        {
            ibagr manager = data as ibagr;
            mlManager = manager;
            qdrLevel = manager.ibab.QdrLevel;
            tbDir.Text = qdrLevel.ECBaseDirectory;
            spDays.Value = qdrLevel.ECDaysToKeep;
            spQuota.Value = qdrLevel.ECQuota;
            ckMaxEntryCoils.Checked = qdrLevel.MaxEntryCoils > 0;
            spMaxEntryCoils.Value = Math.Max(spMaxEntryCoils.Minimum, Math.Min(spMaxEntryCoils.Maximum, (decimal)Math.Abs(qdrLevel.MaxEntryCoils)));
            spMaxEntryCoilsKeepOld.Value = Math.Max(spMaxEntryCoilsKeepOld.Minimum, Math.Min(spMaxEntryCoilsKeepOld.Maximum, (decimal)Math.Abs(qdrLevel.MaxEntryCoilsKeepOld)));
            spMaxEntryCoilsKeepOld.Enabled = spMaxEntryCoils.Enabled = ckMaxEntryCoils.Checked;
            if (ReloadXref)
            {
                xrefSource.ibaa(manager.amk, qdrLevel);
                xrefGrid.DataSource = xrefSource.azs;
                colId.BestFit();
                ReloadXref = false;
            }
        }

        public void iomay()
        {
            if (qdrLevel.Locked)
                return;
            qdrLevel.ECBaseDirectory = tbDir.Text;
            qdrLevel.ECDaysToKeep = Convert.ToInt32(spDays.Value);
            qdrLevel.ECQuota = Convert.ToInt32(spQuota.Value);
            qdrLevel.MaxEntryCoils = Convert.ToInt32(spMaxEntryCoils.Value);
            qdrLevel.MaxEntryCoilsKeepOld = Convert.ToInt32(spMaxEntryCoilsKeepOld.Value);
            if (!ckMaxEntryCoils.Checked)
                qdrLevel.MaxEntryCoils *= -1;
        }

        public void ibaby()
        {
            Enabled = !qdrLevel.Locked;
        }

        public ibaau ibaa
        {
            set
            {
                serverAccess = value;
                isLocalServer = false;
                try
                {
                    string name = value.ServerName;
                    serverName = name;
                    isLocalServer = value.IsLocalhost();
                }
                catch (Exception)
                {
                    serverName = value.ServerName;
                }
                if (isLocalServer)
                    global::qualelia.Utility.Win32.WindowsAPI.SHAutoComplete(tbDir.Handle, global::qualelia.Utility.Win32.SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
            }
        }

        private void btBrowse_Click(object sender, EventArgs e)
        {
            tbDir.Text = BrowseFolder(tbDir.Text);
        }

        private string BrowseFolder(string path)
        {
            ibagn mainForm = ibagn.Instance;
            string result = path;
            try
            {
                if (isLocalServer)
                {
                    global::qualelia.View.Utility.FolderBrowserDialogEx folderDlg = new global::qualelia.View.Utility.FolderBrowserDialogEx();
                    folderDlg.ShowNewFolderButton = true;
                    folderDlg.SelectedPath = path;
                    if (folderDlg.ShowDialog(mainForm) == System.Windows.Forms.DialogResult.OK)
                        result = global::qualelia.Utility.Shares.PathToUnc(folderDlg.SelectedPath, false);
                    folderDlg.Dispose();
                }
                else
                {
                    global::qualelia.IPdaServerManager2 serverManager = mainForm.Server;
                    ServerPathBrowser serverDlg = new ServerPathBrowser(serverManager);
                    serverDlg.iomb = true;
                    serverDlg.ioma = false;
                    serverDlg.ioma = path;
                    if (serverDlg.ShowDialog(mainForm) == System.Windows.Forms.DialogResult.OK)
                        result = serverDlg.ioma;
                    serverDlg.Dispose();
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        private void xrefView_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
        {
            if (e.Column != colId)
                return;
            int diff = e.ListSourceRowIndex1 - e.ListSourceRowIndex2;
            if (diff > 0)
                e.Result = 1;
            else if (diff < 0)
                e.Result = -1;
            else
                e.Result = 0;
            e.Handled = true;
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.DefaultExt = "txt";
            dlg.Filter = ibalm.ibaa("TextFileFilter");
            dlg.AddExtension = true;
            dlg.Title = exportToolStripMenuItem.Text;
            dlg.OverwritePrompt = true;
            dlg.ValidateNames = true;
            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    xrefSource.ibaa(dlg.FileName);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }

        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.DefaultExt = "txt";
            dlg.Filter = ibalm.ibaa("TextFileFilter");
            dlg.AddExtension = true;
            dlg.Title = importToolStripMenuItem.Text;
            dlg.ValidateNames = true;
            dlg.CheckFileExists = true;
            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    xrefSource.ibaa(dlg.FileName, mlManager.amk, mlManager.ibab);
                    xrefGrid.DataSource = xrefSource.azs;
                    colId.BestFit();
                    ibagn.Instance.RefreshCachedPanels();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }

        private void tbDir_TextChanged(object sender, EventArgs e)
        {
            if (tbDirUpdating)
                return;
            ibagw.removeInvalidFilenameChars(tbDir, true, ref tbDirUpdating);
        }

        private void ckMaxEntryCoils_CheckedChanged(object sender, EventArgs e)
        {
            spMaxEntryCoilsKeepOld.Enabled = spMaxEntryCoils.Enabled = ckMaxEntryCoils.Checked;
        }
    }
}
