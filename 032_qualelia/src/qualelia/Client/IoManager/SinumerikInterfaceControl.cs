/*
 * Shows live diagnostics for up to 240 connections in a banded grid and edits four option flags of
 * a data object. iomax stores the object and loads the check boxes, and iomay writes them back.
 * ionl registers a repeating diagnostic request and keeps its id, but it does nothing until iomax
 * has set the object. iomac takes the matching result list, pushes one entry into each row object
 * and repaints. The draw handlers then color each row by its state and format its cells, and the
 * tooltip handler explains overloaded rows.
 */
using qualelia.Client.IoManager.Sinumerik;
using qualelia.IoConfiguration.Sinumerik;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    public class SinumerikInterfaceControl : UserControl, iomid, iomih
    {
        /// <summary>
        /// The 240 row objects are created once and bound as the data source; later updates change
        /// only the snapshot each one holds, so the binding is never reset.
        /// </summary>
        public SinumerikInterfaceControl()
        {
            InitializeComponent();
            connections = new SinumerikConnectionInfo[240];
            for (int i = 0; i < connections.Length; i++)
            {
                connections[i] = new SinumerikConnectionInfo();
            }
            gridControl1.DataSource = connections;

            // Captions from resources hold the characters backslash-r-backslash-n literally; this
            // turns them into real line breaks so that headers can span two lines.
            foreach (DevExpress.XtraGrid.Views.BandedGrid.GridBand band in bandedGridView1.Bands)
            {
                band.Caption = band.Caption.Replace("\\r\\n", "\r\n");
            }

            foreach (DevExpress.XtraGrid.Columns.GridColumn column in bandedGridView1.Columns)
            {
                column.Caption = column.Caption.Replace("\\r\\n", "\r\n");
            }
        }

        /// <summary>
        /// Copies the four check box states into the object stored by iomax, which must have run
        /// first because this code reads that object without a null check.
        /// </summary>
        public void iomay()
        {
            ((iocqo)this.data).ioca = this.ckClear.Checked;
            this.data.iocb = this.ckAllowInaccessible.Checked;
            this.data.iocat = this.ckAllowInaccessibleOperands.Checked;
            this.data.ioca = this.ckAutoRestartPda.Checked;
        }

        /// <summary>
        /// Keeps the object for later calls and loads the check boxes from it; an object of another
        /// type leaves data null, and the next line then throws.
        /// </summary>
        public void iomax(object dataObject, object context)
        {
            this.data = (dataObject as iocbmx);

            this.ckClear.Checked = ((iocqo)this.data).ioca;
            this.ckAllowInaccessible.Checked = this.data.iocb;
            this.ckAllowInaccessibleOperands.Checked = this.data.iocat;
            this.ckAutoRestartPda.Checked = this.data.ioca;
        }

        public void ionl(qualelia.IDiagnoseProvider idp)
        {
            if (this.data == null || idp == null)
                return;

            // Registers one SinumUpdate request with a 250 ms interval. The returned id is what
            // iomac filters on, and any failure here leaves the previous id in place.
            try
            {
                DiagnoseRequest[] drs = new DiagnoseRequest[1];
                drs[0] = new DiagnoseRequest();
                drs[0].RequestType = qualelia.DiagnoseRequestType.SinumUpdate;

                this.diagRequestId = idp.SetRequests(drs, 250); //interval in MS
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// Ignores results with a different id, and also a first result that is not a list of
        /// diagnostics.
        /// </summary>
        public void iomac(string source, int requestId, object[] results)
        {
            if (this.diagRequestId != requestId) return;List<SinumerikXplorerDiag> l = results[0] as List<SinumerikXplorerDiag>; 
            if (l == null) return;
            

            // Row i gets list entry i, and rows past the end of the list get null and show as
            // unconfigured. For example, 3 entries fill rows 0 to 2 and clear rows 3 to 239, and
            // any entries past 240 are dropped.
            for (int i = 0; i < connections.Length; i++)
            {
                if (i < l.Count)
                    connections[i].UpdateInfo(l[i]);
                else
                    connections[i].UpdateInfo(null);
            }

            // Invalidate only asks for a repaint; the custom draw handlers read the new values
            // when they run.
            bandedGridView1.Invalidate();
        }

        /// <summary>
        /// Sends the counter reset command. Nothing happens if the provider does not implement
        /// IDiagnoseProvider2, and errors from the command are discarded.
        /// </summary>
        private void btResetCounters_Click(object sender, EventArgs e)
        {
            qualelia.IDiagnoseProvider2 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
            if (provider == null) return;

            try
            {
                provider.DoCommand(qualelia.DiagCommandType.SinumResetCounters, null);
            }
            catch (Exception) { }
        }

        private void bandedGridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (e.RowHandle < 0 || view == null)
                return;

            // Clears the text and image so that the default painter draws only the indicator
            // background, and the row number is drawn over it below.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            // The StringFormat is created on first paint and reused afterwards.
            if (this.rowIndicatorFormat == null)
            {
                this.rowIndicatorFormat = new StringFormat();
                this.rowIndicatorFormat.Alignment = StringAlignment.Far;
            }

            // The rectangle is moved 2 pixels down and narrowed by 4 pixels, so the right-aligned
            // row handle, counted from 0, keeps a small right margin.
            Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), rect, this.rowIndicatorFormat);
            e.Handled = true;
        }

        private void bandedGridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;

            SinumerikConnectionInfo info = view.GetRow(e.RowHandle) as SinumerikConnectionInfo;
            if (info == null) return;

            // Gainsboro marks no data, red marks configured but not connected, orange marks
            // connected and overloaded, and pale green covers every other case.
            e.Appearance.BackColor = !info.Configured ? Color.Gainsboro :
                                        ((info.Connected) ?
                                        (info.IsOverload ? Color.Orange : Color.PaleGreen ) :
                                          Color.Red);

            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            // Configured rows replace the bound value with formatted text, giving times one
            // decimal as in "12.3 ms"; only the name column is left-aligned.
            if (info.Configured)
            {
                if (e.Column == this.colName)
                {
                    e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    e.DisplayText = info.Name;
                }
                else if (e.Column == this.colError)
                {
                    e.DisplayText = info.NrErrors.ToString();
                }
                else if (e.Column == this.colDataSize)
                {
                    e.DisplayText = info.DataSize;
                }
                else if (e.Column == this.colUpdate)
                {
                    e.DisplayText = info.ActUpdateTime.ToString("f1") + " ms";
                }
                else if (e.Column == this.colAct)
                {
                    e.DisplayText = info.ActCycleTime.ToString("f1") + " ms";
                }
                else if (e.Column == this.colAvg)
                {
                    e.DisplayText = info.AvgCycleTime.ToString("f1") + " ms";
                }
                else if (e.Column == this.colMin)
                {
                    e.DisplayText = info.MinCycleTime.ToString("f1") + " ms";
                }
                else if (e.Column == this.colMax)
                {
                    e.DisplayText = info.MaxCycleTime.ToString("f1") + " ms";
                }
            }
            else
            {
                // Every cell of a row without data shows "?".
                e.DisplayText = "?";
            }
        }

        private void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != this.gridControl1)
                return;

            DevExpress.XtraGrid.Views.Grid.GridView view = this.gridControl1.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;

            if (view == null)
                return;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
            if (hitInfo.InRow)
            {
                // The tooltip is chosen when the pointer enters a row and is kept until the
                // pointer enters another row.
                if (this.lastToolTipRow != hitInfo.RowHandle)
                {
                    this.lastToolTipRow = hitInfo.RowHandle;//remember so the object doesn't get recreated every time 
                    SinumerikConnectionInfo info = view.GetRow(this.lastToolTipRow) as SinumerikConnectionInfo;
                    if (info != null && info.IsOverload)
                    {
                        // The tooltip key joins the hit area and the row handle, and its text is
                        // looked up with the update time as its argument.
                        this.toolTipInfo = new DevExpress.Utils.ToolTipControlInfo(hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString(), global::iomf.ioma("CodesysAnalyzerOverloadDetected", info.UpdateTime));
                    }
                    else
                    {
                        this.toolTipInfo = null;
                    }
                }

                if (toolTipInfo != null)
                    e.Info = toolTipInfo;
            }
        }

        private void btOpenLogFile_Click(object sender, EventArgs e)
        {
            // Passes a folder containing the %serverpath% placeholder, together with the file
            // name, to iomjp.ape.iomhy.
            iomjp.ape.iomhy(@"%serverpath%log", "SINUMERIKLog.txt");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds five top-level bands; the last one groups four child bands for actual, average,
        /// minimum and maximum cycle time. Each column's FieldName names a SinumerikConnectionInfo
        /// property. Column headers are hidden so the band captions serve as headers, and editing,
        /// sorting, filtering, grouping and column moving are turned off. The tooltip controller
        /// shows and reshows after 1 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SinumerikInterfaceControl));
            this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
            this.ckClear = new System.Windows.Forms.CheckBox();
            this.btOpenLogFile = new System.Windows.Forms.Button();
            this.btResetCounters = new System.Windows.Forms.Button();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colError = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colDataSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colUpdate = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand7 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand8 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand9 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.ckAllowInaccessibleOperands = new System.Windows.Forms.CheckBox();
            this.ckAutoRestartPda = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // ckAllowInaccessible
            // 
            resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
            this.ckAllowInaccessible.Name = "ckAllowInaccessible";
            // 
            // ckClear
            // 
            resources.ApplyResources(this.ckClear, "ckClear");
            this.ckClear.Name = "ckClear";
            this.ckClear.UseVisualStyleBackColor = true;
            // 
            // btOpenLogFile
            // 
            resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
            this.btOpenLogFile.Name = "btOpenLogFile";
            this.btOpenLogFile.UseVisualStyleBackColor = true;
            this.btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.bandedGridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.bandedGridView1});
            // 
            // bandedGridView1
            // 
            this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gridBand2,
            this.gridBand5,
            this.gridBand3,
            this.gridBand4});
            this.bandedGridView1.ColumnPanelRowHeight = 40;
            this.bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colName,
            this.colError,
            this.colUpdate,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax,
            this.colDataSize});
            this.bandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.bandedGridView1.GridControl = this.gridControl1;
            this.bandedGridView1.IndicatorWidth = 28;
            this.bandedGridView1.Name = "bandedGridView1";
            this.bandedGridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.bandedGridView1.OptionsBehavior.Editable = false;
            this.bandedGridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.bandedGridView1.OptionsCustomization.AllowColumnMoving = false;
            this.bandedGridView1.OptionsCustomization.AllowFilter = false;
            this.bandedGridView1.OptionsCustomization.AllowGroup = false;
            this.bandedGridView1.OptionsCustomization.AllowSort = false;
            this.bandedGridView1.OptionsMenu.EnableColumnMenu = false;
            this.bandedGridView1.OptionsMenu.EnableFooterMenu = false;
            this.bandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.bandedGridView1.OptionsView.ShowColumnHeaders = false;
            this.bandedGridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.bandedGridView1.OptionsView.ShowGroupPanel = false;
            this.bandedGridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.bandedGridView1_CustomDrawRowIndicator);
            this.bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.bandedGridView1_CustomDrawCell);
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.colName);
            this.gridBand1.OptionsBand.AllowMove = false;
            this.gridBand1.VisibleIndex = 0;
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // gridBand2
            // 
            resources.ApplyResources(this.gridBand2, "gridBand2");
            this.gridBand2.Columns.Add(this.colError);
            this.gridBand2.OptionsBand.AllowMove = false;
            this.gridBand2.VisibleIndex = 1;
            // 
            // colError
            // 
            this.colError.AppearanceCell.Options.UseTextOptions = true;
            this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colError, "colError");
            this.colError.FieldName = "NrErrors";
            this.colError.Name = "colError";
            // 
            // gridBand5
            // 
            resources.ApplyResources(this.gridBand5, "gridBand5");
            this.gridBand5.Columns.Add(this.colDataSize);
            this.gridBand5.OptionsBand.AllowMove = false;
            this.gridBand5.VisibleIndex = 2;
            // 
            // colDataSize
            // 
            this.colDataSize.AppearanceCell.Options.UseTextOptions = true;
            this.colDataSize.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colDataSize, "colDataSize");
            this.colDataSize.FieldName = "DataSize";
            this.colDataSize.Name = "colDataSize";
            // 
            // gridBand3
            // 
            resources.ApplyResources(this.gridBand3, "gridBand3");
            this.gridBand3.Columns.Add(this.colUpdate);
            this.gridBand3.OptionsBand.AllowMove = false;
            this.gridBand3.VisibleIndex = 3;
            // 
            // colUpdate
            // 
            this.colUpdate.AppearanceCell.Options.UseTextOptions = true;
            this.colUpdate.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colUpdate, "colUpdate");
            this.colUpdate.FieldName = "ActUpdateTime";
            this.colUpdate.Name = "colUpdate";
            // 
            // gridBand4
            // 
            resources.ApplyResources(this.gridBand4, "gridBand4");
            this.gridBand4.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand6,
            this.gridBand7,
            this.gridBand8,
            this.gridBand9});
            this.gridBand4.OptionsBand.AllowMove = false;
            this.gridBand4.VisibleIndex = 4;
            // 
            // gridBand6
            // 
            resources.ApplyResources(this.gridBand6, "gridBand6");
            this.gridBand6.Columns.Add(this.colAct);
            this.gridBand6.OptionsBand.AllowMove = false;
            this.gridBand6.VisibleIndex = 0;
            // 
            // colAct
            // 
            this.colAct.AppearanceCell.Options.UseTextOptions = true;
            this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAct, "colAct");
            this.colAct.FieldName = "ActCycleTime";
            this.colAct.Name = "colAct";
            // 
            // gridBand7
            // 
            resources.ApplyResources(this.gridBand7, "gridBand7");
            this.gridBand7.Columns.Add(this.colAvg);
            this.gridBand7.OptionsBand.AllowMove = false;
            this.gridBand7.VisibleIndex = 1;
            // 
            // colAvg
            // 
            this.colAvg.AppearanceCell.Options.UseTextOptions = true;
            this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAvg, "colAvg");
            this.colAvg.FieldName = "AvgCycleTime";
            this.colAvg.Name = "colAvg";
            // 
            // gridBand8
            // 
            resources.ApplyResources(this.gridBand8, "gridBand8");
            this.gridBand8.Columns.Add(this.colMin);
            this.gridBand8.OptionsBand.AllowMove = false;
            this.gridBand8.VisibleIndex = 2;
            // 
            // colMin
            // 
            this.colMin.AppearanceCell.Options.UseTextOptions = true;
            this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMin, "colMin");
            this.colMin.FieldName = "MinCycleTime";
            this.colMin.Name = "colMin";
            // 
            // gridBand9
            // 
            resources.ApplyResources(this.gridBand9, "gridBand9");
            this.gridBand9.Columns.Add(this.colMax);
            this.gridBand9.OptionsBand.AllowMove = false;
            this.gridBand9.VisibleIndex = 3;
            // 
            // colMax
            // 
            this.colMax.AppearanceCell.Options.UseTextOptions = true;
            this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.FieldName = "MaxCycleTime";
            this.colMax.Name = "colMax";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // toolTipController1
            // 
            this.toolTipController1.InitialDelay = 1;
            this.toolTipController1.ReshowDelay = 1;
            this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // ckAllowInaccessibleOperands
            // 
            resources.ApplyResources(this.ckAllowInaccessibleOperands, "ckAllowInaccessibleOperands");
            this.ckAllowInaccessibleOperands.Name = "ckAllowInaccessibleOperands";
            // 
            // ckAutoRestartPda
            // 
            resources.ApplyResources(this.ckAutoRestartPda, "ckAutoRestartPda");
            this.ckAutoRestartPda.Name = "ckAutoRestartPda";
            this.ckAutoRestartPda.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckAutoRestartPda);
            this.Controls.Add(this.ckAllowInaccessibleOperands);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.btOpenLogFile);
            this.Controls.Add(this.btResetCounters);
            this.Controls.Add(this.ckAllowInaccessible);
            this.Controls.Add(this.ckClear);
            this.Name = "SinumerikInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Set by iomax; ionl does nothing while it is null.
        /// </summary>
        private iocbmx data;
        /// <summary>
        /// Id returned by SetRequests; iomac ignores results that carry any other id.
        /// </summary>
        private int diagRequestId;
        private SinumerikConnectionInfo[] connections;
        private System.Drawing.StringFormat rowIndicatorFormat;
        /// <summary>
        /// -1 means that no row has been hovered yet.
        /// </summary>
        private int lastToolTipRow = -1;
        /// <summary>
        /// Null means the current row has no tooltip.
        /// </summary>
        private DevExpress.Utils.ToolTipControlInfo toolTipInfo = null;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox ckAllowInaccessible;
        private System.Windows.Forms.CheckBox ckClear;
        private System.Windows.Forms.Button btOpenLogFile;
        private System.Windows.Forms.Button btResetCounters;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colError;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDataSize;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colUpdate;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand6;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAct;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand7;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAvg;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand8;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMin;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand9;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMax;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        protected DevExpress.Utils.ToolTipController toolTipController1;
        private System.Windows.Forms.CheckBox ckAllowInaccessibleOperands;
        private System.Windows.Forms.CheckBox ckAutoRestartPda;
    }
}
