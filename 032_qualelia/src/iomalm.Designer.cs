/// <summary>
/// Address book control.
/// </summary>
public class iomalm : System.Windows.Forms.UserControl, iomid {
    private iocagx config;
    private System.Collections.Generic.List<M1AdbInfo> adbInfos;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button btDelete;
    private DevExpress.XtraGrid.GridControl gridAdb;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private DevExpress.XtraGrid.Columns.GridColumn colName;
    private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
    private DevExpress.XtraGrid.Columns.GridColumn colFileTime;
    private DevExpress.XtraGrid.Columns.GridColumn colFileSize;
    private DevExpress.XtraGrid.Columns.GridColumn colRef;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

    public iomalm() {
        this.InitializeComponent();
        System.Globalization.DateTimeFormatInfo formatInfo = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
        string datePattern = formatInfo.ShortDatePattern;
        if (!datePattern.Contains("dd")) {
            datePattern = datePattern.Replace("d", "dd");
        }
        if (!datePattern.Contains("MM")) {
            datePattern = datePattern.Replace("M", "MM");
        }
        string timePattern = formatInfo.ShortTimePattern;
        if (timePattern.Contains("h") && !timePattern.Contains("hh")) {
            timePattern = timePattern.Replace("h", "hh");
        }
        if (timePattern.Contains("H") && !timePattern.Contains("HH")) {
            timePattern = timePattern.Replace("H", "HH");
        }
        this.colFileTime.DisplayFormat.FormatString = datePattern + " " + timePattern;
    }

    public void iomax(object data, object context) {
        config = data as iocagx;
        if (config == null) {
            return;
        }
        iomals.ioma.iokq(true);
        this.RefreshList();
    }

    public void iomay() {
    }

    private void btDelete_Click(object sender, System.EventArgs e) {
        qualelia.IoConfiguration.PhysId physId = iocbbk.ioca(qualelia.IoConfiguration.PcInterfaceType.M1, 0);
        int[] selectedRows = this.gridView1.GetSelectedRows();
        if (selectedRows.Length == 0) {
            return;
        }
        if (selectedRows.Length == this.gridView1.DataRowCount) {
            iomjp.ape.iomhl((int)physId, null, null);
        } else {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>(selectedRows.Length);
            foreach (int rowHandle in selectedRows) {
                M1AdbInfo info = this.gridView1.GetRow(rowHandle) as M1AdbInfo;
                if (info != null) {
                    names.Add(info.Name);
                }
            }
            iomjp.ape.iomhl((int)physId, names, null);
        }
        iomals.ioma.iokq(true);
        this.RefreshList();
    }

    private void RefreshList() {
        string directory = iomals.ioma.ioma;
        adbInfos = new System.Collections.Generic.List<M1AdbInfo>();
        if (System.IO.Directory.Exists(directory)) {
            foreach (string file in System.IO.Directory.GetFiles(directory, "*.adr")) {
                adbInfos.Add(new M1AdbInfo(file, config));
            }
        }
        this.gridAdb.DataSource = adbInfos;
    }

    private void gridView1_DoubleClick(object sender, System.EventArgs e) {
        System.Drawing.Point point = this.gridAdb.PointToClient(System.Windows.Forms.Cursor.Position);
        DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = this.gridView1.CalcHitInfo(point);
        if (!hitInfo.IsValid || !hitInfo.InRow) {
            return;
        }
        M1AdbInfo info = this.gridView1.GetRow(hitInfo.RowHandle) as M1AdbInfo;
        if (info == null) {
            return;
        }
        if (string.IsNullOrEmpty(info.References)) {
            return;
        }
        string[] references = info.References.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
        string reference = references[0];
        if (hitInfo.Column == this.colRef && hitInfo.InRowCell && references.Length > 1) {
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo viewInfo = this.gridView1.GetViewInfo() as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo cellInfo = viewInfo.GetGridCellInfo(hitInfo);
            if (cellInfo != null) {
                int lineHeight = cellInfo.Bounds.Height / references.Length;
                int line = (point.Y - cellInfo.Bounds.Y) / lineHeight;
                if (line > 0 && line < references.Length) {
                    reference = references[line];
                }
            }
        }
        if (string.IsNullOrEmpty(reference)) {
            return;
        }
        int bracketPos = reference.LastIndexOf('(');
        if (bracketPos < 0 || bracketPos > reference.Length - 3) {
            return;
        }
        int moduleNr = -1;
        if (!int.TryParse(reference.Substring(bracketPos + 1, reference.Length - bracketPos - 2), out moduleNr)) {
            return;
        }
        iocalv module = config.ioca(moduleNr);
        if (module != null) {
            iomjp.ape.iomcn(module);
        }
    }

    private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e) {
        e.Info.DisplayText = null;
        e.Info.ImageIndex = -1;
        e.Painter.DrawObject(e.Info);
        e.Handled = true;
    }

    private void gridView1_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e) {
        if (e.Column != this.colName) {
            return;
        }
        M1AdbInfo first = adbInfos[e.ListSourceRowIndex1];
        M1AdbInfo second = adbInfos[e.ListSourceRowIndex2];
        int result = qualelia.Utility.StringNumericComparer.Compare(first.Name, second.Name);
        if (result < 0) {
            e.Result = -1;
        } else if (result > 0) {
            e.Result = 1;
        } else {
            e.Result = 0;
        }
        e.Handled = true;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomalm));
        this.btDelete = new System.Windows.Forms.Button();
        this.gridAdb = new DevExpress.XtraGrid.GridControl();
        this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
        this.colFileTime = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colFileSize = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colRef = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        ((System.ComponentModel.ISupportInitialize)(this.gridAdb)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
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
            this.repositoryItemMemoEdit1});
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
        this.colName.ColumnEdit = this.repositoryItemMemoEdit1;
        this.colName.FieldName = "DisplayName";
        this.colName.Name = "colName";
        this.colName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
        // 
        // repositoryItemMemoEdit1
        // 
        this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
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
        this.colRef.ColumnEdit = this.repositoryItemMemoEdit1;
        this.colRef.FieldName = "References";
        this.colRef.Name = "colRef";
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        // 
        // M1AddressbookControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.gridAdb);
        this.Controls.Add(this.btDelete);
        this.Name = "M1AddressbookControl";
        ((System.ComponentModel.ISupportInitialize)(this.gridAdb)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        this.ResumeLayout(false);
    }

    #endregion   

    private class M1AdbInfo {
        private string adb;
        private string name;
        private string displayName;
        private System.DateTime fileTime;
        private string fileSize;
        private string refMods;

        public M1AdbInfo(string fileName, iocagx config) {
            adb = fileName;
            name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
            fileTime = fileInfo.LastWriteTime;
            fileSize = qualelia.Utility.TBHelper.FormatBytes((ulong)fileInfo.Length, 1);
            string address = string.Empty;
            System.Text.StringBuilder references = new System.Text.StringBuilder();
            string[] parts = name.Split(new char[] { '_' });
            if (parts.Length < 4) {
                address = name;
            } else {
                address = string.Join(".", parts, parts.Length - 4, 4);
            }
            foreach (iocalv module in config.ioccm) {
                iocli m1Module = module as iocli;
                if (m1Module != null && m1Module.ioce.IPaddress == address) {
                    references.AppendLine(module.Name + " (" + module.ModuleNr.ToString() + ")");
                }
            }
            if (references.Length > 0) {
                references.Remove(references.Length - 2, 2);
            }
            refMods = references.ToString();
            displayName = address;
        }

        public string Name {
            get {
                return name;
            }
        }

        public string DisplayName {
            get {
                return displayName;
            }
        }

        public System.DateTime FileTime {
            get {
                return fileTime;
            }
        }

        public string FileSize {
            get {
                return fileSize;
            }
        }

        public string References {
            get {
                return refMods;
            }
        }
    }
}
