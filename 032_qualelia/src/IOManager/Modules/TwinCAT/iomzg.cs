/*
 * Lists the .adr files in the TwinCAT symbol file manager's client directory in a DevExpress grid,
 * showing each file's name, last write time, size and the configured modules that reference it.
 * iomax binds the control to an iocagx configuration, loads the checkbox from it, downloads the
 * files and fills the grid, and iomay writes the checkbox back. Deleting sends the selected names
 * to iomjp.ape.iomhl, then downloads again and rebuilds the list. Double-clicking a reference line
 * reads the module number in its parentheses and passes that module to iomjp.ape.iomcn. The
 * adbInfos list is the grid's data source, and the custom sort indexes into it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.Utility;
using IOManager.Forms;
using IOManager.Modules.Ctc;
using Opc.Ua;

namespace IOManager.Modules.TwinCAT
{
    public class iomzg : UserControl, iomid
    {
        /// <summary>
        /// Stays null until iomax receives an iocagx, and iomay does nothing while it is null.
        /// </summary>
        private iocagx moduleConfig = null;
        private List<TwinCATAdbInfo> adbInfos;

        public iomzg()
        {
            InitializeComponent();
            // Forces two-digit day, month and hour. For example, "M/d/yyyy" becomes "MM/dd/yyyy"
            // and "h:mm tt" becomes "hh:mm tt".
            var dtfo = CultureInfo.CurrentCulture.DateTimeFormat;
            string dtfmt = dtfo.ShortDatePattern;
            if (!dtfmt.Contains("dd"))
                dtfmt = dtfmt.Replace("d", "dd");
            if (!dtfmt.Contains("MM"))
                dtfmt = dtfmt.Replace("M", "MM");
            string timefmt = dtfo.ShortTimePattern;
            if (timefmt.Contains("h") && !timefmt.Contains("hh"))
                timefmt = timefmt.Replace("h", "hh");
            if (timefmt.Contains("H") && !timefmt.Contains("HH"))
                timefmt = timefmt.Replace("H", "HH");

            // Runs after InitializeComponent, so it replaces the designer's "g" format.
            colFileTime.DisplayFormat.FormatString = dtfmt + ' ' + timefmt;
        }

        public void iomax(object mod, object dlg)
        {
            moduleConfig = mod as iocagx;
            if (moduleConfig == null)
                return;

            ckUnload.Checked = moduleConfig.iocw;

            // Runs before UpdateList, which itself calls DownloadFiles(false) before reading the
            // directory.
            qualelia.Client.IoManager.TwinCATSymbolFileManager.Instance.DownloadFiles(true);
            UpdateList();
        }

        public void iomay()
        {
            if (moduleConfig == null)
                return;

            moduleConfig.iocw = ckUnload.Checked;
        }

        private void btDelete_Click(object sender, EventArgs e)//delete
        {
            qualelia.IoConfiguration.PhysId pid = iocbbk.ioca(qualelia.IoConfiguration.PcInterfaceType.CTC, 0);
            int[] iArr = gridView1.GetSelectedRows();
            if (iArr.Length == 0)
                return;
            else if (iArr.Length == gridView1.DataRowCount)
            {
                // When every row is selected, null is passed in place of a name list.
                iomjp.ape.iomhl((int)pid, null, null);
            }
            else
            {
                // Gathers each selected row's Name, the file name without its extension, and skips
                // rows that are not TwinCATAdbInfo.
                List<string> lst = new List<string>(iArr.Length);

                foreach (int selRow in iArr)
                {
                    TwinCATAdbInfo row = gridView1.GetRow(selRow) as TwinCATAdbInfo;
                    if (row != null)
                    {
                        lst.Add(row.Name);
                    }
                }

                iomjp.ape.iomhl((int)pid, lst, null);
            }
            // Refreshes the files and rebuilds the grid so that it matches the directory after the
            // delete.
            qualelia.Client.IoManager.TwinCATSymbolFileManager.Instance.DownloadFiles(true);
            UpdateList();
        }

        /// <summary>
        /// Builds a new list on each call and rebinds it. Each entry reads moduleConfig's module
        /// list, so this expects iomax to have set moduleConfig.
        /// </summary>
        private void UpdateList()
        {
            var al = qualelia.Client.IoManager.TwinCATSymbolFileManager.Instance;
            al.DownloadFiles(false);
            adbInfos = new List<TwinCATAdbInfo>();
            string[] files = System.IO.Directory.GetFiles(al.ClientDir, "*.adr");
            foreach (string adb in files)
            {
                adbInfos.Add(new TwinCATAdbInfo(adb, moduleConfig));
            }
            gridAdb.DataSource = adbInfos;
        }

        private void gridView1_DoubleClick(object sender, EventArgs e)//dbl click
        {
            Point pt = gridAdb.PointToClient(Cursor.Position);
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gridView1.CalcHitInfo(pt);
            if (hitInfo.IsValid && hitInfo.InRow)
            {
                TwinCATAdbInfo row = gridView1.GetRow(hitInfo.RowHandle) as TwinCATAdbInfo;
                if (row == null)
                    return;

                if (string.IsNullOrEmpty(row.References))
                    return;

                // Splits on "\r\n" to match the lines written by AppendLine in TwinCATAdbInfo. By
                // default the first line is used.
                string[] lines = row.References.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                string line = lines[0];
                if (hitInfo.Column == colRef && hitInfo.InRowCell && lines.Length > 1)
                {
                    DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo cellInfo = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)gridView1.GetViewInfo()).GetGridCellInfo(hitInfo);
                    if (cellInfo != null)
                    {
                        // Splits the cell's height evenly across its lines. For a 60-pixel cell
                        // with 3 lines, a click 45 pixels below the top gives 45/20 = 2, which
                        // selects the third line.
                        int height = cellInfo.Bounds.Height / lines.Length;
                        int nr = (pt.Y - cellInfo.Bounds.Y) / height;
                        if (nr > 0 && nr < lines.Length)
                            line = lines[nr];
                    }
                }

                if (string.IsNullOrEmpty(line))
                    return;

                //find index in parentheses of string
                var index = line.LastIndexOf('(');
                // Needs a '(' followed by at least two characters. The parsed text runs from just
                // after '(' to just before the last character, so "Motor (12)" gives Substring(7,
                // 2) = "12".
                if (index < 0 || index > line.Length - 3)
                    return;
                int moduleNr = -1;
                if (!int.TryParse(line.Substring(index + 1, line.Length - index - 2), out moduleNr))
                    return;

                // Looks the module up by its number, and does nothing if none is found.
                iocalv mod = moduleConfig.ioca(moduleNr);
                if (mod != null)
                    iomjp.ape.iomcn(mod);
            }
        }

        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            // Draws the row indicator with no number and no icon, and marks it handled so that the
            // default drawing is skipped.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            e.Handled = true;
        }

        private void gridView1_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
        {
            // Only colName uses the custom sort mode. The other columns are left to the grid.
            if (e.Column != colName)
                return;

            // The list source indexes are valid here because adbInfos is the bound data source.
            TwinCATAdbInfo info1 = adbInfos[e.ListSourceRowIndex1];
            TwinCATAdbInfo info2 = adbInfos[e.ListSourceRowIndex2];
            // Orders names by StringNumericComparer, then reduces its result to -1, 0 or 1.
            int res = StringNumericComparer.Compare(info1.Name, info2.Name);
            if (res < 0)
                e.Result = -1;
            else if (res > 0)
                e.Result = 1;
            else
                e.Result = 0;
            e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// colName and colRef use a memo editor and RowAutoHeight is on, so rows grow to fit the
        /// reference lines. The double-click handler relies on this to work out which line was
        /// clicked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomzg));
            this.btDelete = new System.Windows.Forms.Button();
            this.gridAdb = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.colFileTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFileSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRef = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.ckUnload = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridAdb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // gridAdb
            // 
            resources.ApplyResources(this.gridAdb, "gridAdb");
            this.gridAdb.MainView = this.gridView1;
            this.gridAdb.Name = "gridAdb";
            this.gridAdb.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemMemoEdit2});
            this.gridAdb.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.EvenRow.BackColor")));
            this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView1.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.OddRow.BackColor")));
            this.gridView1.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colFileTime,
            this.colFileSize,
            this.colRef});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView1.GridControl = this.gridAdb;
            this.gridView1.IndicatorWidth = 20;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoExpandAllGroups = true;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowRowSizing = true;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.RowAutoHeight = true;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridView1_CustomColumnSort);
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.repositoryItemMemoEdit2;
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // repositoryItemMemoEdit2
            // 
            this.repositoryItemMemoEdit2.Name = "repositoryItemMemoEdit1";
            // 
            // colFileTime
            // 
            this.colFileTime.AppearanceCell.Options.UseTextOptions = true;
            this.colFileTime.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            resources.ApplyResources(this.colFileTime, "colFileTime");
            this.colFileTime.DisplayFormat.FormatString = "g";
            this.colFileTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colFileTime.FieldName = "FileTime";
            this.colFileTime.Name = "colFileTime";
            // 
            // colFileSize
            // 
            resources.ApplyResources(this.colFileSize, "colFileSize");
            this.colFileSize.FieldName = "FileSize";
            this.colFileSize.Name = "colFileSize";
            // 
            // colRef
            // 
            resources.ApplyResources(this.colRef, "colRef");
            this.colRef.ColumnEdit = this.repositoryItemMemoEdit2;
            this.colRef.FieldName = "References";
            this.colRef.Name = "colRef";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // ckUnload
            // 
            resources.ApplyResources(this.ckUnload, "ckUnload");
            this.ckUnload.Name = "ckUnload";
            this.ckUnload.UseVisualStyleBackColor = true;
            // 
            // iomzg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckUnload);
            this.Controls.Add(this.gridAdb);
            this.Controls.Add(this.btDelete);
            this.Name = "TwinCATAddressbookControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridAdb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btDelete;
        private DevExpress.XtraGrid.GridControl gridAdb;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit2;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colFileTime;
        private DevExpress.XtraGrid.Columns.GridColumn colFileSize;
        private DevExpress.XtraGrid.Columns.GridColumn colRef;
        private System.Windows.Forms.CheckBox ckUnload;

        /// <summary>
        /// Immutable row object that captures one file's metadata and its referencing modules when
        /// it is constructed. The grid columns bind to its properties through FieldName.
        /// </summary>
        private class TwinCATAdbInfo
        {
            private string adb;
            private string name;
            private DateTime fileTime;
            private string fileSize;
            private string refMods;

            public TwinCATAdbInfo(string fileName, iocagx config)
            {
                adb = fileName;
                name = System.IO.Path.GetFileNameWithoutExtension(fileName);
                System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
                fileTime = fi.LastWriteTime;
                fileSize = TBHelper.FormatBytes((ulong)fi.Length, 1);
                StringBuilder sb = new StringBuilder();
                // A module counts as a reference only if it is an iocbih whose
                // ioce.AddressbookName equals the file name without extension. Each match becomes
                // a "Name (ModuleNr)" line, the format the double-click parses.
                foreach (iocalv mod in config.ioccm)
                {
                    if (mod is iocbih)
                    {
                        iocbih bihMod = (iocbih)mod;
                        if (bihMod.ioce.AddressbookName == name)
                        {
                            sb.AppendLine(mod.Name + " (" + mod.ModuleNr + ")");
                        }
                    }
                }
                // Removes the two-character "\r\n" left by the last AppendLine, so there is no
                // empty trailing line to split.
                if (sb.Length > 0)
                    sb.Remove(sb.Length - 2, 2);
                refMods = sb.ToString();
            }

            public string Name
            {
                get { return name; }
            }

            public DateTime FileTime
            {
                get { return fileTime; }
            }

            public string FileSize
            {
                get { return fileSize; }
            }

            public string References
            {
                get { return refMods; }
            }
        }
    }
}
