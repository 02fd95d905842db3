/*
 * Shows spectrum band and marker readings in two read-only grids side by side in a split
 * container, with bands in the first panel and markers in the second. SetModule records the
 * module, shows the marker grid only for one module type and empties both bound lists.
 * UpdateValues then does one of two things for each grid: it binds the grid to the incoming list,
 * or, when the row count is unchanged, copies fields into the existing row objects. Both views
 * share one handler that draws each row's band or marker number in the row indicator. The band
 * view colours RMS and peak cells from their alarm and alert strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Columns;
using cytaRio.Shared.Inspectra;

namespace qualelia.Client
{
	public class iomapy : UserControl
	{
		iocafq module;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer splitContainer;
		private DevExpress.XtraGrid.GridControl markerGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView markerView;
		private DevExpress.XtraGrid.Columns.GridColumn markerNameColumn;
        private DevExpress.XtraGrid.Columns.GridColumn freqColumn;
        private DevExpress.XtraGrid.Columns.GridColumn valueColumn;
		private DevExpress.XtraGrid.GridControl bandGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView bandView;
		private DevExpress.XtraGrid.Columns.GridColumn bandNameColumn;
		private DevExpress.XtraGrid.Columns.GridColumn centerColumn;
		private DevExpress.XtraGrid.Columns.GridColumn deltaColumn;
		private DevExpress.XtraGrid.Columns.GridColumn peakColumn;
        private DevExpress.XtraGrid.Columns.GridColumn peakFreqColumn;
		private DevExpress.XtraGrid.Columns.GridColumn rmsColumn;

        private System.Drawing.Color grayColor = System.Drawing.Color.Gray;
        private System.Drawing.Color greenColor = System.Drawing.Color.Green;
        private System.Drawing.Color redColor = System.Drawing.Color.Red;
        private System.Drawing.Color yellowColor = System.Drawing.Color.Yellow;

        public iomapy()
		{
            InitializeComponent();

            Dock = DockStyle.Fill;

            components = new System.ComponentModel.Container();
            // Both views use the same indicator handler, which tells band rows from marker rows by
            // the type of the row object; the band view's cell handler is attached in
            // InitializeComponent instead.
            bandView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(OnCustomDrawRowIndicator);
            markerView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(OnCustomDrawRowIndicator);
		}

		public void SetModule(iocafq newModule)
		{
			module = newModule;
            // The cast to iocalv throws if the module is not one, and a null module gives a
            // NullReferenceException. The marker grid is shown again when a module of the checked
            // type is set.
            if(((iocalv)(newModule)).iojn != qualelia.IoConfiguration.ModuleType.ModuleTypeDeviceActiveTwo)
			    HideMarkerGrid();
            else
                markerGrid.Visible = true;
            // Clearing the bound lists in place keeps the same BindingList as DataSource, so the
            // next UpdateValues finds a count of zero and rebinds unless it also brings zero
            // values.
            System.ComponentModel.BindingList<iomapz> bandList = bandGrid.DataSource as System.ComponentModel.BindingList<iomapz>;
            if (bandList != null)
            {
                bandList.Clear();
            }
            System.ComponentModel.BindingList<iomaqa> markerList = markerGrid.DataSource as System.ComponentModel.BindingList<iomaqa>;
            if (markerList != null)
            {
                markerList.Clear();
            }
		}

        private void HideMarkerGrid()
        {
            markerGrid.Visible = false;
        }

        /// <summary>
        /// Syncs each grid with its incoming list, markers first. If a grid already holds a list
        /// with exactly as many rows as there are values, the values are copied field by field, by
        /// index, into the existing row objects; otherwise the grid is bound to a new BindingList
        /// over the incoming list, whose items then become the rows. For example, three shown rows
        /// and three new values update in place, while four new values rebind. Matching by index
        /// relies on the views allowing no sorting or filtering, so row i is list item i.
        /// </summary>
        public void UpdateValues(List<iomapz> bandValues, List<iomaqa> markerValues)
        {
            bool sameCount = false;
            System.ComponentModel.BindingList<iomaqa> markerList = markerGrid.DataSource as System.ComponentModel.BindingList<iomaqa>;
            if (markerList != null)
            {
                if (markerList.Count == markerValues.Count)
                {
                    sameCount = true;
                }
            }
            if (!sameCount)
            {
                markerGrid.DataSource = new BindingList<iomaqa>(markerValues);
                markerView.RefreshData();
            }
            else
            {
                // Only the fields copied here reach existing rows. Any other property of the new
                // values keeps its old value until the row count changes.
                for (int i = 0; i < markerValues.Count; i++)
                {
                    markerList[i].MarkerName = markerValues[i].MarkerName;
                    markerList[i].MarkerNumber = markerValues[i].MarkerNumber;
                    markerList[i].FirstCalculationReady = markerValues[i].FirstCalculationReady;
                    markerList[i].Freq = markerValues[i].Freq;
                    markerList[i].Value = markerValues[i].Value;
                    markerList[i].Valid = markerValues[i].Valid;
                }
            }
            // Runs on both paths so that values copied into existing row objects are redrawn, not
            // only freshly bound lists.
            markerView.RefreshData();
            markerView.Invalidate();

            System.ComponentModel.BindingList<iomapz> bandList = bandGrid.DataSource as System.ComponentModel.BindingList<iomapz>;
            sameCount = false;
            if (bandList != null)
            {
                if (bandList.Count == bandValues.Count)
                {
                    sameCount = true;
                }
            }

            if (!sameCount)
            {
                bandGrid.DataSource = new BindingList<iomapz>(bandValues);
                bandView.RefreshData();
            }
            else
            {
                for (int i = 0; i < bandValues.Count; i++)
                {
                    // Copied by index as for markers; this set of fields decides what an in-place
                    // update refreshes, including the event limits, status and metadata of each
                    // band.
                    bandList[i].BandName = bandValues[i].BandName;
                    bandList[i].BandNumber = bandValues[i].BandNumber;
                    bandList[i].FirstCalculationReady = bandValues[i].FirstCalculationReady;
                    bandList[i].LowerFreq = bandValues[i].LowerFreq;
                    bandList[i].UpperFreq = bandValues[i].UpperFreq;
                    bandList[i].RMSActive = bandValues[i].RMSActive;
                    bandList[i].RMSValue = bandValues[i].RMSValue;
                    bandList[i].PeakActive = bandValues[i].PeakActive;
                    bandList[i].PeakValue = bandValues[i].PeakValue;
                    bandList[i].PeakFreqActive = bandValues[i].PeakFreqActive;
                    bandList[i].PeakFreqValue = bandValues[i].PeakFreqValue;
                    bandList[i].StatusBandEvents = bandValues[i].StatusBandEvents;
                    bandList[i].EventsLimits = bandValues[i].EventsLimits;
                    bandList[i].ValidEventMetadata = bandValues[i].ValidEventMetadata;
                    bandList[i].Valid = bandValues[i].Valid;
                }
            }
            bandView.RefreshData();
            bandView.Invalidate();
        }

		/// <summary>
		/// Binds both grids to new empty lists, after which any non-empty UpdateValues rebinds
		/// because the counts differ.
		/// </summary>
		public void Clear()
		{
			markerGrid.DataSource = new BindingList<iomaqa>();
			markerView.RefreshData();

			bandGrid.DataSource = new BindingList<iomapz>();
			bandView.RefreshData();
		}

        protected void OnCustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            // Indicators outside the area being repainted are skipped entirely.
            System.Drawing.RectangleF clipborder = e.Graphics.ClipBounds;
            if (!clipborder.IntersectsWith(e.Bounds))
              return;  // do nothing, because cell don't visible

            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;

            // Negative handles are not data rows and keep the grid's default indicator.
            if (e.RowHandle < 0 || view == null)
                return;

            // Paints the indicator background with no text or image, so the number drawn below is
            // its only content.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            // The new-item row gets the blank background only.
            if (view.IsNewItemRow(e.RowHandle))
                return;

            // A band row is tried first and a marker row second; a row of neither type, or a
            // number below zero, leaves the indicator blank with Handled unset.
            int index = -1;
            iomapz bandvalue = view.GetRow(e.RowHandle) as iomapz;
            if (bandvalue != null)
            {
                index = bandvalue.BandNumber;
            }
            else
            {
                iomaqa markervalue = view.GetRow(e.RowHandle) as iomaqa;
                if (markervalue != null)
                {
                    index = markervalue.MarkerNumber;
                }
            }

            if (index < 0)
                return;

            // Right-aligned text box shifted 2 pixels down and 4 pixels in from the right edge;
            // with an indicator width of 35, a band numbered 12 shows "12" near the right side of
            // the indicator.
            System.Drawing.RectangleF rectRow = new System.Drawing.RectangleF(
                e.Bounds.Left,
                e.Bounds.Top + 2,
                e.Bounds.Width - 4,
                e.Bounds.Height);
            // index is at least zero here, so the cast keeps its value.
            uint number = (uint)index;
            System.Drawing.StringFormat format = new System.Drawing.StringFormat();
            format.Alignment = System.Drawing.StringAlignment.Far;
            e.Graphics.DrawString(
                number.ToString(),
                e.Appearance.Font,
                e.Appearance.GetForeBrush(e.Cache),
                rectRow, format);
            e.Handled = true;
        }

        /// <summary>
        /// Colours RMS and peak cells of the band grid: a non-empty alarm string gives red,
        /// otherwise a non-empty alert string gives yellow, otherwise the default background stays.
        /// Alarm wins when both strings are set.
        /// </summary>
        private void OnCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column == rmsColumn
                || e.Column == peakColumn
                || e.Column == peakFreqColumn)
            {
                iomapz bandvalue = bandView.GetRow(e.RowHandle) as iomapz;
                if (bandvalue != null)
                {
                    if (e.Column == rmsColumn)
                    {
                        if(!string.IsNullOrEmpty(bandvalue.RMSAlarmEventString))
                            e.Appearance.BackColor = System.Drawing.Color.Red;
                        else if(!string.IsNullOrEmpty(bandvalue.RMSAlertEventString))
                            e.Appearance.BackColor = System.Drawing.Color.Yellow;
                    }
                    else if (e.Column == peakColumn)
                    {
                        if (!string.IsNullOrEmpty(bandvalue.PeakAlarmEventString))
                            e.Appearance.BackColor = System.Drawing.Color.Red;
                        else if (!string.IsNullOrEmpty(bandvalue.PeakAlertEventString))
                            e.Appearance.BackColor = System.Drawing.Color.Yellow;
                    }
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Both views are read-only, with sorting, filtering and column moving turned off, so the
		/// displayed rows follow list order, which the index-based copy in UpdateValues depends on.
		/// IndicatorWidth 35 leaves room for the numbers drawn in OnCustomDrawRowIndicator. Columns
		/// bind to the string properties of the row types.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomapy));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.bandGrid = new DevExpress.XtraGrid.GridControl();
            this.bandView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.bandNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.centerColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.deltaColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rmsColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.peakColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.peakFreqColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.markerGrid = new DevExpress.XtraGrid.GridControl();
            this.markerView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.markerNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.freqColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.valueColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bandGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.markerGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.markerView)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer1");
            this.splitContainer.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.bandGrid);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.markerGrid);
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.bandGrid, "gridControl1");
            this.bandGrid.MainView = this.bandView;
            this.bandGrid.Name = "gridControl1";
            this.bandGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.bandView});
            // 
            // gridView1
            // 
            this.bandView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.bandNameColumn,
            this.centerColumn,
            this.deltaColumn,
            this.rmsColumn,
            this.peakColumn,
            this.peakFreqColumn});
            this.bandView.GridControl = this.bandGrid;
            this.bandView.IndicatorWidth = 35;
            this.bandView.Name = "gridView1";
            this.bandView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.bandView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.bandView.OptionsBehavior.Editable = false;
            this.bandView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.bandView.OptionsCustomization.AllowColumnMoving = false;
            this.bandView.OptionsCustomization.AllowFilter = false;
            this.bandView.OptionsCustomization.AllowSort = false;
            this.bandView.OptionsDetail.AllowZoomDetail = false;
            this.bandView.OptionsDetail.EnableMasterViewMode = false;
            this.bandView.OptionsFilter.AllowFilterEditor = false;
            this.bandView.OptionsMenu.EnableColumnMenu = false;
            this.bandView.OptionsMenu.EnableFooterMenu = false;
            this.bandView.OptionsMenu.EnableGroupPanelMenu = false;
            this.bandView.OptionsNavigation.AutoMoveRowFocus = false;
            this.bandView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.bandView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.bandView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.bandView.OptionsView.RowAutoHeight = true;
            this.bandView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.bandView.OptionsView.ShowGroupPanel = false;
            this.bandView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
            // 
            // colBandName
            // 
            resources.ApplyResources(this.bandNameColumn, "colBandName");
            this.bandNameColumn.FieldName = "BandName";
            this.bandNameColumn.Name = "colBandName";
            // 
            // colCenter
            // 
            resources.ApplyResources(this.centerColumn, "colCenter");
            this.centerColumn.FieldName = "CenterFreqString";
            this.centerColumn.Name = "colCenter";
            // 
            // colDelta
            // 
            resources.ApplyResources(this.deltaColumn, "colDelta");
            this.deltaColumn.FieldName = "DeltaFreqString";
            this.deltaColumn.Name = "colDelta";
            // 
            // colRMS
            // 
            resources.ApplyResources(this.rmsColumn, "colRMS");
            this.rmsColumn.FieldName = "RMSValueString";
            this.rmsColumn.Name = "colRMS";
            // 
            // colPeak
            // 
            resources.ApplyResources(this.peakColumn, "colPeak");
            this.peakColumn.FieldName = "PeakValueString";
            this.peakColumn.Name = "colPeak";
            // 
            // colPeakFreq
            // 
            resources.ApplyResources(this.peakFreqColumn, "colPeakFreq");
            this.peakFreqColumn.FieldName = "PeakFreqValueString";
            this.peakFreqColumn.Name = "colPeakFreq";
            // 
            // gridControl2
            // 
            resources.ApplyResources(this.markerGrid, "gridControl2");
            this.markerGrid.MainView = this.markerView;
            this.markerGrid.Name = "gridControl2";
            this.markerGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.markerView});
            // 
            // gridView2
            // 
            this.markerView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.markerNameColumn,
            this.freqColumn,
            this.valueColumn});
            this.markerView.GridControl = this.markerGrid;
            this.markerView.IndicatorWidth = 35;
            this.markerView.Name = "gridView2";
            this.markerView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.markerView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.markerView.OptionsBehavior.Editable = false;
            this.markerView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.markerView.OptionsCustomization.AllowColumnMoving = false;
            this.markerView.OptionsCustomization.AllowFilter = false;
            this.markerView.OptionsCustomization.AllowSort = false;
            this.markerView.OptionsDetail.AllowZoomDetail = false;
            this.markerView.OptionsDetail.EnableMasterViewMode = false;
            this.markerView.OptionsFilter.AllowFilterEditor = false;
            this.markerView.OptionsMenu.EnableColumnMenu = false;
            this.markerView.OptionsMenu.EnableFooterMenu = false;
            this.markerView.OptionsMenu.EnableGroupPanelMenu = false;
            this.markerView.OptionsNavigation.AutoMoveRowFocus = false;
            this.markerView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.markerView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.markerView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.markerView.OptionsView.RowAutoHeight = true;
            this.markerView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.markerView.OptionsView.ShowGroupPanel = false;
            // 
            // markerNameCol
            // 
            resources.ApplyResources(this.markerNameColumn, "markerNameCol");
            this.markerNameColumn.FieldName = "MarkerName";
            this.markerNameColumn.Name = "markerNameCol";
            // 
            // freqCol
            // 
            resources.ApplyResources(this.freqColumn, "freqCol");
            this.freqColumn.FieldName = "FreqString";
            this.freqColumn.Name = "freqCol";
            // 
            // valueCol
            // 
            resources.ApplyResources(this.valueColumn, "valueCol");
            this.valueColumn.FieldName = "ValueString";
            this.valueColumn.Name = "valueCol";
            // 
            // InspectraDiagnosticsControl
            // 
            this.Controls.Add(this.splitContainer);
            this.Name = "InspectraDiagnosticsControl";
            resources.ApplyResources(this, "$this");
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bandGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.markerGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.markerView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Row type of the band grid, adding nothing to its base; UpdateValues and the indicator
    /// handler work on this type.
    /// </summary>
    public class iomapz : SpectrumBandValuesForTable
    {
        public iomapz()
        {
        }
    }
    /// <summary>
    /// Row type of the marker grid, likewise adding nothing to its base.
    /// </summary>
    public class iomaqa : SpectrumMarkerValuesForTable
    {
        public iomaqa()
        {
        }
    }
}
