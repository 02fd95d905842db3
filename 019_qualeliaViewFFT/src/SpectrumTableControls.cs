/*
 * These are read-only grids for the spectrum slave that list band values and band combination
 * values, built on a generic base. The base owns a DevExpress GridView bound to a BindingList.
 * Callers push data through UpdateDataSource together with the curve ids still listed. Each row is
 * keyed by curve and band or combination number and is replaced in place, so existing rows keep
 * their grid positions. Subclasses add columns, map settings enums to columns and colour event
 * cells through StatusColor. The bands table also draws its own curve group rows and highlights
 * the band hovered in the spectrum chart.
 */
namespace qualelia.View.FFT
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Scrolling;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using cytaRio.Shared.Inspectra;
    using qualelia.View.Utility;

    /// <summary>
    /// Read-only grid of the spectrum slave listing one row per band or combination of each curve,
    /// kept in a binding list that is synchronised in place (like TimeTableControl).
    /// </summary>
    public abstract class SpectrumValuesTableControl<T> : CustomPrintUserControlChild where T : class
    {
        /// <summary>
        /// Used to forward drag and drop, for printing and for looking up band metadata.
        /// </summary>
        protected readonly SpectrumManager spectrumManager;
        protected readonly GridControl gridControl = new GridControl { Dock = DockStyle.Fill };
        protected readonly GridView gridView;
        /// <summary>
        /// The grid's data source. The list object is never replaced, only changed, so the
        /// DataSource binding set in the constructor stays valid.
        /// </summary>
        private readonly BindingList<T> rows = new BindingList<T>();

        protected SpectrumValuesTableControl(SpectrumManager spectrumManager, CustomPrintControlBase wrapper)
            : base(wrapper)
        {
            this.spectrumManager = spectrumManager;
            gridView = new GridView(gridControl);
            gridControl.MainView = gridView;
            // Read-only by default; the bands table reopens editing for two columns.
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsView.ShowGroupPanel = false;
            // Curve groups made by GroupByCurve open expanded.
            gridView.OptionsBehavior.AutoExpandAllGroups = true;
            gridView.OptionsMenu.EnableColumnMenu = false;
            gridControl.DataSource = rows;
            Controls.Add(gridControl);
            // Needed so the drag overrides below receive events at all.
            AllowDrop = true;
        }

        /// <summary>
        /// Curve and number together form a row's key; UpdateDataSource and IndexOf assume each key
        /// occurs at most once.
        /// </summary>
        protected abstract Guid CurveOf(T row);
        protected abstract int NumberOf(T row);

        protected GridColumn AddColumn(string fieldName, string caption)
        {
            // The field name binds to a property of T by name, so it must match that property
            // exactly.
            GridColumn c = gridView.Columns.AddVisible(fieldName, caption);
            c.OptionsColumn.AllowEdit = false;
            return c;
        }

        /// <summary>Rows of curves no longer listed are dropped, known rows updated in place, new ones added.</summary>
        public void UpdateDataSource(List<T> values, List<Guid> curveIds)
        {
            // This runs backwards so that RemoveAt does not shift rows still to be visited. For
            // example, with rows for curves A and B and curveIds [A], every B row is removed.
            for (int i = rows.Count - 1; i >= 0; i--)
                if (!curveIds.Contains(CurveOf(rows[i])))
                    rows.RemoveAt(i);
            // Removal looks only at rows already present; each incoming value is then added or
            // replaced by its key.
            foreach (T value in values)
            {
                // A linear search per value, so the cost grows with rows times values.
                int index = IndexOf(CurveOf(value), NumberOf(value));
                if (index < 0)
                    rows.Add(value);
                else
                    rows[index] = value;
            }
            // One refresh after all changes, not one per row.
            RefreshVariableData();
        }

        private int IndexOf(Guid curveId, int number)
        {
            // Returns the first matching index, or -1 when the key is absent.
            for (int i = 0; i < rows.Count; i++)
                if (CurveOf(rows[i]) == curveId && NumberOf(rows[i]) == number)
                    return i;
            return -1;
        }

        public void ClearTable()
        {
            // An empty table causes no refresh.
            if (rows.Count == 0) return;
            rows.Clear();
            RefreshVariableData();
        }

        public void ClearTable(Guid curveId)
        {
            bool removed = false;
            // Backwards for the same reason as in UpdateDataSource; the grid refreshes only when a
            // row was actually removed.
            for (int i = rows.Count - 1; i >= 0; i--)
                if (CurveOf(rows[i]) == curveId)
                {
                    rows.RemoveAt(i);
                    removed = true;
                }
            if (removed) RefreshVariableData();
        }

        public void RefreshVariableData()
        {
            // RefreshData re-reads the binding list, and Invalidate repaints so the style
            // callbacks run again.
            gridView.RefreshData();
            gridView.Invalidate();
        }

        /// <summary>Height that shows every row without vertical scrolling.</summary>
        public int GetRequiredHeight()
        {
            // Cached layout is cleared so the height is computed for the current rows and columns.
            GridViewInfo viewInfo = gridView.GetViewInfo() as GridViewInfo;
            viewInfo.Clear();
            // GridView exposes no public member for its scroll state, so the non-public scrollInfo
            // field is read by reflection to see whether a horizontal scrollbar is shown.
            ScrollInfo scrollInfo = typeof(GridView).GetField("scrollInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gridView) as ScrollInfo;
            // An unbounded rectangle keeps the result from being capped by the control's present
            // size.
            int h = viewInfo.CalcRealViewHeight(new Rectangle(0, 0, int.MaxValue, int.MaxValue), true);
            // A visible horizontal scrollbar takes space below the rows, so its height is added.
            if (scrollInfo != null && scrollInfo.HScrollVisible)
                h += scrollInfo.HScrollRect.Height;
            // Cleared again so the next paint lays out against the real bounds, not the unbounded
            // one.
            viewInfo.Clear();
            return h;
        }

        /// <summary>Sorts by one column when automatic sorting is on, otherwise keeps the data order.</summary>
        protected void ApplySorting(bool autoSort, GridColumn column, SortOrder order)
        {
            // Only ungrouped columns lose their sort; the group column keeps the order of its
            // groups.
            foreach (GridColumn c in gridView.Columns)
                if (c.GroupIndex < 0)
                    c.SortOrder = ColumnSortOrder.None;
            // Any order other than Descending, including None, sorts ascending.
            if (autoSort && column != null)
                column.SortOrder = order == SortOrder.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
        }

        /// <summary>Groups the rows by curve only when more than one curve is listed.</summary>
        protected void GroupByCurve(GridColumn curveColumn)
        {
            // Distinct curves among the current rows, so call this after the rows have been
            // updated.
            var curves = new HashSet<Guid>();
            foreach (T row in rows) curves.Add(CurveOf(row));
            // For example, rows of two curves give group index 0, so the table is grouped; rows of
            // one curve or none give -1, so it is not.
            curveColumn.GroupIndex = curves.Count > 1 ? 0 : -1;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            // Drops on the table go to the legend's drop handling, with null as its second
            // argument.
            spectrumManager.OnDragDropFromLegend(drgevent, null);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            spectrumManager.OnDragEnterFromLegend(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            spectrumManager.OnDragLeaveFromLegend();
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            spectrumManager.OnDragOverFromLegend(drgevent);
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);
            // The base prints first; then GridPrinter draws the grid into the same rectangle.
            new GridPrinter(gridView, this).PrintHelp(printGfx, printRect, spectrumManager);
        }

        protected static Color StatusColor(BandEventStatus status, bool alarm)
        {
            // Only an active high or low event gets a colour; Color.Empty means leave the cell's
            // colour alone.
            if (status != BandEventStatus.ActiveHigh && status != BandEventStatus.ActiveLow)
                return Color.Empty;
            return alarm ? SpectrumSlaveChart.AlarmColor : SpectrumSlaveChart.AlertColor;
        }
    }

    /// <summary>Band values (peak, RMS, events) of the Inspectra bands; bands can be switched on and collapsed.</summary>
    public class SpectrumBandsTableControl : SpectrumValuesTableControl<SpectrumBandValuesForTableExtended>
    {
        /// <summary>
        /// Columns are kept as fields because visibility, sorting and cell styling identify them by
        /// reference.
        /// </summary>
        private readonly GridColumn colNumber, colName, colModule, colCenter, colDelta, colLower, colUpper, colPeak, colPeakFreq, colRMS,
            colPeakAlert, colPeakAlarm, colRMSAlert, colRMSAlarm, colEnabled, colCollapsed;
        /// <summary>
        /// Set only through EnableBandHighlighting, which repaints on change.
        /// </summary>
        private bool bandHighlighting;

        public SpectrumBandsTableControl(SpectrumManager spectrumManager, SpectrumBandTableControlWrapper wrapper)
            : base(spectrumManager, wrapper)
        {
            colNumber = AddColumn("BandNumber", Properties.Resources.BandNumber);
            colName = AddColumn("BandName", Properties.Resources.BandName);
            // The Description field serves as the hidden group column for curves.
            colModule = AddColumn("Description", "Module");
            colCenter = AddColumn("CenterFreqString", "Center");
            colDelta = AddColumn("DeltaFreqString", "Delta");
            colLower = AddColumn("LowerFreqString", "Lower");
            colUpper = AddColumn("UpperFreqString", Properties.Resources.Upper);
            colPeak = AddColumn("PeakValueString", "Peak");
            colPeakFreq = AddColumn("PeakFreqValueString", "Peak freq.");
            colRMS = AddColumn("RMSValueString", Properties.Resources.RMS);
            colPeakAlert = AddColumn("PeakAlertEventString", "Peak alert");
            colPeakAlarm = AddColumn("PeakAlarmEventString", "Peak alarm");
            colRMSAlert = AddColumn("RMSAlertEventString", "RMS alert");
            colRMSAlarm = AddColumn("RMSAlarmEventString", "RMS alarm");
            colEnabled = AddColumn("Enabled", Properties.Resources.ShowBands);
            colCollapsed = AddColumn("Collapsed", "Collapsed");
            // Showing and collapsing a band is the one thing edited in the table.
            gridView.OptionsBehavior.Editable = true;
            // These are the only editable columns; AddColumn turned editing off for every other
            // one.
            colEnabled.OptionsColumn.AllowEdit = true;
            colCollapsed.OptionsColumn.AllowEdit = true;
            // The style is decided per cell each time the grid paints it.
            gridView.RowCellStyle += (s, e) => RowCellStyleHelp(e.Appearance, e.RowHandle, e.Column);
            gridView.CustomDrawGroupRow += (s, e) =>
            {
                // Default drawing is kept unless the group info is a GridGroupRowInfo, which the
                // helper then draws in full.
                bool handled = false;
                var info = e.Info as GridGroupRowInfo;
                if (info != null)
                    CustomDrawGroupRowHelp(e.Graphics, info, e.Appearance, e.RowHandle, e.Bounds, info.ButtonBounds, info.DataBounds, e.Cache, false, ref handled);
                e.Handled = handled;
            };
        }

        protected override Guid CurveOf(SpectrumBandValuesForTableExtended row) => row.CurveGuid;
        protected override int NumberOf(SpectrumBandValuesForTableExtended row) => row.BandNumber;

        public void ApplyColumnVisibilitySettings(SpectrumBandTableSettings s)
        {
            colNumber.Visible = s.ShowBandNumber;
            colName.Visible = s.ShowBandNameCol;
            colCenter.Visible = s.ShowCenterCol;
            colDelta.Visible = s.ShowDeltaCol;
            colLower.Visible = s.ShowLowCol;
            colUpper.Visible = s.ShowUppCol;
            colPeak.Visible = s.ShowPeakCol;
            colPeakFreq.Visible = s.ShowPeakFreqCol;
            colRMS.Visible = s.ShowRMSCol;
            colPeakAlert.Visible = s.ShowPeakAlertCol;
            colPeakAlarm.Visible = s.ShowPeakAlarmCol;
            colRMSAlert.Visible = s.ShowRMSAlertCol;
            colRMSAlarm.Visible = s.ShowRMSAlarmCol;
            colEnabled.Visible = s.ShowEnabledCol;
            colCollapsed.Visible = s.ShowCollapsedCol;
            // Module is always hidden because it only carries the curve grouping, which is decided
            // from the current rows.
            colModule.Visible = false;
            GroupByCurve(colModule);
        }

        public void ApplySorting(SpectrumBandTableSettings s)
        {
            // The chosen column comes from the settings enum; ApplySorting decides whether it is
            // actually used.
            ApplySorting(s.AutoSort, ColumnOf(s.AutoSortColumn), s.AutoSortOrder);
        }

        private GridColumn ColumnOf(SpectrumBandTableColumn c)
        {
            switch (c)
            {
                case SpectrumBandTableColumn.BandNumber: return colNumber;
                case SpectrumBandTableColumn.BandName: return colName;
                case SpectrumBandTableColumn.Module: return colModule;
                case SpectrumBandTableColumn.Center: return colCenter;
                case SpectrumBandTableColumn.Delta: return colDelta;
                case SpectrumBandTableColumn.Lower: return colLower;
                case SpectrumBandTableColumn.Upper: return colUpper;
                case SpectrumBandTableColumn.Peak: return colPeak;
                case SpectrumBandTableColumn.PeakFreq: return colPeakFreq;
                case SpectrumBandTableColumn.RMS: return colRMS;
                case SpectrumBandTableColumn.PeakAlarm: return colPeakAlarm;
                case SpectrumBandTableColumn.PeakAlert: return colPeakAlert;
                case SpectrumBandTableColumn.RMSAlarm: return colRMSAlarm;
                case SpectrumBandTableColumn.RMSAlert: return colRMSAlert;
                case SpectrumBandTableColumn.Enable: return colEnabled;
                // Collapsed, and any value not listed above, maps to the Collapsed column.
                default: return colCollapsed;
            }
        }

        /// <summary>The band of the focused row; null (band -1, empty curve) when a group or nothing is focused.</summary>
        public ViewBandMetadata GetFocusedSpectrumBandMetadata(out int bandNumber, out Guid curveGuid)
        {
            // A group row or no focus gives null here, hence band -1 and an empty curve id.
            var row = gridView.GetFocusedRow() as SpectrumBandValuesForTableExtended;
            bandNumber = row?.BandNumber ?? -1;
            curveGuid = row?.CurveGuid ?? Guid.Empty;
            // The metadata comes from the view's own store by curve and band, not from the row.
            return row == null ? null : spectrumManager.View.GetSpectrumBandMetadata(curveGuid, bandNumber);
        }

        /// <summary>Like GetFocusedSpectrumBandMetadata; a focused curve group gives its curve with band -1.</summary>
        public void GetFocusedSpectrumBandMetadataSupportingGroupFocus(out int bandNumber, out Guid curveGuid)
        {
            int handle = gridView.FocusedRowHandle;
            // A group row takes its curve from its first child row; a group without data rows
            // yields Guid.Empty.
            if (gridView.IsGroupRow(handle))
            {
                var first = gridView.GetRow(gridView.GetChildRowHandle(handle, 0)) as SpectrumBandValuesForTableExtended;
                bandNumber = -1;
                curveGuid = first?.CurveGuid ?? Guid.Empty;
                return;
            }
            GetFocusedSpectrumBandMetadata(out bandNumber, out curveGuid);
        }

        public void SetFocusedSpectrumBandMetadata(Guid curveGuid, int bandNumber)
        {
            // Only data row handles 0..DataRowCount-1 are searched. When no row matches, focus
            // stays where it was.
            for (int h = 0; h < gridView.DataRowCount; h++)
            {
                var row = gridView.GetRow(h) as SpectrumBandValuesForTableExtended;
                if (row != null && row.CurveGuid == curveGuid && row.BandNumber == bandNumber)
                {
                    gridView.FocusedRowHandle = h;
                    return;
                }
            }
        }

        /// <summary>While on, the row of the band hovered in the spectrum chart is highlighted.</summary>
        public void EnableBandHighlighting(bool enable)
        {
            // An unchanged value causes no repaint.
            if (bandHighlighting == enable) return;
            bandHighlighting = enable;
            gridView.Invalidate();
        }

        private bool IsHighlighted(SpectrumBandValuesForTableExtended row)
        {
            // When the manager's chart is not a SpectrumSlaveChart, no row is highlighted.
            var chart = spectrumManager.Chart as SpectrumSlaveChart;
            var cbm = chart?.TooltipChartBandMetadata;
            // Both the curve of the chart's tooltip band and its band number must match the row.
            return bandHighlighting && cbm != null && cbm.bandMetadata != null
                && chart.TooltipChartBandMetadataCurveGuid == row.CurveGuid && cbm.bandMetadata.BandNumber == row.BandNumber;
        }

        /// <summary>Event cells take the alert/alarm colour while their event is active; the hovered band is highlighted.</summary>
        public void RowCellStyleHelp(AppearanceObject appearance, int rowHandle, GridColumn col)
        {
            var row = gridView.GetRow(rowHandle) as SpectrumBandValuesForTableExtended;
            if (row == null) return;
            Color c = Color.Empty;
            if (col == colPeakAlert) c = StatusColor(row.PeakAlertStatus, false);
            else if (col == colPeakAlarm) c = StatusColor(row.PeakAlarmStatus, true);
            else if (col == colRMSAlert) c = StatusColor(row.RMSAlertStatus, false);
            else if (col == colRMSAlarm) c = StatusColor(row.RMSAlarmStatus, true);
            // An active event's colour wins over the hover highlight.
            if (c == Color.Empty && IsHighlighted(row))
                c = SystemColors.Highlight;
            if (c == Color.Empty) return;
            appearance.BackColor = c;
            // Highlight rows use the system highlight text colour; alert and alarm cells use black
            // text.
            appearance.ForeColor = c == SystemColors.Highlight ? SystemColors.HighlightText : Color.Black;
        }

        /// <summary>Check columns print as a check mark; the text itself is drawn by the caller.</summary>
        public void CustomDrawCellHelp(Graphics gfx, GraphicsCache cache, int rowHandle, GridColumn col, Rectangle textRect, Rectangle rectIndent,
            AppearanceObject appearance, GridRowInfo rowInfo, ref string displayText, ref bool handled)
        {
            // Other columns are left as they are.
            if (col != colEnabled && col != colCollapsed) return;
            var value = gridView.GetRowCellValue(rowHandle, col);
            // True gives a check mark; false, null or a non-bool value gives empty text.
            displayText = value is bool && (bool)value ? "\u2713" : string.Empty;
        }

        /// <summary>
        /// Draws a curve group row: expand button, the curve text and a state square in the colour of
        /// the most severe active event of the group's bands (alarm before alert).
        /// </summary>
        public void CustomDrawGroupRowHelp(Graphics gfx, GridGroupRowInfo info, AppearanceObject appearance, int rowHandle, Rectangle bounds,
            Rectangle buttonRect, Rectangle dataBounds, GraphicsCache cache, bool printing, ref bool handled)
        {
            Color state = Color.Empty;
            // Child rows are visited until GetRow returns no band row. Any alarm ends the search
            // at once, while an alert is only kept as a fallback. For example, with children [peak
            // alert active, RMS alarm active], the first sets the alert colour and the second
            // replaces it with the alarm colour and stops.
            for (int i = 0; ; i++)
            {
                int child = gridView.GetChildRowHandle(rowHandle, i);
                var row = gridView.GetRow(child) as SpectrumBandValuesForTableExtended;
                if (row == null) break;
                Color alarm = StatusColor(row.PeakAlarmStatus, true);
                if (alarm == Color.Empty) alarm = StatusColor(row.RMSAlarmStatus, true);
                if (alarm != Color.Empty) { state = alarm; break; }
                if (state == Color.Empty) state = StatusColor(row.PeakAlertStatus, false);
                if (state == Color.Empty) state = StatusColor(row.RMSAlertStatus, false);
            }
            // The whole row background is painted first, since the grid draws nothing itself once
            // the row is handled.
            using (var back = new SolidBrush(appearance?.BackColor ?? SystemColors.Control))
                gfx.FillRectangle(back, bounds);
            // The expand button, a box with a horizontal line, is drawn only on screen and left
            // out when printing.
            if (!printing)
            {
                gfx.DrawRectangle(Pens.Gray, buttonRect);
                gfx.DrawLine(Pens.Black, buttonRect.Left + 2, buttonRect.Top + buttonRect.Height / 2, buttonRect.Right - 2, buttonRect.Top + buttonRect.Height / 2);
            }
            int x = dataBounds.Left;
            if (state != Color.Empty)
            {
                // The square is at least 4 px with 3 px margins. For example, a data height of 20
                // gives a 14 px square, and the text then starts 18 px further right.
                int size = Math.Max(4, dataBounds.Height - 6);
                using (var b = new SolidBrush(state))
                    gfx.FillRectangle(b, x, dataBounds.Top + (dataBounds.Height - size) / 2, size, size);
                x += size + 4;
            }
            Font font = appearance?.Font ?? Control.DefaultFont;
            // The text width is clamped at 0 when the square fills the data area.
            using (var text = new SolidBrush(appearance?.ForeColor ?? Color.Black))
                gfx.DrawString(info?.GroupText ?? string.Empty, font, text, new RectangleF(x, dataBounds.Top, Math.Max(0, dataBounds.Right - x), dataBounds.Height),
                    new StringFormat { LineAlignment = StringAlignment.Center });
            // Tells the grid not to draw the group row itself.
            handled = true;
        }
    }

    /// <summary>Values and events of the Inspectra band combinations.</summary>
    public class SpectrumCombinationTableControl : SpectrumValuesTableControl<SpectrumCombinationValuesForTable>
    {
        private readonly GridColumn colNumber, colName, colModule, colValue, colAlert, colAlarm;

        public SpectrumCombinationTableControl(SpectrumManager spectrumManager, SpectrumCombinationTableControlWrapper wrapper)
            : base(spectrumManager, wrapper)
        {
            colNumber = AddColumn("CombinationNumber", "No.");
            colName = AddColumn("CombinationName", "Combination");
            colModule = AddColumn("Description", "Module");
            colValue = AddColumn("ValueString", "Value");
            colAlert = AddColumn("AlertEventString", "Alert");
            colAlarm = AddColumn("AlarmEventString", "Alarm");
            // Only the alert and alarm cells are coloured, and only their background; the text
            // colour is left unchanged.
            gridView.RowCellStyle += (s, e) =>
            {
                var row = gridView.GetRow(e.RowHandle) as SpectrumCombinationValuesForTable;
                if (row == null) return;
                Color c = e.Column == colAlert ? StatusColor(row.AlertStatus, false) : e.Column == colAlarm ? StatusColor(row.AlarmStatus, true) : Color.Empty;
                if (c != Color.Empty) e.Appearance.BackColor = c;
            };
        }

        protected override Guid CurveOf(SpectrumCombinationValuesForTable row) => row.CurveGuid;
        protected override int NumberOf(SpectrumCombinationValuesForTable row) => row.CombinationNumber;

        public void ApplyColumnVisibilitySettings(SpectrumCombinationTableSettings s)
        {
            colNumber.Visible = s.ShowCombinationNumberCol;
            colName.Visible = s.ShowCombinationNameCol;
            colValue.Visible = s.ShowValueCol;
            colAlert.Visible = s.ShowAlertCol;
            colAlarm.Visible = s.ShowAlarmCol;
            // Module is hidden and used only for grouping by curve, as in the bands table.
            colModule.Visible = false;
            GroupByCurve(colModule);
        }

        public void ApplySorting(SpectrumCombinationTableSettings s)
        {
            GridColumn c;
            switch (s.AutoSortColumn)
            {
                case SpectrumCombinationsTableColumn.CombinationNumber: c = colNumber; break;
                case SpectrumCombinationsTableColumn.CombinationName: c = colName; break;
                case SpectrumCombinationsTableColumn.Value: c = colValue; break;
                case SpectrumCombinationsTableColumn.Alert: c = colAlert; break;
                // Alarm, and any value not listed above, maps to the Alarm column.
                default: c = colAlarm; break;
            }
            ApplySorting(s.AutoSort, c, s.AutoSortOrder);
        }
    }
}
