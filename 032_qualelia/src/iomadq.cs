/*
 * A user control lists the address book entries held by iomads.ioma.iocq in a grid grouped by
 * project type, and edits two flags of an iocagx configuration. iomax must run first. It stores
 * the configuration, copies its iocda and iocv flags into the radio buttons and check box, and
 * fills the grid. iomay writes the controls back, and when iocda changes it calls iomai on three
 * module controls looked up by key. The create, import and delete buttons each act on iomads.ioma
 * and then rebuild the list. Double-clicking a row passes one of the modules listed in its
 * References cell to iomjp.ape.iomcn.
 */
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

public class iomadq : UserControl, iomid
{
    private iocagx s7Config;
    private List<S7AdbInfo> adbList;
    private ImageList imageList;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button btImport;
    private System.Windows.Forms.Label label25;
    private System.Windows.Forms.RadioButton rbGerman;
    private System.Windows.Forms.Button btDelete;
    private System.Windows.Forms.Button btCreate;
    private System.Windows.Forms.RadioButton rbEnglish;
    private DevExpress.XtraGrid.GridControl gridAdb;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private DevExpress.XtraGrid.Columns.GridColumn colName;
    private DevExpress.XtraGrid.Columns.GridColumn colFileTime;
    private DevExpress.XtraGrid.Columns.GridColumn colProject;
    private DevExpress.XtraGrid.Columns.GridColumn colRef;
    private DevExpress.XtraGrid.Columns.GridColumn colProjectType;
    private DevExpress.XtraGrid.Columns.GridColumn colFileSize;
    private System.Windows.Forms.CheckBox ckUnload;

    public iomadq()
    {
        InitializeComponent();

        // The image list goes into components so that Dispose releases it together with the other
        // child components.
        imageList = iomadt.ioma();
        if (components == null)
            components = new System.ComponentModel.Container();
        components.Add(imageList);

        // Pads the culture's short patterns to two-digit day, month and hour so dates line up in
        // the column. For example, "M/d/yyyy" becomes "MM/dd/yyyy" and "h:mm tt" becomes "hh:mm
        // tt". A pattern that already holds the doubled letter is left as it is.
        DateTimeFormatInfo info = CultureInfo.CurrentCulture.DateTimeFormat;
        string firstPart = info.ShortDatePattern;
        if (!firstPart.Contains("dd"))
            firstPart = firstPart.Replace("d", "dd");
        if (!firstPart.Contains("MM"))
            firstPart = firstPart.Replace("M", "MM");

        string secondPart = info.ShortTimePattern;
        if (secondPart.Contains("h") && !secondPart.Contains("hh"))
            secondPart = secondPart.Replace("h", "hh");
        if (secondPart.Contains("H") && !secondPart.Contains("HH"))
            secondPart = secondPart.Replace("H", "HH");

        // This replaces the "g" format set in InitializeComponent.
        colFileTime.DisplayFormat.FormatString = firstPart + " " + secondPart;
    }

    public void iomax(object config, object data)
    {
        // A null config, or one that is not an iocagx, leaves s7Config null, so iomay and the row
        // lookups have nothing to act on.
        s7Config = config as iocagx;
        if (s7Config == null)
            return;

        rbEnglish.Checked = s7Config.iocda;
        rbGerman.Checked = !s7Config.iocda;
        ckUnload.Checked = s7Config.iocv;

        // iomads.ioma.ionw(true) is called here before UpdateList, which itself calls ionw(false).
        iomads.ioma.ionw(true);
        this.UpdateList();
    }

    public void iomay()
    {
        if (s7Config == null)
            return;
        // The three module controls are only notified when the language choice actually differs
        // from the stored flag. A lookup result that is null or not an iomjl is skipped.
        if (s7Config.iocda != rbEnglish.Checked)
        {
            s7Config.iocda = rbEnglish.Checked;
            var control = iomjp.ape.iomt["S7RequestModuleControl"] as iomjl;
            if (control != null) 
                control.iomai();

            control = iomjp.ape.iomt["S7AnalyzerModuleControl"] as iomjl;
            if (control != null) 
                control.iomai();

            control = iomjp.ape.iomt["DpmsS7RequestModuleControl"] as iomjl;
            if (control != null)
                control.iomai();
        }
        s7Config.iocv = ckUnload.Checked;
    }


    #region List
    /// <summary>
    /// Row object bound to the grid: each column's FieldName matches one of its property names.
    /// References is computed once, when the row is built.
    /// </summary>
    private class S7AdbInfo
    {
        private iocayw adb;
        private string refMods;

        public S7AdbInfo(iocayw adb, iocagx config)
        {
            this.adb = adb;

            var sb = new System.Text.StringBuilder();
            // Collects every iocaze module with iogz set whose CPUName equals this entry's name,
            // one line each as "Name (ModuleNr)", which is the form the double-click handler
            // parses.
            foreach (iocalv module in config.ioccm)
            {
                var s7 = module as iocaze;
                if (s7 != null && s7.iogz && s7.CPUName == adb.Name)
                    sb.AppendLine(module.Name + " (" + module.ModuleNr + ")");
            }
            // Drops the trailing two-character "\r\n" left by the last AppendLine, so "A (3)\r\nB
            // (7)\r\n" becomes "A (3)\r\nB (7)". An empty result stays empty.
            if (sb.Length > 0)
                sb.Remove(sb.Length - 2, 2);
            refMods = sb.ToString();
        }

        public iocayw Addressbook
        {
            get { return adb; }
        }

        public bool IsTia
        {
            get { return adb.ioci; }
        }

        public string ProjectType
        {
            get
            {
                if (!adb.ioci)
                    return "Step7";
                else
                    return "TIA Portal";
            }
        }

        public string Name
        {
            get { return adb.Name; }
        }

        public DateTime FileTime
        {
            // The stored time is converted to local time before display.
            get { return adb.iocb.ToLocalTime(); }
        }

        public string FileSize
        {
            get { return TBHelper.FormatBytes((ulong)adb.iocc, 1); }
        }

        public string Project
        {
            get { return adb.iocd; }
        }

        public string References
        {
            get { return refMods; }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void btCreate_Click(object d, EventArgs ep)
    {
        iomads.ioma.efn();
        this.UpdateList();
    }

    private void btDelete_Click(object d, EventArgs ep)
    {
        PhysId physId = iocbbk.ioca(PcInterfaceType.Undefined, 0);
        // Group rows are removed from the selection because the view is grouped by project type
        // and only data rows map to entries.
        int[] selected = Array.FindAll(gridView1.GetSelectedRows(), h => !gridView1.IsGroupRow(h));
        if (selected.Length == 0)
            return;
        // When every data row is selected, null is passed instead of a list of names.
        if (selected.Length == gridView1.DataRowCount)
            iomjp.ape.iomhl((int)physId, null, null);
        else
        {
            List<string> adbs = new List<string>(selected.Length);
            foreach (int id in selected)
            {
                S7AdbInfo adb = gridView1.GetRow(id) as S7AdbInfo;
                if (adb != null)
                    adbs.Add(adb.Name);
            }
            iomjp.ape.iomhl((int)physId, adbs, null);
        }
        // iomads.ioma.ionw(true) is called after iomhl and before UpdateList, the same order iomax
        // uses.
        iomads.ioma.ionw(true);
        this.UpdateList();
    }

    private void btImport_Click(object d, EventArgs ep)
    {
        iomads.ioma.iomd();
        this.UpdateList();
    }

    /// <summary>
    /// adbList is rebuilt in the order of records.iocq and must stay the grid's data source,
    /// because gridView1_CustomColumnSort indexes it by list-source row index.
    /// </summary>
    private void UpdateList()
    {
        var records = iomads.ioma;
        records.ionw(false);
        adbList = new List<S7AdbInfo>(records.iocq.Count);
        foreach (var adb in records.iocq)
            adbList.Add(new S7AdbInfo(adb, s7Config));
        gridAdb.DataSource = adbList;
    }

    private void gridView1_DoubleClick(object d, EventArgs ep)
    {
        // The cursor position is converted to grid coordinates; anything outside a row cell area
        // is ignored.
        System.Drawing.Point pt = gridAdb.PointToClient(Cursor.Position);
        DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = gridView1.CalcHitInfo(pt);
        if (!info.IsValid || !info.InRow)
            return;

        S7AdbInfo adb = gridView1.GetRow(info.RowHandle) as S7AdbInfo;
        if (adb == null)
            return;
        if (string.IsNullOrEmpty(adb.References))
            return;
        string[] modules = adb.References.Split(new[] { "\r\n" }, StringSplitOptions.None);
        string module = modules[0];
        // Only a click in a References cell holding several modules picks a line other than the
        // first. The line is chosen by assuming equal line heights. For example, a 60-pixel cell
        // with 3 modules gives 20 pixels per line, so a click 45 pixels below the cell top selects
        // index 2. An out-of-range index keeps the first module.
        if (info.Column == colRef && info.InRowCell && modules.Length > 1)
        {
            var cInfo = gridView1.GetViewInfo() as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo cell = cInfo.GetGridCellInfo(info);
            if (cell != null)
            {
                int modHeight = cell.Bounds.Height / modules.Length;
                int pos = (pt.Y - cell.Bounds.Y) / modHeight;
                if (pos > 0 && pos < modules.Length)
                    module = modules[pos];
            }
        }
        if (string.IsNullOrEmpty(module))
            return;

        // Reads the number between the last "(" and the final character. For "Mod (12)", the
        // bracket is at index 4, so Substring(5, 2) gives "12". A bracket within the last two
        // characters, as in "X ()", returns early.
        int pBracketStart = module.LastIndexOf('(');
        if (pBracketStart < 0 || pBracketStart > module.Length - 3)
            return;
        int modId = -1;
        if (!int.TryParse(module.Substring(pBracketStart + 1, module.Length - pBracketStart - 2), out modId))
            return;

        // The parsed number is resolved against the configuration; an unknown id ends the handler.
        iocalv modObj = s7Config.ioca(modId);
        if (modObj == null)
            return;

        iomjp.ape.iomcn(modObj);
    }

    /// <summary>
    /// Paints the default indicator without text or image and marks the event handled. Then, for
    /// data rows, it centres image cco for TIA entries and ccn for others. For example, a 16-pixel
    /// image in the 20-pixel indicator starts 2 pixels in.
    /// </summary>
    private void gridView1_CustomDrawRowIndicator(object d, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs ep)
    {
        ep.Info.DisplayText = null;
        ep.Info.ImageIndex = -1;
        ep.Painter.DrawObject(ep.Info);
        ep.Handled = true;

        S7AdbInfo adb = gridView1.GetRow(ep.RowHandle) as S7AdbInfo;
        if (adb == null)
            return;

        System.Drawing.Image img = imageList.Images[adb.IsTia ? iomadt.cco : iomadt.ccn];
        int x = ep.Bounds.X + (ep.Bounds.Width - img.Width) / 2;
        int y = ep.Bounds.Y + (ep.Bounds.Height - img.Height) / 2;
        ep.Graphics.DrawImageUnscaled(img, x, y);
    }

    /// <summary>
    /// Only colName has SortMode Custom. Its rows are ordered by StringNumericComparer, and the
    /// result is reduced to -1, 0 or 1.
    /// </summary>
    private void gridView1_CustomColumnSort(object a, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
    {
        if (e.Column != colName)
            return;
        S7AdbInfo t1 = adbList[e.ListSourceRowIndex1];
        S7AdbInfo t2 = adbList[e.ListSourceRowIndex2];
        int compare = StringNumericComparer.Compare(t1.Name, t2.Name);
        if (compare < 0)
            e.Result = -1;
        else if (compare > 0)
            e.Result = 1;
        else
            e.Result = 0;
        e.Handled = true;
    }

    /// <summary>
    /// Builds the child controls. With GroupCount 1, the first sort column, ProjectType, becomes
    /// the grouping column, and rows within each group are sorted by Name.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomadq));
        this.btImport = new System.Windows.Forms.Button();
        this.label25 = new System.Windows.Forms.Label();
        this.rbGerman = new System.Windows.Forms.RadioButton();
        this.btDelete = new System.Windows.Forms.Button();
        this.btCreate = new System.Windows.Forms.Button();
        this.rbEnglish = new System.Windows.Forms.RadioButton();
        this.gridAdb = new DevExpress.XtraGrid.GridControl();
        this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
        this.colFileTime = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colProject = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colRef = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colProjectType = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.ckUnload = new System.Windows.Forms.CheckBox();
        this.colFileSize = new DevExpress.XtraGrid.Columns.GridColumn();
        ((System.ComponentModel.ISupportInitialize)(this.gridAdb)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        this.SuspendLayout();
        // 
        // btImport
        // 
        resources.ApplyResources(this.btImport, "btImport");
        this.btImport.Name = "btImport";
        this.btImport.Click += new System.EventHandler(this.btImport_Click);
        // 
        // label25
        // 
        resources.ApplyResources(this.label25, "label25");
        this.label25.Name = "label25";
        // 
        // rbGerman
        // 
        resources.ApplyResources(this.rbGerman, "rbGerman");
        this.rbGerman.Name = "rbGerman";
        // 
        // btDelete
        // 
        resources.ApplyResources(this.btDelete, "btDelete");
        this.btDelete.Name = "btDelete";
        this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
        // 
        // btCreate
        // 
        resources.ApplyResources(this.btCreate, "btCreate");
        this.btCreate.Name = "btCreate";
        this.btCreate.Click += new System.EventHandler(this.btCreate_Click);
        // 
        // rbEnglish
        // 
        resources.ApplyResources(this.rbEnglish, "rbEnglish");
        this.rbEnglish.Name = "rbEnglish";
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
            this.colProject,
            this.colRef,
            this.colProjectType});
        this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
        this.gridView1.GridControl = this.gridAdb;
        this.gridView1.GroupCount = 1;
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
        this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colProjectType, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colName, DevExpress.Data.ColumnSortOrder.Ascending)});
        this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
        this.gridView1.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridView1_CustomColumnSort);
        this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.ColumnEdit = this.repositoryItemMemoEdit1;
        this.colName.FieldName = "Name";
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
        // colProject
        // 
        resources.ApplyResources(this.colProject, "colProject");
        this.colProject.ColumnEdit = this.repositoryItemMemoEdit1;
        this.colProject.FieldName = "Project";
        this.colProject.Name = "colProject";
        // 
        // colRef
        // 
        resources.ApplyResources(this.colRef, "colRef");
        this.colRef.ColumnEdit = this.repositoryItemMemoEdit1;
        this.colRef.FieldName = "References";
        this.colRef.Name = "colRef";
        // 
        // colProjectType
        // 
        resources.ApplyResources(this.colProjectType, "colProjectType");
        this.colProjectType.FieldName = "ProjectType";
        this.colProjectType.Name = "colProjectType";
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
        // colFileSize
        // 
        resources.ApplyResources(this.colFileSize, "colFileSize");
        this.colFileSize.FieldName = "FileSize";
        this.colFileSize.Name = "colFileSize";
        // 
        // S7AddressbookControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.ckUnload);
        this.Controls.Add(this.gridAdb);
        this.Controls.Add(this.btImport);
        this.Controls.Add(this.label25);
        this.Controls.Add(this.rbGerman);
        this.Controls.Add(this.btDelete);
        this.Controls.Add(this.btCreate);
        this.Controls.Add(this.rbEnglish);
        this.Name = "S7AddressbookControl";
        ((System.ComponentModel.ISupportInitialize)(this.gridAdb)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
#endregion
