/*
 * Shows the offline graph manager's log messages in a read-only DevExpress grid, as a node of the
 * view properties and preferences tree. LoadDatasource binds the grid to the logger's message
 * list. The grid then calls CustomDrawCell to draw each level as an icon plus text, and
 * CustomRowFilter to hide debug rows. A right-click menu toggles a local debug flag or clears the
 * logger's messages; the flag is read from the logger in the constructor and written back only by
 * SaveDatasource.
 */
namespace qualelia.View.GraphMan.Logging
{
    using Client.View;
    using Common;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// For the OfflineGraphManager the 'devexpress grid' version.
    /// </summary>
    class OfflineLogControl : UserControl, IViewPropertiesNode, IViewPreferencesNode
    {
        public OfflineLogControl(OfflineGraphManager graphManager)
        {
            InitializeComponent();
            this.graphManager = graphManager;

            // The strip is split into images of the configured ImageSize, and CustomDrawCell
            // expects them in the order exception, warning, info, debug at indices 0 to 3.
            images.Images.AddStrip(Resources.LogImages);
            ShowDebugMessages = graphManager.Logger.ShowDebugMessages;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                gridLog.DataSource = null;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IViewPropertiesNode Members

        public void LoadDatasource(object datasource, bool bPreferences)
        {
            // Both parameters are ignored; the grid is bound directly to the logger's live message
            // list, which CustomRowFilter indexes by ListSourceRow.
            gridLog.DataSource = graphManager.Logger.Messages;
        }

        public void SaveDatasource(bool bApplyToPreferences)
        {
            // Menu toggles change only the local flag, and the logger sees the change only once
            // this save runs.
            graphManager.Logger.ShowDebugMessages = ShowDebugMessages;
        }

        public string NodeName
        {
            get
            {
                return Resources.EventLog;
            }
        }

        public Image NodeImage
        {
            get
            {
                return Resources.EventlogImage;
            }
        }

        public Control PreferencesControl
        {
            get
            {
                return this;
            }
        }

        #endregion

        OfflineGraphManager graphManager;
        bool bShowDebugMessages;

        private void viewLog_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column != colType) //Only handle the column 'colType', nothing to do for the other columns
                return;

            try
            {
                int nImageIndex; //images.Images index of image to be drawn in the cell
                string strText; //the text to be drawn in the cell

                // The cast throws if the cell value is not a Level, and the catch below then
                // leaves the cell to default drawing.
                qualelia.Logging.Level lvLevel = (qualelia.Logging.Level)e.CellValue;

                if (lvLevel == qualelia.Logging.Level.Exception)
                {
                    nImageIndex = 0;
                    strText = Resources.LevelException;
                }
                else if (lvLevel == qualelia.Logging.Level.Warning)
                {
                    nImageIndex = 1;
                    strText = Resources.LevelWarning;
                }
                else if (lvLevel == qualelia.Logging.Level.Info)
                {
                    nImageIndex = 2;
                    strText = Resources.LevelInfo;
                }
                else //Level.Debug
                {
                    // Any level other than the three above, not only Debug, gets the debug icon
                    // and text.
                    nImageIndex = 3;
                    strText = Resources.LevelDebug;
                }

                e.Appearance.FillRectangle(e.Cache, e.Bounds); //fill background
                Rectangle rectImage = new Rectangle(e.Bounds.Location, images.ImageSize);
                e.Graphics.DrawImage(images.Images[nImageIndex], rectImage); //draw image to the left

                // With a 16-pixel-wide image, the text starts 19 pixels right of the cell's left
                // edge and its rectangle is 19 pixels narrower.
                int nOffsetText = images.ImageSize.Width + 3; //offset for text is image width.. plus some extra spacing (3 pixels)
                Rectangle rectText = new Rectangle(e.Bounds.X + nOffsetText, e.Bounds.Y,
                    e.Bounds.Width - nOffsetText, e.Bounds.Height); //rectangle next to the image
                e.Graphics.DrawString(strText, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rectText); //draw level text, right next to image

                // This marks the cell as drawn so the grid skips its own rendering; it is not
                // reached if drawing threw.
                e.Handled = true;
            }
            catch (Exception) { } //if drawing throws exception -> simple default show
        }
        
        private void viewLog_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The check mark is synced with the current flag before the menu opens at the
                // clicked point, converted to screen coordinates.
                menuShowDebug.Checked = ShowDebugMessages;
                contextMenu.Show(gridLog.PointToScreen(new Point(e.X, e.Y)));
            }
        }

        private void menuShowDebug_Click(object sender, EventArgs e)
        {
            ShowDebugMessages = !ShowDebugMessages;
            menuShowDebug.Checked = ShowDebugMessages;
            // Refreshing re-runs CustomRowFilter, so debug rows appear or vanish at once.
            gridLog.RefreshDataSource();
        }

        private void menuClearLog_Click(object sender, EventArgs e)
        {
            // This empties the logger's message list itself, not a filtered view of it.
            graphManager.Logger.Messages.Clear();
        }

        private bool ShowDebugMessages
        {
            get { return bShowDebugMessages; }
            set
            {
                bShowDebugMessages = value;
            }
        }

        private void viewLog_CustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            e.Visible = true;
            if (!bShowDebugMessages)
            {
                try
                {
                    // ListSourceRow indexes the bound list, which LoadDatasource set to this same
                    // Messages list; an index error leaves the row visible.
                    if (graphManager.Logger.Messages[e.ListSourceRow].MessageType == qualelia.Logging.Level.Debug)
                        e.Visible = false;
                }
                catch (Exception) { } //catch in case something is wrong with the list
            }
            // Handled tells the grid to use e.Visible instead of its own filter result.
            e.Handled = true;
        }

        #region IViewPreferencesNode Members

        List<IViewPreferencesNode> nodes = new List<IViewPreferencesNode>(); //not used
        public List<IViewPreferencesNode> Nodes { get { return nodes;} }

        #endregion

        /// <summary>
        /// Builds a read-only grid whose three columns bind to MessageType, Timestamp and Message,
        /// sorted newest first by Timestamp, and hooks up the draw, filter and mouse handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OfflineLogControl));
            this.gridLog = new DevExpress.XtraGrid.GridControl();
            this.viewLog = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.timeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.colMessage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.images = new System.Windows.Forms.ImageList();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip();
            this.menuShowDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.menuClearLog = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridLog
            // 
            resources.ApplyResources(this.gridLog, "gridLog");
            this.gridLog.MainView = this.viewLog;
            this.gridLog.Name = "gridLog";
            this.gridLog.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.timeEdit});
            this.gridLog.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewLog});
            // 
            // viewLog
            // 
            this.viewLog.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colType,
            this.colTime,
            this.colMessage});
            this.viewLog.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.viewLog.GridControl = this.gridLog;
            this.viewLog.Name = "viewLog";
            this.viewLog.OptionsBehavior.AutoPopulateColumns = false;
            this.viewLog.OptionsBehavior.Editable = false;
            this.viewLog.OptionsCustomization.AllowColumnMoving = false;
            this.viewLog.OptionsCustomization.AllowGroup = false;
            this.viewLog.OptionsFilter.AllowColumnMRUFilterList = false;
            this.viewLog.OptionsFilter.AllowMRUFilterList = false;
            this.viewLog.OptionsMenu.EnableColumnMenu = false;
            this.viewLog.OptionsMenu.EnableFooterMenu = false;
            this.viewLog.OptionsMenu.EnableGroupPanelMenu = false;
            this.viewLog.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewLog.OptionsSelection.EnableAppearanceHideSelection = false;
            this.viewLog.OptionsView.ShowGroupPanel = false;
            this.viewLog.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.False;
            this.viewLog.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colTime, DevExpress.Data.ColumnSortOrder.Descending)});
            resources.ApplyResources(this.viewLog, "viewLog");
            this.viewLog.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.viewLog_CustomDrawCell);
            this.viewLog.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.viewLog_CustomRowFilter);
            this.viewLog.MouseUp += new System.Windows.Forms.MouseEventHandler(this.viewLog_MouseUp);
            // 
            // colType
            // 
            resources.ApplyResources(this.colType, "colType");
            this.colType.FieldName = "MessageType";
            this.colType.Name = "colType";
            this.colType.OptionsColumn.FixedWidth = true;
            // 
            // colTime
            // 
            resources.ApplyResources(this.colTime, "colTime");
            this.colTime.ColumnEdit = this.timeEdit;
            this.colTime.FieldName = "Timestamp";
            this.colTime.Name = "colTime";
            this.colTime.OptionsColumn.FixedWidth = true;
            // 
            // timeEdit
            // 
            resources.ApplyResources(this.timeEdit, "timeEdit");
            this.timeEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.timeEdit.DisplayFormat.FormatString = "G";
            this.timeEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.timeEdit.Mask.EditMask = resources.GetString("timeEdit.Mask.EditMask");
            this.timeEdit.Name = "timeEdit";
            // 
            // colMessage
            // 
            resources.ApplyResources(this.colMessage, "colMessage");
            this.colMessage.FieldName = "Message";
            this.colMessage.Name = "colMessage";
            // 
            // images
            // 
            this.images.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.images, "images");
            this.images.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuShowDebug,
            this.menuClearLog});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // menuShowDebug
            // 
            this.menuShowDebug.Name = "menuShowDebug";
            resources.ApplyResources(this.menuShowDebug, "menuShowDebug");
            this.menuShowDebug.Click += new System.EventHandler(this.menuShowDebug_Click);
            // 
            // menuClearLog
            // 
            this.menuClearLog.Name = "menuClearLog";
            resources.ApplyResources(this.menuClearLog, "menuClearLog");
            this.menuClearLog.Click += new System.EventHandler(this.menuClearLog_Click);
            // 
            // OfflineLogControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridLog);
            this.Name = "OfflineLogControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList images;
        private DevExpress.XtraGrid.GridControl gridLog;
        private DevExpress.XtraGrid.Views.Grid.GridView viewLog;
        private DevExpress.XtraGrid.Columns.GridColumn colType;
        private DevExpress.XtraGrid.Columns.GridColumn colTime;
        private RepositoryItemDateEdit timeEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colMessage;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuShowDebug;
        private ToolStripMenuItem menuClearLog;
    }
}
