/*
 * Shows a read-only grid with one row per enabled configuration parameter and one column per FFT
 * curve, and keeps it in step with the curves and display settings held by ConfigDisplayManager.
 * UpdateDataSourceAndColumns does the main work. It builds a per-curve settings snapshot, adds or
 * reuses a column for each curve tagged with the curve's Guid, and drops columns whose curve is
 * gone. It then syncs the bound list of ConfigDisplayViewElement rows with the enabled display
 * elements. Grid event handlers then read that Guid tag to fill in each cell's text and colour,
 * and keep category groups always expanded. The bound list is changed in place, so every change is
 * followed by RefreshData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.View.FFT.Dialogs;
using cytaRio.Shared.Gui.Inspectra.PropertyGrid;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    public partial class ConfigDisplayTableControl : qualelia.View.Utility.CustomPrintUserControlChild
    {
        private ConfigDisplayManager configDisplayManager;
        private ContextMenuStrip menu;

        /// <summary>
        /// Sets up the designer layout only: the manager stays null and no grid events are wired.
        /// </summary>
        public ConfigDisplayTableControl()
            : base()
        {
            InitializeComponent();
        }

        public ConfigDisplayTableControl(ConfigDisplayManager configDisplayManager, ConfigDisplayControlWrapper wrapper)
            : base(wrapper)
        {
            this.configDisplayManager = configDisplayManager;

            InitializeComponent();

            // Cell text and colour come from these handlers rather than from field binding,
            // because curve columns have no real property to bind to.
            this.gridView1.MouseUp += new MouseEventHandler(this.gridview1_MouseUp);
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.RowCellStyle += gridview1_RowCellStyle;
            this.gridView1.GroupRowCollapsing += GridView1_GroupRowCollapsing;
            this.gridView1.CustomDrawGroupRow += GridView1_CustomDrawGroupRow;
            this.gridView1.EndGrouping += GridView1_EndGrouping;
            this.gridView1.CustomColumnDisplayText += GridView1_CustomColumnDisplayText;


            // The grid is bound to an empty List that later methods cast back and change in place.
            // A List sends no change notifications, so those methods call RefreshData themselves.
            this.gridControl1.DataSource = new List<ConfigDisplayViewElement>();
        }
               

        /// <summary>
        /// Looks up the row object behind the list index. The parameter column shows the element's
        /// name. A column tagged with a curve Guid shows that curve's value for the row's
        /// parameter. Other columns keep their default text.
        /// </summary>
        private void GridView1_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            int rowHandle = gridView1.GetRowHandle(e.ListSourceRowIndex);
            ConfigDisplayViewElement element = (gridView1.GetRow(rowHandle) as ConfigDisplayViewElement);
            if (element == null)
            {
                return;
            }
            if (e.Column == colParameterName)
            {
                e.DisplayText = element.DisplayName;
            }
            else if (e.Column.Tag is Guid)
            {
                Guid columnCurveId = (Guid)e.Column.Tag;
                
                e.DisplayText = element.GetStringOfValue(columnCurveId);
            }            
        }

        /// <summary>
        /// Regrouping (for example when GroupParameters turns grouping on) would otherwise leave
        /// groups in their default state, so they are expanded again here.
        /// </summary>
        private void GridView1_EndGrouping(object sender, EventArgs e)
        {
            this.gridView1.ExpandAllGroups();
        }

        /// <summary>
        /// Draws only the category text of a group row, shifted right past the row indicator and
        /// vertically centred. Setting Handled suppresses the grid's default group-row drawing.
        /// </summary>
        private void GridView1_CustomDrawGroupRow(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
        {
            string categoryText = gridView1.GetGroupRowValue(e.RowHandle) as string;
            if (categoryText == null)
            {
                return;
            }
            Rectangle textRect = e.Bounds;
            textRect.Offset(gridView1.IndicatorWidth, 0);
            
            e.Graphics.DrawString(categoryText, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), textRect,
                new System.Drawing.StringFormat()
                {
                    LineAlignment = System.Drawing.StringAlignment.Center,
                    Alignment = System.Drawing.StringAlignment.Near
                });

            e.Handled = true;
        }

        /// <summary>
        /// Refusing every collapse keeps all parameter categories permanently open.
        /// </summary>
        private void GridView1_GroupRowCollapsing(object sender, DevExpress.XtraGrid.Views.Base.RowAllowEventArgs e)
        {
            e.Allow = false;
        }

        /// <summary>
        /// Colours a curve column's cells with that curve's colour from the manager's colour pool.
        /// If the row has no wrapper for the curve, FindIndex gives -1, GetColorIndex turns that
        /// into 0, and pool entry 0 is used. An index outside the pool leaves the default colour.
        /// </summary>
        private void gridview1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (gridView1.DataSource == null)
            {
                return;
            }
            GridColumn col = e.Column;
            ConfigDisplayViewElement element = (gridView1.GetRow(e.RowHandle) as ConfigDisplayViewElement);
            if (element == null)
            {
                return;
            }
            if (!(col.Tag is Guid))
            {
                return;
            }
            Guid columnCurveId = (Guid)col.Tag;

            int colorIndex = element.GetColorIndex(element.Properties.FindIndex((x) => { return x.CurveId == columnCurveId; }));
            if (colorIndex >= 0 && colorIndex < this.configDisplayManager.ResourceSettings.colorPool.Length)
            {
                e.Appearance.ForeColor = this.configDisplayManager.ResourceSettings.colorPool[colorIndex];
            }
        }

        /// <summary>
        /// The context menu is created once and reused. Its items are cleared on every right-click
        /// so entries don't pile up, and the fixed-height entry is checked whenever ForcedHeight is
        /// above zero.
        /// </summary>
        protected void gridview1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (this.menu == null)
                {
                    this.menu = new ContextMenuStrip();
                }
                this.menu.Items.Clear();
                this.menu.Cursor = Cursors.Arrow;

                ToolStripMenuItem item = null;

                item = new ToolStripMenuItem(Properties.Resources.FixedSlaveHeight, null, configDisplayManager.FixedSlaveHeightClick);
                item.Checked = configDisplayManager.ForcedHeight > 0;
                menu.Items.Add(item);

                item = new ToolStripMenuItem(Properties.Resources.SpaceSlavesEqually, null, configDisplayManager.SpaceSlavesEquallyClick);
                menu.Items.Add(item);
                menu.Items.Add(new ToolStripSeparator());

                // Guid.Empty is passed because the click is not tied to one curve column.
                configDisplayManager.AddOnShowPropertiesFromTableToContextMenu(this.menu, Guid.Empty);

                this.menu.Show(this.PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// Order matters here: the settings snapshot must exist before rows are created or updated,
        /// since every row shares the same settingsList instance.
        /// </summary>
        public void UpdateDataSourceAndColumns()
        {


            // Only curves with FFT settings qualify, and then only if their Info equals "order" or
            // they are not Inspectra curves.
            List<Curve> curves = this.configDisplayManager.AllSlavesManager.View.Manager.AcManager.Curves
                                      .FindAll((x) => { return x.FFTSettings != null && (x.Info == "order" || (!x.IsInspectraCurve)); });

            qualelia.Client.View.IViewHost3 host = this.configDisplayManager.AllSlavesManager.View.ViewHost3;

            // Captures each curve's calculation settings, Guid, colour index and formatted
            // frequency and rate texts, so that rows can format values without going back to the
            // curve.
            List<CurvePropertiesWrapper> settingsList = new List<CurvePropertiesWrapper>(curves
                .Select(
                (x) => new CurvePropertiesWrapper(
                    new PropertyGridCalculationSettings(Curve.GetSpectrumCalculationProperties(x.FFTSettings), false),
                    x.GetCurveId(), x.ColorIndex)
                {
                    PreprocessingProfile = x.FFTSettings.PreprocessingProfile,
                    DeltaFrequency = ControlCurve.GetDeltaFrequencyText(x.FFTSettings, host),
                    MaxFrequency = ControlCurve.GetMaxFrequencyText(x.FFTSettings, host),
                    VisualUpdateRate = ControlCurve.GetVisualUpdateRateText(x.FFTSettings, host)
                }
                )
                );           


            for (int i = 0; i < curves.Count; i++)
            {
                Guid curveGuid = curves[i].GetCurveId();

                // DefaultIfEmpty plus FirstOrDefault yields null both for an empty column set and
                // for no match, and null makes a new column get created.
                GridColumn col = gridView1.Columns.DefaultIfEmpty(null).FirstOrDefault((x) =>
                {
                    return x.Tag is Guid && (Guid)x.Tag == curveGuid;
                });
                if (col == null)
                {
                    col = new GridColumn();
                    // The field name "Value" is only a placeholder; the actual text comes from
                    // GridView1_CustomColumnDisplayText through the Guid tag.
                    col.FieldName = "Value";
                    gridView1.Columns.Add(col);
                }

                
                col.Name = "Curve " + i;
                col.Tag = curveGuid;
                col.Caption = this.configDisplayManager.AllSlavesManager.View.Manager.AcManager.GetCurveWithCurveId(curveGuid).GetDescription();
                // Offset by one so that curve i follows the parameter-name column. For example,
                // curves 0 and 1 land at visible indexes 1 and 2.
                col.VisibleIndex = i + 1;
                col.Visible = true;
            }

            // Runs backwards so that RemoveAt does not shift columns that are still to be checked.
            // Only Guid-tagged columns can be removed, so the name and category columns are kept.
            for (int i = gridView1.Columns.Count - 1; i >= 0; i--)
            {
                GridColumn col = gridView1.Columns[i];
                if (col.Tag is Guid && curves.Find((x) => { return x.GetCurveId() == (Guid)col.Tag; }) == null)
                {
                    gridView1.Columns.RemoveAt(i);
                    col.Dispose();
                }
            }

            List<ConfigDisplayElement> displayElements = this.configDisplayManager.ConfigDisplaysettings.DisplayElements;

            List<ConfigDisplayViewElement> elements = this.gridControl1.DataSource as List<ConfigDisplayViewElement>;
            // Adds a row for each enabled display element whose ConfigDisplayType is not yet in
            // the list, so repeated calls add no duplicates.
            for (int i = 0; i < displayElements.Count; i++)
            {
                if (displayElements[i].Enabled)
                {
                    if (elements.Find((x) => { return displayElements[i].ConfigDisplayType == x.ConfigDisplayType; }) == null)
                    {
                        elements.Add(new ConfigDisplayViewElement(displayElements[i], settingsList));
                    }
                }
            }
            // Walks backwards for safe removal. Rows whose element is gone or disabled are
            // dropped, and every row gets the current element and fresh settings snapshot.
            for (int tableIndex = elements.Count - 1; tableIndex >= 0; tableIndex--)
            {
                ConfigDisplayViewElement datasourceElement = elements[tableIndex];
                ConfigDisplayElement displayElement = displayElements.Find((x) => { return x.ConfigDisplayType == datasourceElement.ConfigDisplayType; });
                
                if (displayElement == null || !displayElement.Enabled)
                {
                    elements.RemoveAt(tableIndex);
                }

                datasourceElement.Element = displayElement;
                datasourceElement.Properties = settingsList;
            }

            // GroupIndex 0 groups rows by category; -1 shows a flat list.
            this.colCategory.GroupIndex = configDisplayManager.ConfigDisplaysettings.GroupParameters ? 0 : -1;
            this.gridView1.RefreshData();
            this.gridView1.Invalidate();

            this.gridControl1.PerformLayout();

            gridView1.ExpandAllGroups();

        }

        /// <summary>
        /// Empties the bound row list in place and only refreshes when there was something to
        /// remove.
        /// </summary>
        public void ClearTable()
        {
            if (this.gridControl1.DataSource != null)
            {
                List<ConfigDisplayViewElement> elements = this.gridControl1.DataSource as List<ConfigDisplayViewElement>;
                if (elements != null && elements.Count > 0)
                {
                    elements.Clear();
                    this.gridView1.RefreshData();
                    this.gridView1.Invalidate();
                }
            }
        }
        /// <summary>
        /// Removes every entry whose CurveGuid matches, going backwards, and redraws only if at
        /// least one entry was removed.
        /// </summary>
        public void ClearTable(Guid curveId)
        {
            bool relevantChange = false;
            if (this.gridControl1.DataSource != null)
            {
                BindingList<TimeValuesForTable> elements = this.gridControl1.DataSource as BindingList<TimeValuesForTable>;

                if (elements != null)
                {
                    for (int i = elements.Count - 1; i >= 0; i--)
                    {
                        if (elements[i].CurveGuid == curveId)
                        {
                            elements.RemoveAt(i);
                            relevantChange = true;
                        }
                    }
                }
            }
            if (relevantChange)
            {
                this.gridView1.RefreshData();
                this.gridView1.Invalidate();
            }
        }

        public Size PixelSize
        {
            get
            {
                return this.ClientSize;
            }
        }


        /// <summary>
        /// The base printing runs first, then GridPrinter draws the grid into the same rectangle.
        /// </summary>
        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);
            GridPrinter p = new GridPrinter(this.gridView1, this);
            p.PrintHelp(printGfx, printRect, configDisplayManager);
        }


    }
}
