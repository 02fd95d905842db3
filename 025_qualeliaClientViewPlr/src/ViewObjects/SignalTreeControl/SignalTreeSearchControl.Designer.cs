using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using ColumnSortOrder = DevExpress.Data.ColumnSortOrder;

namespace qualelia.Client.View.Plr.ViewObjects.SignalTreeControl
{
    using Label = System.Windows.Forms.Label;

    internal class SignalTreeSearchControl : UserControl
    {
        private IViewHost3 viewHost = null;
        private IChannelTree3 channelTree = null;
        private BindingList<ISignalSearchResult> results = null;
        private const string GridColumnNodeName = "GridColumns";
        private const int ColumnSerializationVersion = 2;
        private const int colIdWidthMargin = 20;
        private const int MaxWidthSignalText = 255;
        private const int MaxHeightSignalText = 255;
        private const int dragMarginWidth = 2;
        private GridLayoutSerializer gridLayoutSerializer = null;

        public SignalTreeSearchControl(IViewHost3 viewHost, IChannelTree3 channelTree)
        {
            this.viewHost = viewHost;
            this.channelTree = channelTree;

            InitializeComponent();

            Init();
        }

        public bool AllowDrag { get; set; }

        private void Init()
        {
            colProvider.Visible = true;
            colId.Visible = true;
            colName.Visible = true;
            colComment1.Visible = false;
            colComment2.Visible = false;
            colModuleName.Visible = false;
            colGroupName.Visible = false;

            Size textSize = TextRenderer.MeasureText("[00000:00000]", gridControlResults.Font);
            colId.Width = colIdWidthMargin + textSize.Width;

            results = new BindingList<ISignalSearchResult>();

            gridControlResults.DataSource = results;

            gridViewResults.CustomDrawCell += gridViewResults_OnCustomDrawCell;
            gridViewResults.CustomDrawGroupRow += gridViewResults_OnCustomDrawGroupRow;
            gridViewResults.GroupRowHeight = 20;

            ckSearchInPreviousResults.CheckedChanged += ckSearchInPreviousResults_OnCheckedChanged;
            ckAddToPreviousResults.CheckedChanged += ckAddToPreviousResults_OnCheckedChanged;

            btnSearch.Click += btnSearch_OnClick;

            gridControlResults.MouseMove += gridControlResults_OnMouseMove;
            gridViewResults.MouseDown += gridViewResults_OnMouseDown;

            List<string> columnsToRemove = new List<string>() { colProvider.FieldName };
            gridLayoutSerializer = new GridLayoutSerializer(gridViewResults, ColumnSerializationVersion, columnsToRemove);

            ApplySettings();
        }

        public void ChannelsUpdated()
        {
            if (!string.IsNullOrEmpty(tbSearch.Text) || results.Count > 0)
            {
                Search();
            }
        }

        public void ApplySettings()
        {
            if (!string.IsNullOrEmpty(tbSearch.Text) || results.Count > 0)
            {
                Search();
            }
            
            //settings for context menu
            resultsContextMenu.Items.Clear();
            gridLayoutSerializer.AddCommandsToContextMenu(resultsContextMenu);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                if (tbSearch.Focused)
                {
                    Search();
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Serialization

        public void SaveToXml(System.Xml.XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(GridColumnNodeName);
            gridLayoutSerializer.SaveLayout(xmlOut);
            xmlOut.WriteEndElement();
        }

        public void LoadFromXml(System.Xml.XmlNode xmlIn)
        {
            var gridColumnNode = xmlIn[GridColumnNodeName];
            if (gridColumnNode != null)
            {
                gridLayoutSerializer.LoadLayout(gridColumnNode);
            }
        }

        #endregion

        #region Search

        private void ckSearchInPreviousResults_OnCheckedChanged(object sender, EventArgs e)
        {
            if (ckSearchInPreviousResults.Checked)
            {
                ckAddToPreviousResults.Checked = false;
            }
        }

        private void ckAddToPreviousResults_OnCheckedChanged(object sender, EventArgs e)
        {
            if (ckAddToPreviousResults.Checked)
            {
                ckSearchInPreviousResults.Checked = false;
            }
        }

        private void gridViewResults_OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            ImageList imageList = channelTree.ImageList;

            if (e.Column == colProvider)
            {
                //check if image is needed
                Image image = null;
                ErrorProviderMode mode = (ErrorProviderMode)e.CellValue;
                switch (mode)
                {
                    case ErrorProviderMode.CytaRio:
                        image = imageList.Images[(int)ImageIndex.cytaRio];
                        break;
                    case ErrorProviderMode.QualeliaHd:
                        image = imageList.Images[(int)ImageIndex.qualeliaHD];
                        break;
                }

                Point imgPoint = new Point(
                    e.Bounds.Location.X + e.Bounds.Width / 2 - image.Width / 2,
                    e.Bounds.Location.Y + e.Bounds.Height / 2 - image.Height / 2);
                e.Graphics.DrawImage(image, imgPoint);

                e.Handled = true;
            }
            else if (e.Column == colId)
            {
                ISignalSearchResult row = gridViewResults.GetRow(e.RowHandle) as ISignalSearchResult;
                if (row == null)
                {
                    return;
                }
                //find image to draw based on provider and data type
                int index = row.ImageIndex;
                if (index >= imageList.Images.Count)
                {
                    return;
                }
                Image image = imageList.Images[index];

                int imageMargin = 2;
                Point imgPoint = new Point(
                    e.Bounds.Location.X + imageMargin,
                    e.Bounds.Location.Y + e.Bounds.Height / 2 - image.Height / 2 + 1);
                e.Graphics.DrawImage(image, imgPoint);

                //do default drawing of GridColumn text
                Size size = e.Appearance.CalcTextSizeInt(e.Cache, e.DisplayText, int.MaxValue);
                Rectangle textRect = new Rectangle(
                    imgPoint.X + image.Width + imageMargin,
                    e.Bounds.Location.Y + e.Bounds.Height / 2 - size.Height / 2 - 1,
                    size.Width, size.Height);
                e.Appearance.DrawString(e.Cache, e.DisplayText, textRect);

                e.Handled = true;
            }
        }

        private void gridViewResults_OnCustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo info = e.Info as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo;
            if (info == null)
            {
                return;
            }

            if (info.Column == colProvider)
            {
                ErrorProviderMode mode = (ErrorProviderMode)gridViewResults.GetGroupRowValue(info.RowHandle, info.Column);

                string groupText = string.Empty;
                switch (mode)
                {
                    case ErrorProviderMode.CytaRio:
                        groupText = "cytaRio";
                        break;
                    case ErrorProviderMode.QualeliaHd:
                        groupText = "qualeliaHD";
                        break;
                }

                int count = gridViewResults.GetChildRowCount(e.RowHandle);
                var textBuilder = new System.Text.StringBuilder();
                textBuilder.Append(groupText);
                textBuilder.Append(" (");
                textBuilder.Append(string.Format(Plr.Properties.Resources.SignalCount, count));
                textBuilder.Append(")");
                info.GroupText = textBuilder.ToString();
            }
        }

        private void btnSearch_OnClick(object sender, EventArgs e)
        {
            Search();
        }

        #endregion

        #region Drag& Drop

        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

        private GridHitInfo hitMouseDown;

        private void gridViewResults_OnMouseDown(object sender, MouseEventArgs e)
        {
            Point pt = gridControlResults.PointToClient(Control.MousePosition);
            GridHitInfo info = gridViewResults.CalcHitInfo(pt);
            hitMouseDown = null;
            if (info.InRow)
            {
                hitMouseDown = info;
            }
        }

        private void gridControlResults_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!AllowDrag) return;

            if (hitMouseDown != null && e.Button == MouseButtons.Left)
            {
                Rectangle dragRect = Rectangle.Inflate(new Rectangle(
                    hitMouseDown.HitPoint,
                    Size.Empty), 2, 2);
                if (dragRect.Contains(e.Location))
                {
                    return;
                }

                List<ISignalSearchResult> signals = new List<ISignalSearchResult>();
                List<string> signalIds = new List<string>();
                foreach (int row in gridViewResults.GetSelectedRows())
                {
                    var extRes = gridViewResults.GetRow(row) as ISignalSearchResultExtended;
                    if (extRes != null)
                    {
                        signals.Add(extRes);
                        signalIds.AddRange(extRes.SignalIds);
                    }
                    else
                    {
                        var res = gridViewResults.GetRow(row) as ISignalSearchResult;
                        if (res != null)
                        {
                            signals.Add(res);
                            signalIds.Add(res.Key);
                        }
                    }
                }
                if (signals.Count <= 0)
                {
                    hitMouseDown = null;
                    return;
                }

                Bitmap dragImageBmp = CreateDragImage(signals);
                var dragObject = new ChannelDragObject(signalIds.ToArray());
                using (DragImage dragImage = new DragImage(dragImageBmp, Color.Transparent, new Point(-3, 0)))
                {
                    dragObject.DragImage = dragImage;
                    BeginDrag?.Invoke(this, EventArgs.Empty);
                    DoDragDrop(dragObject, DragDropEffects.Copy);
                    EndDrag?.Invoke(this, EventArgs.Empty);
                }
                hitMouseDown = null;
            }
        }

        private Bitmap CreateDragImage(List<ISignalSearchResult> signals)
        {
            ImageList imgLst = channelTree.ImageList;

            //create image
            Bitmap bitmap;
            int width = 0;
            int height = 0;
            using (Graphics gfx = gridControlResults.CreateGraphics())
            {
                foreach (ISignalSearchResult signal in signals)
                {
                    string text = signal.Id + " " + signal.Name;
                    width = Math.Max(width, (int)gfx.MeasureString(text, gridViewResults.PaintAppearance.Row.Font).Width);
                }
                width = Math.Min(MaxWidthSignalText, width + imgLst.ImageSize.Width + dragMarginWidth);
                height = Math.Min(MaxHeightSignalText, signals.Count * imgLst.ImageSize.Height);
                
                bitmap = new Bitmap(width, height, gfx);
            }
            
            height = imgLst.ImageSize.Height;
            width = imgLst.ImageSize.Width + dragMarginWidth;
            //textRect is rect to draw text over multiple characters
            Rectangle textRect = new Rectangle(width, 0, bitmap.Width - width, height);
            //imgRect is rect for image in front of each item (1 character)
            Rectangle imgRect = new Rectangle(Point.Empty, imgLst.ImageSize);

            using (Graphics gfx = Graphics.FromImage(bitmap))
            {
                gfx.FillRectangle(SystemBrushes.Highlight, 0, 0, bitmap.Width, bitmap.Height);
                foreach (var signal in signals)
                {
                    if (signal.ImageIndex < imgLst.Images.Count)
                    {
                        gfx.DrawImageUnscaled(imgLst.Images[signal.ImageIndex], imgRect);
                    }
                    gfx.DrawString(signal.Name, gridViewResults.PaintAppearance.Row.Font, SystemBrushes.HighlightText, textRect.Location);
                    textRect.Offset(0, textRect.Height);
                    imgRect.Offset(0, imgRect.Height);
                }
            }
            return bitmap;
        }

        #endregion

        #region Private methods

        private void Search()
        {
            try
            {
                using (new WaitCursor()) //show hourglass cursor
                {
                    if (!ckSearchInPreviousResults.Checked && !ckAddToPreviousResults.Checked)
                    {
                        results.Clear();
                    }

                    string pattern = "*" + tbSearch.Text + "*";
                    pattern = pattern.ToUpper();
                    bool searchInComments = ckSearchComments.Checked;
                    if (ckSearchInPreviousResults.Checked)
                    {
                        //search in previous results (recursive+ together with previous search)
                        SearchInResults(pattern, searchInComments);
                    }
                    else
                    {
                        //search in signal tree without returning GroupSignals
                        SearchInSignalTree(pattern, searchInComments);
                    }

                    gridControlResults.RefreshDataSource();
                    gridViewResults.ExpandAllGroups();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void SearchInResults(string searchPattern, bool searchInComments)
        {
            for (int i = results.Count - 1; i >= 0; i--)
            {
                if (!SearchHelper.MatchString(searchPattern, results[i].Id))
                {
                    if (!SearchHelper.MatchString(searchPattern, results[i].Name))
                    {
                        if (!searchInComments || !SearchHelper.MatchString(searchPattern, results[i].Comment1))
                        {
                            if (!searchInComments || !SearchHelper.MatchString(searchPattern, results[i].Comment2))
                            {
                                results.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }

        private void SearchInSignalTree(string searchPattern, bool searchInComments)
        {
            //search in signal tree without GroupSignals
            List<ISignalSearchResult> foundSignals = channelTree.Search(searchPattern, searchInComments);
            if (ckAddToPreviousResults.Checked && foundSignals.Count > 0 && results.Count > 0)
            {
                //remove already found signals from new list
                for (int i = foundSignals.Count - 1; i >= 0; i--)
                {
                    bool found = false;
                    foreach (var res in results)
                    {
                        if (res.Key == foundSignals[i].Key)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        foundSignals.RemoveAt(i);
                    }
                }
            }

            bool raiseEvent = results.RaiseListChangedEvents;
            results.RaiseListChangedEvents = false;
            foreach (ISignalSearchResult signal in foundSignals)
            {
                results.Add(signal);
            }
            results.RaiseListChangedEvents = raiseEvent;
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalTreeSearchControl));
            this.ckSearchComments = new System.Windows.Forms.CheckBox();
            this.resultsContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComment1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComment2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModuleName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ckAddToPreviousResults = new System.Windows.Forms.CheckBox();
            this.ckSearchInPreviousResults = new System.Windows.Forms.CheckBox();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.lbSearch = new System.Windows.Forms.Label();
            this.gridControlResults = new DevExpress.XtraGrid.GridControl();
            this.gridViewResults = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProvider = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnSearch = new System.Windows.Forms.Button();
            this.colGroupName = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewResults)).BeginInit();
            this.SuspendLayout();
            // 
            // ckSearchComments
            // 
            resources.ApplyResources(this.ckSearchComments, "ckSearchComments");
            this.ckSearchComments.Name = "ckSearchComments";
            // 
            // resultsContextMenu
            // 
            this.resultsContextMenu.Name = "gridContextMenu";
            resources.ApplyResources(this.resultsContextMenu, "resultsContextMenu");
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            // 
            // colComment1
            // 
            resources.ApplyResources(this.colComment1, "colComment1");
            this.colComment1.FieldName = "Comment1";
            this.colComment1.Name = "colComment1";
            this.colComment1.OptionsColumn.AllowEdit = false;
            // 
            // colComment2
            // 
            resources.ApplyResources(this.colComment2, "colComment2");
            this.colComment2.FieldName = "Comment2";
            this.colComment2.Name = "colComment2";
            this.colComment2.OptionsColumn.AllowEdit = false;
            // 
            // colModuleName
            // 
            resources.ApplyResources(this.colModuleName, "colModuleName");
            this.colModuleName.FieldName = "Module";
            this.colModuleName.Name = "colModuleName";
            this.colModuleName.OptionsColumn.AllowEdit = false;
            // 
            // ckAddToPreviousResults
            // 
            resources.ApplyResources(this.ckAddToPreviousResults, "ckAddToPreviousResults");
            this.ckAddToPreviousResults.Name = "ckAddToPreviousResults";
            // 
            // ckSearchInPreviousResults
            // 
            resources.ApplyResources(this.ckSearchInPreviousResults, "ckSearchInPreviousResults");
            this.ckSearchInPreviousResults.Name = "ckSearchInPreviousResults";
            // 
            // tbSearch
            // 
            resources.ApplyResources(this.tbSearch, "tbSearch");
            this.tbSearch.Name = "tbSearch";
            // 
            // lbSearch
            // 
            resources.ApplyResources(this.lbSearch, "lbSearch");
            this.lbSearch.Name = "lbSearch";
            // 
            // gridControlResults
            // 
            resources.ApplyResources(this.gridControlResults, "gridControlResults");
            this.gridControlResults.ContextMenuStrip = this.resultsContextMenu;
            this.gridControlResults.MainView = this.gridViewResults;
            this.gridControlResults.Name = "gridControlResults";
            this.gridControlResults.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewResults});
            // 
            // gridViewResults
            // 
            this.gridViewResults.Appearance.GroupRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewResults.Appearance.GroupRow.BackColor")));
            this.gridViewResults.Appearance.GroupRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridViewResults.Appearance.GroupRow.BackColor2")));
            this.gridViewResults.Appearance.GroupRow.BorderColor = ((System.Drawing.Color)(resources.GetObject("gridViewResults.Appearance.GroupRow.BorderColor")));
            this.gridViewResults.Appearance.GroupRow.Options.UseBackColor = true;
            this.gridViewResults.Appearance.GroupRow.Options.UseBorderColor = true;
            this.gridViewResults.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colProvider,
            this.colId,
            this.colName,
            this.colComment1,
            this.colComment2,
            this.colModuleName,
            this.colGroupName});
            this.gridViewResults.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewResults.GridControl = this.gridControlResults;
            this.gridViewResults.GroupCount = 1;
            this.gridViewResults.Name = "gridViewResults";
            this.gridViewResults.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewResults.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewResults.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewResults.OptionsBehavior.Editable = false;
            this.gridViewResults.OptionsCustomization.AllowFilter = false;
            this.gridViewResults.OptionsMenu.EnableColumnMenu = false;
            this.gridViewResults.OptionsMenu.EnableFooterMenu = false;
            this.gridViewResults.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewResults.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewResults.OptionsSelection.MultiSelect = true;
            this.gridViewResults.OptionsView.ColumnAutoWidth = false;
            this.gridViewResults.OptionsView.ShowGroupPanel = false;
            this.gridViewResults.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewResults.OptionsView.ShowIndicator = false;
            this.gridViewResults.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewResults.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewResults.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colProvider, DevExpress.Data.ColumnSortOrder.Descending)});
            // 
            // colProvider
            // 
            resources.ApplyResources(this.colProvider, "colProvider");
            this.colProvider.FieldName = "ProviderId";
            this.colProvider.Name = "colProvider";
            this.colProvider.OptionsColumn.AllowEdit = false;
            // 
            // colId
            // 
            resources.ApplyResources(this.colId, "colId");
            this.colId.FieldName = "Id";
            this.colId.Name = "colId";
            this.colId.OptionsColumn.AllowEdit = false;
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.UseVisualStyleBackColor = true;
            // 
            // colGroupName
            // 
            resources.ApplyResources(this.colGroupName, "colGroupName");
            this.colGroupName.FieldName = "Group";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.OptionsColumn.AllowEdit = false;
            // 
            // SignalTreeSearchControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.gridControlResults);
            this.Controls.Add(this.ckSearchComments);
            this.Controls.Add(this.ckAddToPreviousResults);
            this.Controls.Add(this.ckSearchInPreviousResults);
            this.Controls.Add(this.tbSearch);
            this.Controls.Add(this.lbSearch);
            this.Name = "SignalTreeSearchControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridControlResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private CheckBox ckSearchComments;
        private CheckBox ckAddToPreviousResults;
        private CheckBox ckSearchInPreviousResults;
        private TextBox tbSearch;
        private Label lbSearch;
        private ContextMenuStrip resultsContextMenu;
        private GridControl gridControlResults;
        private GridView gridViewResults;
        private GridColumn colName;
        private GridColumn colComment1;
        private GridColumn colComment2;
        private GridColumn colModuleName;
        private GridColumn colProvider;
        private GridColumn colId;
        private Button btnSearch;
        private GridColumn colGroupName;
    }

    //show hourglass cursor
    internal class WaitCursor : IDisposable
    {
        private Cursor savedCursor;
        public WaitCursor()
        {
            savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = savedCursor;
        }
    }
}
