/*
 * A WinForms user control that lists DTBox address books in a DevExpress grid and lets the user
 * create, delete and edit them. SetAddressBooks stores the configuration passed as sender, forces
 * a reload through the DTBoxManager singleton and calls FillGrid. FillGrid wraps each address book
 * in a DTBoxAdbInfo row built against that configuration. Each button handler calls out to the
 * manager or app and then calls FillGrid again. A double click on a "Name (Nr)" line in the
 * Modules cell opens that module's editor. The config and adbInfos fields are shared by all
 * handlers, so SetAddressBooks must run before the grid is filled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using qualelia.Utility;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    public class DTBoxAddressBookControl : UserControl
    {
        /// <summary>
        /// Set only by SetAddressBooks. It supplies the module list for each row's Modules text and
        /// the module lookup on double click.
        /// </summary>
        IoConfigVersion config;
        /// <summary>
        /// The exact list bound to the grid. CustomColumnSort indexes it by list-source row index,
        /// so it must stay the same object as the DataSource.
        /// </summary>
        List<DTBoxAdbInfo> adbInfos;
        ImageList images;

        public DTBoxAddressBookControl()
        {
            InitializeComponent();

            // The image list is added to components so that Dispose releases it together with the
            // designer parts.
            images = DTBoxImages.GetImageList();
            if (components == null)
                components = new System.ComponentModel.Container();
            components.Add(images);

            // Forces two-digit day, month and hour, replacing the designer's "g" format. For
            // example, "M/d/yyyy" becomes "MM/dd/yyyy", and "h:mm tt" becomes "hh:mm tt".
            var df = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            string fd = df.ShortDatePattern;
            if (!fd.Contains("dd")) fd = fd.Replace("d", "dd");
            if (!fd.Contains("MM")) fd = fd.Replace("M", "MM");
            string ft = df.ShortTimePattern;
            if (ft.Contains("h") && !ft.Contains("hh")) ft = ft.Replace("h", "hh");
            if (ft.Contains("H") && !ft.Contains("HH")) ft = ft.Replace("H", "HH");
            colFileTime.DisplayFormat.FormatString = fd + " " + ft;
        }

        /// <summary>
        /// Written in event-handler form: the configuration arrives as sender. Any other sender is
        /// ignored and the previous config is kept.
        /// </summary>
        public void SetAddressBooks(object sender, object e)
        {
            var newConfig = sender as IoConfigVersion;
            if (newConfig == null)
                return;
            config = newConfig;

            DTBoxManager.Instance.ReloadAddressBooks(true);

            FillGrid();
        }

        public void SaveAddressBooks()
        {
            var config = this.config;
            if (config == null)
                return;
        }

        void btCreate_Click(object sender, EventArgs e)
        {
            DTBoxManager.Instance.CreateAddressBook();

            FillGrid();
        }

        /// <summary>
        /// Uses a virtual-box PhysId with index 0. When every row is selected it passes null
        /// instead of a list of names.
        /// </summary>
        private void btDelete_Click(object sender, EventArgs e)
        {
            // get the PhysId of the DTbox
            PhysId devicePhysId = CmdlinePhyger.CreatePhysId(PcInterfaceType.atVirtualBox, 0);

            // These are row handles, not list indexes. With nothing selected, nothing is deleted
            // and the grid is not refreshed.
            int[] rows = gridView1.GetSelectedRows();
            if (rows.Length == 0) return;

            if (rows.Length == gridView1.DataRowCount)
            {
                // all rows selected
                IoManagerApp.Instance.CallDtBoxExe((int)devicePhysId, null, null);
            }
            else
            {
                List<string> dirs = new List<string>(rows.Length);
                foreach (int i in rows)
                {
                    DTBoxAdbInfo info = gridView1.GetRow(i) as DTBoxAdbInfo;
                    if (info != null)
                        dirs.Add(info.Name);
                }

                IoManagerApp.Instance.CallDtBoxExe((int)devicePhysId, dirs, null);
            }

            // Forces a reload after the external call so that deleted books drop out of the grid.
            DTBoxManager.Instance.ReloadAddressBooks(true);
            FillGrid();
        }

        /// <summary>
        /// Builds a new row list on every call, so each DTBoxAdbInfo text reflects the current
        /// config.
        /// </summary>
        void FillGrid()
        {
            DTBoxManager mgr = DTBoxManager.Instance;

            mgr.ReloadAddressBooks(false);

            List<DTBoxAddressBook> adbs = mgr.AddressBooks;
            adbInfos = new List<DTBoxAdbInfo>(adbs.Count);
            foreach (DTBoxAddressBook adb in adbs)
            {
                adbInfos.Add(new DTBoxAdbInfo(adb, config));
            }
            gridAdb.DataSource = adbInfos;
        }

        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            // The cursor position is converted to grid coordinates so the hit test matches the
            // cell bounds.
            Point pos = gridAdb.PointToClient(Cursor.Position);
            GridHitInfo hit = gridView1.CalcHitInfo(pos);
            if (!hit.IsValid || !hit.InRow)
                return;

            DTBoxAdbInfo row = gridView1.GetRow(hit.RowHandle) as DTBoxAdbInfo;
            if (row == null) return;

            if (string.IsNullOrEmpty(row.References))
                return;

            string[] lines = row.References.Split(new string[]{"\r\n"}, StringSplitOptions.None);
            string line = lines[0];
            // A line is chosen by position only inside a multi-line Modules cell; any other click
            // uses the first line.
            if (hit.Column == colRef && hit.InRowCell && lines.Length > 1)
            {
                GridCellInfo i = (gridView1.GetViewInfo() as GridViewInfo).GetGridCellInfo(hit);
                if (i != null)
                {
                    // Assumes the lines share the cell height evenly. Example: a 60-pixel cell
                    // with 3 lines gives 20 pixels per line, and a click 45 pixels down gives
                    // lineNr 2, the third line.
                    int cellLinesHeight = i.Bounds.Height / lines.Length;

                    int lineNr = (pos.Y - i.Bounds.Y) / cellLinesHeight;
                    // Index 0 and out-of-range values keep the first line, which is already
                    // selected.
                    if (lineNr > 0 && lineNr < lines.Length)
                        line = lines[lineNr];
                }
            }

            if (string.IsNullOrEmpty(line))
                return;

            // Reads the number between the last '(' and the final character. Example: "Pump (12)"
            // has br 5 and length 9, so Substring(6, 2) gives "12". A '(' closer than three
            // characters to the end is rejected.
            int br = line.LastIndexOf('(');
            if (br < 0 || br > line.Length - 3)
                return;
            int modNr = -1;
            if (!Int32.TryParse(line.Substring(br + 1, line.Length - br - 2), out modNr))
                return;

            // An unknown module number returns null and nothing opens.
            var module = config.GetModule(modNr);
            if( module != null )
                IoManagerApp.Instance.EditModule(module);
        }

        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Clears the default text and icon and lets the painter draw the background before the
            // DTBox image goes on top.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            e.Handled = true;

            // Handles that have no DTBoxAdbInfo row get only the background.
            DTBoxAdbInfo dinfo = gridView1.GetRow(e.RowHandle) as DTBoxAdbInfo;
            if (dinfo == null) return;

            Image image = images.Images[DTBoxImages.DTboxSmall];
            // Centres the image. For example, a 16-pixel image in the 20-pixel indicator starts 2
            // pixels in.
            int dx = e.Bounds.X + (e.Bounds.Width - image.Width) / 2;
            int dy = e.Bounds.Y + (e.Bounds.Height - image.Height) / 2;
            e.Graphics.DrawImageUnscaled(image, dx, dy);
        }

        private void gridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only the Name column has SortMode Custom; other columns keep the grid's own sorting.
            if (e.Column != colName)
                return;

            DTBoxAdbInfo info1 = adbInfos[e.ListSourceRowIndex1];
            DTBoxAdbInfo info2 = adbInfos[e.ListSourceRowIndex2];
            int result = StringNumericComparer.Compare(info1.Name, info2.Name);

            // The comparer result is reduced to -1, 0 or 1 for the grid.
            if (result < 0)
                e.Result = -1;
            else if (result > 0)
                e.Result = 1;
            else
                e.Result = 0;

            e.Handled = true;
        }

        private void EditAdb_Click(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Uses the focused row, not a row found by hit test.
            DTBoxAdbInfo info = gridView1.GetRow(gridView1.FocusedRowHandle) as DTBoxAdbInfo;
            DTBoxManager.Instance.EditAddressBook(info.Addressbook.Name, info.Addressbook.SolutionFile, info.Addressbook.LibFiles);

            FillGrid();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.Button btCreate;
        private DevExpress.XtraGrid.GridControl gridAdb;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colSolutionPath;
        private DevExpress.XtraGrid.Columns.GridColumn colFileTime;
        private DevExpress.XtraGrid.Columns.GridColumn colRef;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colIpAddresses;
        private DevExpress.XtraGrid.Columns.GridColumn colLibFiles;
        private DevExpress.XtraGrid.Columns.GridColumn colEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;

        /// <summary>
        /// RowAutoHeight combined with the memo editors lets a row grow to show every line, which
        /// the double-click line calculation relies on.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.btDelete = new System.Windows.Forms.Button();
            this.btCreate = new System.Windows.Forms.Button();
            this.gridAdb = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.colSolutionPath = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLibFiles = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFileTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIpAddresses = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRef = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEdit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridAdb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // btDelete
            // 
            this.btDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btDelete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btDelete.Location = new System.Drawing.Point(468, 28);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(200, 23);
            this.btDelete.TabIndex = 1;
            this.btDelete.Text = "Delete selected address books";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btCreate
            // 
            this.btCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCreate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btCreate.Location = new System.Drawing.Point(468, 3);
            this.btCreate.Name = "btCreate";
            this.btCreate.Size = new System.Drawing.Size(200, 23);
            this.btCreate.TabIndex = 0;
            this.btCreate.Text = "Create address book";
            this.btCreate.Click += new System.EventHandler(this.btCreate_Click);
            // 
            // gridAdb
            // 
            this.gridAdb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridAdb.Location = new System.Drawing.Point(3, 57);
            this.gridAdb.MainView = this.gridView1;
            this.gridAdb.Name = "gridAdb";
            this.gridAdb.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemMemoEdit1,
            this.repositoryItemButtonEdit1});
            this.gridAdb.Size = new System.Drawing.Size(665, 495);
            this.gridAdb.TabIndex = 2;
            this.gridAdb.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.EvenRow.BackColor = System.Drawing.Color.PaleGreen;
            this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView1.Appearance.OddRow.BackColor = System.Drawing.Color.Gainsboro;
            this.gridView1.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colSolutionPath,
            this.colLibFiles,
            this.colFileTime,
            this.colIpAddresses,
            this.colRef,
            this.colEdit});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView1.GridControl = this.gridAdb;
            this.gridView1.IndicatorWidth = 20;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoExpandAllGroups = true;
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
            this.colName.Caption = "Name";
            this.colName.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 258;
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // colSolutionPath
            // 
            this.colSolutionPath.Caption = "ISaGRAF Solution file";
            this.colSolutionPath.FieldName = "Solution";
            this.colSolutionPath.Name = "colSolutionPath";
            this.colSolutionPath.OptionsColumn.AllowEdit = false;
            this.colSolutionPath.Visible = true;
            this.colSolutionPath.VisibleIndex = 2;
            this.colSolutionPath.Width = 283;
            // 
            // colLibFiles
            // 
            this.colLibFiles.Caption = "ISaGRAF Library files";
            this.colLibFiles.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colLibFiles.FieldName = "LibFiles";
            this.colLibFiles.Name = "colLibFiles";
            this.colLibFiles.OptionsColumn.AllowEdit = false;
            this.colLibFiles.Visible = true;
            this.colLibFiles.VisibleIndex = 3;
            this.colLibFiles.Width = 415;
            // 
            // colFileTime
            // 
            this.colFileTime.AppearanceCell.Options.UseTextOptions = true;
            this.colFileTime.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.colFileTime.Caption = "Creation Time";
            this.colFileTime.DisplayFormat.FormatString = "g";
            this.colFileTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colFileTime.FieldName = "FileTime";
            this.colFileTime.Name = "colFileTime";
            this.colFileTime.OptionsColumn.AllowEdit = false;
            this.colFileTime.Visible = true;
            this.colFileTime.VisibleIndex = 1;
            this.colFileTime.Width = 215;
            // 
            // colIpAddresses
            // 
            this.colIpAddresses.Caption = "Device addresses";
            this.colIpAddresses.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colIpAddresses.FieldName = "IpAddressList";
            this.colIpAddresses.Name = "colIpAddresses";
            this.colIpAddresses.OptionsColumn.AllowEdit = false;
            this.colIpAddresses.Visible = true;
            this.colIpAddresses.VisibleIndex = 4;
            this.colIpAddresses.Width = 194;
            // 
            // colRef
            // 
            this.colRef.Caption = "Modules";
            this.colRef.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colRef.FieldName = "References";
            this.colRef.Name = "colRef";
            this.colRef.OptionsColumn.AllowEdit = false;
            this.colRef.Visible = true;
            this.colRef.VisibleIndex = 5;
            this.colRef.Width = 263;
            // 
            // colEdit
            // 
            this.colEdit.ColumnEdit = this.repositoryItemButtonEdit1;
            this.colEdit.Name = "colEdit";
            this.colEdit.Visible = true;
            this.colEdit.VisibleIndex = 6;
            // 
            // repositoryItemButtonEdit1
            // 
            this.repositoryItemButtonEdit1.AutoHeight = false;
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Edit", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true)});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemButtonEdit1.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.EditAdb_Click);
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // DTBoxAddressBookControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridAdb);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btCreate);
            this.Name = "DTBoxAddressBookControl";
            this.Size = new System.Drawing.Size(671, 555);
            ((System.ComponentModel.ISupportInitialize)(this.gridAdb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A read-only view of one address book for the grid. The Modules, addresses and library
        /// texts are fixed at construction and change only when FillGrid builds new rows.
        /// </summary>
        class DTBoxAdbInfo
        {
            DTBoxAddressBook adb;
            string refMods;
            string ipAddressList;
            string libList;

            public DTBoxAdbInfo(DTBoxAddressBook adb, IoConfigVersion config)
            {
                this.adb = adb;
                StringBuilder sb = new StringBuilder();
                foreach (IoModule m in config.ModulesAndGroups)
                {
                    DTBoxModule mod = m as DTBoxModule;
                    // Lists only DTBox modules bound to this book by name, as "Name (Nr)", the
                    // form that the double click parses.
                    if (mod != null && mod.AdbName == adb.Name)
                        sb.Append(m.Name + " (" + m.ModuleNr + ")").Append("\r\n");
                }
                // Every entry ends with "\r\n", two characters, on every platform (the double click
                // splits on it). Dropping the last one stops the memo cell from showing an empty extra
                // line and keeps the double-click line count equal to the module count.
                if (sb.Length > 0) sb.Remove(sb.Length - 2, 2);
                refMods = sb.ToString();

                sb.Clear();
                foreach (IPAddress ip in adb.IpAddresses)
                    sb.Append(ip.ToString()).Append("\r\n");
                // Same trailing-separator removal as the module list, one address per line.
                if (sb.Length > 0) sb.Remove(sb.Length - 2, 2);
                ipAddressList = sb.ToString();

                sb.Clear();
                // A null list gives an empty cell. Null files and empty paths are skipped, and the
                // last separator is kept here.
                if (adb.LibFiles == null)
                    libList = "";
                else
                {
                    foreach (NetworkFile file in adb.LibFiles)
                        if (file != null && !string.IsNullOrEmpty(file.Path))
                            sb.Append(file.Path).Append("\r\n");
                    libList = sb.ToString();
                }
            }

            public DTBoxAddressBook Addressbook { get { return adb; } }

            public string Name { get { return adb.Name; } }
            /// <summary>
            /// Shown in local time, with the format set in the constructor.
            /// </summary>
            public DateTime FileTime { get { return adb.FileTime.ToLocalTime(); } }
            /// <summary>
            /// Empty when the book has no solution file.
            /// </summary>
            public string Solution { get { return adb.SolutionFile?.Path ?? ""; } }
            public string LibFiles { get { return libList; } }
            public string References { get { return refMods; } }
            public string IpAddressList { get { return ipAddressList; } }
        }

    }
}
