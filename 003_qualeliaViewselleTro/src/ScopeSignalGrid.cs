/*
 * Shows one row per scope curve in a read-only DataGridView, with owner-drawn cells for the
 * trigger marker, the axis grouping tree, the signal name and the marker readouts. All curves,
 * axes, marker positions, colors and the trigger come from the ScopeManager at the time of each
 * call. Readout values are not computed when requested: the Update*MarkerValues methods set a flag
 * and start a 125 ms timer, and the tick handler formats the values and repaints only the cells
 * that changed. Left-dragging in the trigger column moves the trigger to another curve,
 * left-dragging a signal name reorders curves through AxisCurveManager.Swap, and right-clicking
 * opens a context menu. Print reuses the same cell painting with a printing flag set, scaled onto
 * the page by ProportionalPrintLayout, and LoadFromXml/SaveToXml persist the column fill weights.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using qualelia.View.Utility;
using qualelia.View.selleTro.Properties;
using System.Diagnostics;

namespace qualelia.View.selleTro
{
  /// <summary>
  /// Owns the grid, its columns, the context menu and the refresh timer; Dispose releases the timer
  /// and the menu.
  /// </summary>
  internal class ScopeSignalGrid: IDisposable
  {
    /// <summary>
    /// Every value shown is read from here when it is needed, so the grid holds no copy of curve or
    /// axis state apart from the formatted readout strings.
    /// </summary>
    ScopeManager manager;

    DataGridView grid;
    /// <summary>
    /// The trigger and tree columns are fixed at 17 px with empty headers, and grid_CellPainting
    /// draws them completely, so their bound text is never shown.
    /// </summary>
    DataGridViewTextBoxColumn columnTrig;
    DataGridViewTextBoxColumn columnTree;
    DataGridViewTextBoxColumn columnSignal;
    /// <summary>
    /// These readout columns hold strings that are already formatted; grid_CellPainting draws the
    /// bound value as it stands.
    /// </summary>
    DataGridViewTextBoxColumn columnFX1;
    DataGridViewTextBoxColumn columnFX2;
    DataGridViewTextBoxColumn columnDFX;
    DataGridViewTextBoxColumn columnY1;
    DataGridViewTextBoxColumn columnY2;
    DataGridViewTextBoxColumn columnDY;
    DataGridViewTextBoxColumn columnX1;
    DataGridViewTextBoxColumn columnX2;
    DataGridViewTextBoxColumn columnDX;

    /// <summary>
    /// Holds one item per curve, in AxisCurveManager.Curves order, so a grid row index is also an
    /// index into this list; the painting and mouse handlers both depend on this.
    /// </summary>
    BindingList<ScopeGridItem> gridSource;
    /// <summary>
    /// Coalesces marker readout requests so recalculation runs at most once per tick, however often
    /// markers move.
    /// </summary>
    System.Windows.Forms.Timer markerValueTimer;

    /// <summary>
    /// Created on the first right-click and reused afterwards; its items are rebuilt on each
    /// opening.
    /// </summary>
    ContextMenuStrip menu;
    /// <summary>
    /// Set by UpdateBaseMarkerValues and UpdateValueMarkerValues and read by markerValueTimer_Tick
    /// to choose which readouts to recompute.
    /// </summary>
    bool updateBaseMarkers;
    bool updateValueMarkers;
    /// <summary>
    /// Set in grid_MouseDown and reset to -1 in grid_MouseUp; grid_CellPainting reads it to draw
    /// the dragged trigger marker or the drop indicator.
    /// </summary>
    int mouseState; //-1 or 0 = none, 1 = move trig, 2 = move curve
    /// <summary>
    /// Built when a signal drag starts and disposed when the left button is released.
    /// </summary>
    DragImage dragImage;
    /// <summary>
    /// True while the pointer is in the upper half of the hovered row during a signal drag; it sets
    /// the direction of the drop arrow and is passed to Swap to choose the insertion side.
    /// </summary>
    bool inUpperRowHalf;

    /// <summary>
    /// Copied from manager.Res by UpdateColors, so a theme change takes effect only after that
    /// call.
    /// </summary>
    Pen gridPen;
    Pen forePen;
    Brush backBrush;

    /// <summary>
    /// True only while Print runs; it makes grid_CellPainting skip backgrounds, grid lines and drag
    /// feedback, and center the trigger image instead.
    /// </summary>
    bool printing;

    /// <summary>
    /// Captured once, from the current thread's culture when the type is first used; all number
    /// formatting and decimal separator checks below use this same instance.
    /// </summary>
    static NumberFormatInfo nfi = Thread.CurrentThread.CurrentCulture.NumberFormat;
    /// <summary>
    /// oldRowIndex is the row where the left press started; newRowIndex is the row hovered during a
    /// drag, or the row that was right-clicked for the menu; -1 means no row.
    /// </summary>
    int oldRowIndex = -1;
    int newRowIndex = -1;

    public Control Control
    {
      get { return grid; }
    }

    /// <summary>
    /// Adds room for one extra row beyond the existing rows; for example, a 20 px header, 17 px
    /// rows and 3 curves give 20 + 17 * 4 = 88.
    /// </summary>
    public int CalcDesiredHeight()
    {
      return (grid.ColumnHeadersHeight + grid.RowTemplate.Height * (grid.RowCount + 1));
    }

    /// <summary>
    /// Shared setup for readout columns: a fill weight of 0.1 against the signal column's 0.3 means
    /// each readout gets about a third of the signal column's share of the free width, never less
    /// than 30 px.
    /// </summary>
    private void SetColumnProperties(DataGridViewTextBoxColumn col)
    {
      col.ReadOnly = true;
      col.Resizable = DataGridViewTriState.True;
      col.SortMode = DataGridViewColumnSortMode.NotSortable;
      col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      col.FillWeight = 0.1f;
      col.MinimumWidth = 30;
      col.Width = 60;
    }

    public ScopeSignalGrid(ScopeManager manager)
    {
      this.manager = manager;

      // At 125 ms the readouts refresh at most about eight times per second.
      markerValueTimer = new System.Windows.Forms.Timer();
      markerValueTimer.Interval = 125;
      markerValueTimer.Tick += new EventHandler(markerValueTimer_Tick);

      columnTrig = new DataGridViewTextBoxColumn();
      columnTrig.DataPropertyName = "Trig";
      columnTrig.HeaderText = "";
      columnTrig.ReadOnly = true;
      columnTrig.SortMode = DataGridViewColumnSortMode.NotSortable;
      columnTrig.Resizable = DataGridViewTriState.False;
      columnTrig.MinimumWidth = 17;
      columnTrig.Width = 17;

      columnTree = new DataGridViewTextBoxColumn();
      columnTree.DataPropertyName = "Tree";
      columnTree.HeaderText = "";
      columnTree.ReadOnly = true;
      columnTree.SortMode = DataGridViewColumnSortMode.NotSortable;
      columnTree.Resizable = DataGridViewTriState.False;
      columnTree.MinimumWidth = 17;
      columnTree.Width = 17;

      columnSignal = new DataGridViewTextBoxColumn();
      columnSignal.DataPropertyName = "Signal";
      columnSignal.ReadOnly = true;
      columnSignal.Resizable = DataGridViewTriState.True;
      columnSignal.HeaderText = Resources.Signal;
      columnSignal.SortMode = DataGridViewColumnSortMode.NotSortable;
      columnSignal.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      columnSignal.FillWeight = 0.3f;
      columnSignal.MinimumWidth = 50;

      columnFX1 = new DataGridViewTextBoxColumn();
      columnFX1.DataPropertyName = "FX1";
      columnFX1.HeaderText = "f(X1)";
      SetColumnProperties(columnFX1);

      columnFX2 = new DataGridViewTextBoxColumn();
      columnFX2.DataPropertyName = "FX2";
      columnFX2.HeaderText = "f(X2)";
      SetColumnProperties(columnFX2);

      columnDFX = new DataGridViewTextBoxColumn();
      columnDFX.DataPropertyName = "DFX";
      // The prefixed character marks the difference column, which shows the absolute difference of
      // f(X1) and f(X2).
      columnDFX.HeaderText = char.ConvertFromUtf32(0x394) + "f(X)";
      SetColumnProperties(columnDFX);

      columnX1 = new DataGridViewTextBoxColumn();
      columnX1.DataPropertyName = "X1";
      columnX1.HeaderText = "X1";
      SetColumnProperties(columnX1);

      columnX2 = new DataGridViewTextBoxColumn();
      columnX2.DataPropertyName = "X2";
      columnX2.HeaderText = "X2";
      SetColumnProperties(columnX2);

      columnDX = new DataGridViewTextBoxColumn();
      columnDX.DataPropertyName = "DX";
      columnDX.HeaderText = char.ConvertFromUtf32(0x394) + "X";
      SetColumnProperties(columnDX);

      columnY1 = new DataGridViewTextBoxColumn();
      columnY1.DataPropertyName = "Y1";
      columnY1.HeaderText = "Y1";
      SetColumnProperties(columnY1);

      columnY2 = new DataGridViewTextBoxColumn();
      columnY2.DataPropertyName = "Y2";
      columnY2.HeaderText = "Y2";
      SetColumnProperties(columnY2);

      columnDY = new DataGridViewTextBoxColumn();
      columnDY.DataPropertyName = "DY";
      columnDY.HeaderText = char.ConvertFromUtf32(0x394) + "Y";
      SetColumnProperties(columnDY);


      // The grid is display only: no editing, adding, deleting, row resizing or column reordering,
      // and selection is cleared again in grid_SelectionChanged.
      grid = new DataGridView();
      grid.AutoGenerateColumns = false;
      grid.RowHeadersVisible = false;
      grid.CausesValidation = false;
      grid.ShowCellToolTips = true;
      grid.ShowCellErrors = false;
      grid.ShowRowErrors = false;
      grid.MultiSelect = false;
      grid.ReadOnly = true;
      grid.AllowUserToAddRows = false;
      grid.AllowUserToResizeRows = false;
      grid.AllowUserToDeleteRows = false;
      grid.AllowUserToOrderColumns = false;
      grid.AllowUserToResizeColumns = true;
      grid.EditMode = DataGridViewEditMode.EditProgrammatically;
      grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      // Readouts use a fixed-pitch font so digits line up across rows; the row height is derived
      // from it, and automatic row sizing is off, so every row has this height.
      grid.Font = new Font("Courier New", 8, FontStyle.Regular);
      grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None; 
      grid.RowTemplate.Height = grid.Font.Height + 4;
      grid.ScrollBars = ScrollBars.Vertical;

      UpdateColumnVisibility();
      UpdateColors();

      // The order in this call sets the column indexes that Print follows when it walks the
      // columns and draws the vertical lines.
      grid.Columns.AddRange(
        columnTrig,
        columnTree,
        columnSignal,
        columnFX1,
        columnFX2,
        columnDFX,
        columnX1,
        columnX2,
        columnDX,
        columnY1,
        columnY2,
        columnDY
        );

      gridSource = new BindingList<ScopeGridItem>();
      // Since AutoGenerateColumns is off, only the columns above are shown, each matched to a
      // ScopeGridItem property by its DataPropertyName.
      grid.DataSource = gridSource;
      // The signal names and the headers use Arial, while the numeric cells keep the grid's
      // Courier New.
      Font arial = new Font("Arial", 8.25f);
      columnSignal.DefaultCellStyle.Font = arial;
      grid.ColumnHeadersDefaultCellStyle.Font = arial;
      
      
      grid.CellPainting += new DataGridViewCellPaintingEventHandler(grid_CellPainting);
      grid.MouseDoubleClick += new MouseEventHandler(grid_MouseDoubleClick);
      grid.SelectionChanged += new System.EventHandler(this.grid_SelectionChanged);
      
      grid.MouseDown += new MouseEventHandler(grid_MouseDown);
      grid.MouseMove += new MouseEventHandler(grid_MouseMove);
      grid.MouseUp += new MouseEventHandler(grid_MouseUp);
    }

    #region IDisposable Members

    /// <summary>
    /// Releases the timer and the menu; the menu is set to null so a second call skips it.
    /// </summary>
    public void Dispose()
    {
      markerValueTimer.Dispose();
      if (menu != null)
      {
        menu.Dispose();
        menu = null;
      }
    }

    #endregion

    /// <summary>
    /// Full refresh in dependency order: column visibility, then colors, then rebuilding the rows
    /// (which schedules the readouts), then repainting.
    /// </summary>
    public void UpdateAll()
    {
      UpdateColumnVisibility();
      UpdateColors();
      UpdateGridSource();
      grid.Invalidate();
    }

    private void UpdateColumnVisibility()
    {
      // The base marker columns depend on the base axis mode: Time shows the curve values
      // f(X1)/f(X2), Value shows the axis positions X1/X2, and both sets are hidden when base
      // markers are off.
      columnFX1.Visible = columnFX2.Visible = columnDFX.Visible = manager.MarkerSettings.showBaseMarkers && manager.BaseAxis.Mode == AxisBaseMode.Time;
      columnX1.Visible = columnX2.Visible = columnDX.Visible = manager.MarkerSettings.showBaseMarkers && manager.BaseAxis.Mode == AxisBaseMode.Value;
      columnY1.Visible = columnY2.Visible = columnDY.Visible = manager.MarkerSettings.showValueMarkers;
    }

    public void OnColumnVisibilyChanged()
    {
      UpdateColumnVisibility();
      UpdateMarkerValues(); //updates column text for the displayed values only, hidden are done faster by updating all when displayed
    }

    /// <summary>
    /// A new cell style replaces the default one entirely, so only its back and fore colors are
    /// set; the custom painting uses the pens and brush copied here.
    /// </summary>
    public void UpdateColors()
    {
      gridPen = manager.Res.gridPen;
      forePen = manager.Res.forePen;
      backBrush = manager.Res.backBrush;
      grid.BackgroundColor = manager.Res.BackColor;
      grid.GridColor = manager.Res.GridColor;
      DataGridViewCellStyle style = new DataGridViewCellStyle();
      style.BackColor = manager.Res.BackColor;
      style.ForeColor = manager.Res.ForeColor;
      grid.DefaultCellStyle = style;
    }

    public void UpdateMarkerValues() //do it all at once
    {
      UpdateBaseMarkerValues();
      UpdateValueMarkerValues();
    }
    
    /// <summary>
    /// This only sets the flag and starts the timer; the work is done in markerValueTimer_Tick.
    /// Nothing is scheduled while base markers are hidden, and OnColumnVisibilyChanged catches up
    /// when they are shown again.
    /// </summary>
    public void UpdateBaseMarkerValues() //do it all at once
    {
      if(manager.MarkerSettings.showBaseMarkers)
      {
        updateBaseMarkers = true;
        if(!markerValueTimer.Enabled) markerValueTimer.Start();
      }
    }

    /// <summary>
    /// Same scheduling as the base markers, for the Y readouts, and only while value markers are
    /// shown.
    /// </summary>
    public void UpdateValueMarkerValues() //do it all at once
    {
      if(manager.MarkerSettings.showValueMarkers)
      {
        updateValueMarkers = true;
        if(!markerValueTimer.Enabled) markerValueTimer.Start();
      }
    }

    //last drawn marker values are updated, slower update for cursors so refresh is not being too often
    private void markerValueTimer_Tick(object sender, EventArgs e)
    {
      // Stopping first means one tick serves every request made since the timer started; a later
      // request restarts it.
      markerValueTimer.Stop(); //update happens at max once every tick

      // The timer can still fire after the grid has been disposed.
      if(grid.IsDisposed) return;

      int [] markerValues;
      double v1, v2;
      string oldValue1, oldValue2;
      if(updateBaseMarkers)
      {
        // In Time mode the two marker pixel positions become base-axis offsets, and each curve is
        // sampled at those offsets, so every row gets its own f(X) values.
        if (manager.BaseAxis.Mode == AxisBaseMode.Time)
        {
          // Index 0 holds marker 1 and index 1 holds marker 2, in pixels along the base axis.
          markerValues = manager.OverlayManager.MarkersBasePix;
          Int64 offsetMarker1 = manager.BaseAxis.TransformToOffset(markerValues[0]);
          Int64 offsetMarker2 = manager.BaseAxis.TransformToOffset(markerValues[1]);

          for (int nrow = 0; nrow < gridSource.Count; ++nrow)
          {
            oldValue1 = gridSource[nrow].FX1;
            oldValue2 = gridSource[nrow].FX2;
            v1 = gridSource[nrow].Curve.GetDrawValueAt(offsetMarker1);
            v2 = gridSource[nrow].Curve.GetDrawValueAt(offsetMarker2);
            gridSource[nrow].FX1 = FormatToBestNotation(v1);
            gridSource[nrow].FX2 = FormatToBestNotation(v2);
            // The difference is never negative: v1 = 2.5 and v2 = 4 give 1.5.
            gridSource[nrow].DFX = FormatToBestNotation(v1 > v2 ? v1 - v2 : v2 - v1);
            // Only cells whose formatted text changed are repainted; the difference cell is
            // repainted when either side changes.
            if (oldValue1 != gridSource[nrow].FX1)
            {
              grid.InvalidateCell(columnFX1.Index, nrow);
              grid.InvalidateCell(columnDFX.Index, nrow);
            }
            if (oldValue2 != gridSource[nrow].FX2)
            {
              grid.InvalidateCell(columnFX2.Index, nrow);
              grid.InvalidateCell(columnDFX.Index, nrow);
            }
          }
        }
        else
        {
          // In Value mode X depends only on the base axis, so every row receives the same X1, X2
          // and DX strings.
          markerValues = manager.OverlayManager.MarkersBasePix;
          v1 = manager.BaseAxis.TransformToDouble(markerValues[0]);
          v2 = manager.BaseAxis.TransformToDouble(markerValues[1]);
          for (int nrow = 0; nrow < gridSource.Count; ++nrow)
          {
            oldValue1 = gridSource[nrow].X1;
            oldValue2 = gridSource[nrow].X2;
            gridSource[nrow].X1 = FormatToBestNotation(v1);
            gridSource[nrow].X2 = FormatToBestNotation(v2);
            gridSource[nrow].DX = FormatToBestNotation(v1 > v2 ? v1 - v2 : v2 - v1);
            if (oldValue1 != gridSource[nrow].X1)
            {
              grid.InvalidateCell(columnX1.Index, nrow);
              grid.InvalidateCell(columnDX.Index, nrow);
            }
            if (oldValue2 != gridSource[nrow].X2)
            {
              grid.InvalidateCell(columnX2.Index, nrow);
              grid.InvalidateCell(columnDX.Index, nrow);
            }
          }
        }
      }
      if(updateValueMarkers)
      {
        //do the columns in accordance to scale type
        markerValues = manager.OverlayManager.MarkersValuePix; //always two
        for(int nrow = 0; nrow < gridSource.Count; ++nrow)
        {
          // Each curve's own value axis converts the marker pixels, so curves on axes with
          // different scales show different Y readouts for the same marker positions.
          AxisValue ax = manager.AxisCurveManager.GetValueAxis(gridSource[nrow].Curve);
          oldValue1 = gridSource[nrow].Y1;
          oldValue2 = gridSource[nrow].Y2;
          v1 = ax.TransformToScaleValue(markerValues[0]);
          v2 = ax.TransformToScaleValue(markerValues[1]);
          gridSource[nrow].Y1 = FormatToBestNotation(v1);
          gridSource[nrow].Y2 = FormatToBestNotation(v2);
          gridSource[nrow].DY = FormatToBestNotation(v1 > v2 ? v1 - v2 : v2 - v1); 
          if(oldValue1 != gridSource[nrow].Y1)
          {
            grid.InvalidateCell(columnY1.Index, nrow);
            grid.InvalidateCell(columnDY.Index, nrow);
          }
          if(oldValue2 != gridSource[nrow].Y2)
          {
            grid.InvalidateCell(columnY2.Index, nrow);
            grid.InvalidateCell(columnDY.Index, nrow);
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds all rows from AxisCurveManager.Curves, which keeps row order in step with curve
    /// order, then schedules the readouts so the new rows are filled on the next tick.
    /// </summary>
    public void UpdateGridSource()
    {      
      grid.SuspendLayout();

      gridSource.Clear();
      foreach (Curve curve in manager.AxisCurveManager.Curves)
      {
          gridSource.Add(new ScopeGridItem(curve));
      }
      UpdateMarkerValues();
      
      grid.ResumeLayout();
    }

    /// <summary>
    /// NaN and infinity become " ?". A magnitude that is non-zero and below 0.00001, or at least
    /// 1e6, uses scientific notation; anything else uses decimal. A non-negative result gets a
    /// leading space, so its first digit lines up with the digit after a minus sign, for example "
    /// 12.5" over "-12.5".
    /// </summary>
    private static string FormatToBestNotation(double value)
    {
      if (DoubleEx.IsNaNOrInfinity(value)) return " ?";

      string strValue;
      double dblValue = Math.Abs(value);
      if ((dblValue < 0.00001f && dblValue != 0) || dblValue >= 1e6) //scientific notation to safe space?
      {
        strValue = FormatToScientificNotation(value);
      }
      else
      {
        strValue = FormatToDecimalNotation(value);
      }

      return !strValue.StartsWith("-") ? " " + strValue : strValue;
    }

    /// <summary>
    /// Formats with seven decimals and then drops trailing zeros and a bare separator: 0.5 gives
    /// "0.5000000", then "0.5"; 1000 gives "1000.0000000", then "1000.", then "1000". The zeros are
    /// trimmed only when a separator is present, so integer zeros are never removed.
    /// </summary>
    private static string FormatToDecimalNotation(double value)
    {
      string ret = value.ToString("f7", nfi);
      if (ret.Contains(nfi.NumberDecimalSeparator))
      {
        ret = ret.TrimEnd('0');
        if (ret.EndsWith(nfi.NumberDecimalSeparator)) 
          ret = ret.Remove(ret.Length-1);
      }
      return ret;
    }

    /// <summary>
    /// Uses the "e6" format, which writes a signed exponent of at least three digits, trims the
    /// mantissa the same way as decimal notation, and removes one leading exponent zero:
    /// 0.0000012345 gives "1.234500e-006", then "1.2345e-06"; -2500000 gives "-2.5e+06".
    /// </summary>
    private static string FormatToScientificNotation(double value)
    {
      string stemp = value.ToString("e6", nfi);
      string mantisse = stemp.Substring(0, stemp.IndexOf('e'));
      mantisse = mantisse.TrimEnd('0');
      if (mantisse.EndsWith(nfi.NumberDecimalSeparator))
        mantisse = mantisse.Remove(mantisse.Length - 1);
      string exponent = stemp.Substring(stemp.IndexOf('e') + 1);
      return mantisse + "e" + (exponent[1] == '0' ? exponent.Remove(1, 1) : exponent); // remove leading zero
    }

    /// <summary>
    /// Clears every selection as soon as it happens, so cells never show a selection highlight.
    /// </summary>
    private void grid_SelectionChanged(object sender, EventArgs e)
    {
      foreach (DataGridViewCell cell in grid.SelectedCells)
        cell.Selected = false;
    }

    /// <summary>
    /// A left double-click on a column header restores the construction-time fill weights: 0.3 for
    /// the signal column and 0.1 for each readout.
    /// </summary>
    private void grid_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left && grid.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.ColumnHeader)
      {
        columnSignal.FillWeight = 0.3f;
        columnFX1.FillWeight = columnFX2.FillWeight = columnDFX.FillWeight = columnY1.FillWeight = 0.1f;
        columnX1.FillWeight = columnX2.FillWeight = columnDX.FillWeight = columnY2.FillWeight = columnDY.FillWeight =  0.1f;
      }
    }

    /// <summary>
    /// Only a left press on a data row starts a drag. A press in the trigger column starts a
    /// trigger move only on the current trigger curve's row; a press in the signal column always
    /// starts a reorder drag.
    /// </summary>
    void grid_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        DataGridView.HitTestInfo clickInfo = grid.HitTest(e.X, e.Y);
        if (clickInfo.RowIndex >= 0)
        {
          oldRowIndex = clickInfo.RowIndex;
          newRowIndex = clickInfo.RowIndex;
          if (clickInfo.ColumnIndex == columnTrig.Index)
          {
            if(gridSource[clickInfo.RowIndex].Curve == manager.Trigger.TriggerCurve)
              mouseState = 1;
          }
          else if (clickInfo.ColumnIndex == columnSignal.Index)
          {
            mouseState = 2;            
            
            //create data image for DragDrop
            qualelia.Client.Data.IChannelIdParser parser = manager.ChannelParser;
            Curve curve = gridSource[clickInfo.RowIndex].Curve;
            string signal = parser.GetDisplayName(curve.Id);
            
            //calculate string width
            Graphics gfx = grid.CreateGraphics();            
            // The width is measured with the signal column's font, which is also used to draw the
            // text into the drag image.
            int signalWidth = (int)gfx.MeasureString(signal, columnSignal.DefaultCellStyle.Font).Width;
            gfx.Dispose();
            
            //calculate size of rectangles
            Image img = manager.Res.GetImageChannelType(parser.GetChannelType(curve.Id));
            // The channel-type icon sits 5 px from the left, and the text starts at the icon's
            // right edge, or at 5 px when there is no icon.
            Rectangle pictureRect = new Rectangle(5, 0, img != null ? img.Width : 0, grid.RowTemplate.Height);
            Rectangle textRect = new Rectangle(pictureRect.Right, 0, signalWidth, grid.RowTemplate.Height);
            //draw it
            Bitmap dragImg = new Bitmap(Math.Min(255, textRect.Right), Math.Min(255, grid.RowTemplate.Height));
            Graphics dragGfx = Graphics.FromImage(dragImg);
            dragGfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            // The background is filled with Magenta, the same color that is handed to DragImage
            // together with the bitmap.
            dragGfx.FillRectangle(Brushes.Magenta, 0, 0, dragImg.Width, dragImg.Height);
            if (img != null) dragGfx.DrawImage(img, pictureRect.Location);
            dragGfx.DrawString(signal, columnSignal.DefaultCellStyle.Font, manager.Res.foreBrush, textRect.X, textRect.Y);            
            dragGfx.Dispose();
            //assign the image
            Point imgHotspot = new Point(0, dragImg.Height / 2);
            dragImage = new DragImage(dragImg, Color.Magenta, imgHotspot);

            // signal IScopeView in order to Switch to Scope mode
            manager.View.RaiseBeginDrag();

            grid.Cursor = Cursors.Arrow;
          }
        }
      }
    }

    /// <summary>
    /// While the left button is held, the handler tracks the hovered row for the active drag; with
    /// no button held, it only switches the cursor.
    /// </summary>
    void grid_MouseMove(object sender, MouseEventArgs e)
    {
      DataGridView.HitTestInfo moveInfo = grid.HitTest(e.X, e.Y);
      if (e.Button == MouseButtons.Left)
      {
        if (mouseState == 1)
        {
          // The cell previously hovered is repainted to remove the dragged marker, and the new one
          // is repainted to show it, except when it is the row the drag started on.
          if (moveInfo.RowIndex >= 0 && moveInfo.RowIndex != newRowIndex)
          {
            grid.InvalidateCell(columnTrig.Index, newRowIndex);
            if(moveInfo.RowIndex != oldRowIndex)
              grid.InvalidateCell(columnTrig.Index, moveInfo.RowIndex);
            newRowIndex = moveInfo.RowIndex;
          }
        }
        else if (mouseState == 2)
        {
          // Row top plus half the row height; for example, a row at y = 40 with a height of 17
          // counts as the upper half while e.Y < 48.
          bool upperHalf = e.Y < moveInfo.RowY + grid.RowTemplate.Height / 2;
          // On a row change, both tree cells are repainted; within the same row, the cell is
          // repainted only when the pointer crosses the middle, which flips the drop arrow.
          if (moveInfo.RowIndex != newRowIndex)
          {
            grid.InvalidateCell(columnTree.Index, newRowIndex);
            grid.InvalidateCell(columnTree.Index, moveInfo.RowIndex);
            newRowIndex = moveInfo.RowIndex;
          }
          else if (inUpperRowHalf != upperHalf)
          {
            grid.InvalidateCell(columnTree.Index, moveInfo.RowIndex);
          }
          inUpperRowHalf = upperHalf;
        }
      }
      else //set different cursors when hovering over draggable fields
      {
        // Hovering shows a hand over the trigger curve's marker cell, the drag cursor over signal
        // names, and the arrow elsewhere; each check avoids assigning the cursor it already has.
        bool draggable = false;
        if (moveInfo.RowIndex >= 0)
        {
          if (moveInfo.ColumnIndex == columnTrig.Index)
          {
            if (gridSource[moveInfo.RowIndex].Curve == manager.Trigger.TriggerCurve)
            {
              draggable = true;
              if (grid.Cursor != Cursors.Hand)
                grid.Cursor = Cursors.Hand;
            }
          }
          else if (moveInfo.ColumnIndex == columnSignal.Index)
          {
            draggable = true;
            if (grid.Cursor != QualeliaCursors.DragAnalog)
              grid.Cursor = QualeliaCursors.DragAnalog;
          }
        }
        if (!draggable && grid.Cursor != Cursors.Arrow)
          grid.Cursor = Cursors.Arrow;

      }
    }

    /// <summary>
    /// Completes the active left-button drag and then resets all drag state; a right click builds
    /// and shows the context menu.
    /// </summary>
    void grid_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (mouseState == 1)
        {
          // The trigger moves only when the release is on a valid row other than the start row;
          // both trigger cells are repainted to move the marker.
          if (IsvalidIndex(newRowIndex) && oldRowIndex != newRowIndex)
          {
            manager.Trigger.TriggerCurve = gridSource[newRowIndex].Curve;
            grid.InvalidateCell(columnTrig.Index, oldRowIndex);
            grid.InvalidateCell(columnTrig.Index, newRowIndex);
          }
        }
        else if (mouseState == 2)
        {
          if (oldRowIndex != newRowIndex && IsvalidIndex(oldRowIndex))
          {
            // Released outside the rows, newRowIndex is -1 and Swap receives null as the target;
            // inUpperRowHalf selects the side of the target. The rows are then rebuilt in the new
            // curve order.
            manager.AxisCurveManager.Swap(gridSource[oldRowIndex].Curve, newRowIndex >= 0 ? gridSource[newRowIndex].Curve : null, inUpperRowHalf);
            UpdateGridSource();
          }
          else
            grid.InvalidateCell(columnTree.Index, newRowIndex);

          dragImage.Dispose();
          // signal IScopeView that the drag is finished
          manager.View.RaiseEndDrag();
        }
        mouseState = -1;
        oldRowIndex = -1;
        newRowIndex = -1;
      }
      else if (e.Button == MouseButtons.Right)
      {
        // The menu is rebuilt on each right-click. newRowIndex keeps the clicked row for
        // OnRemoveRow, and the remove item appears only over a row, enabled only when
        // manager.AllowChangeSignals allows it.
        if (menu == null) menu = new ContextMenuStrip();
        menu.Items.Clear();
        newRowIndex = grid.HitTest(e.X, e.Y).RowIndex;
        if (newRowIndex >= 0)
        {
          ToolStripMenuItem menuItem = new ToolStripMenuItem(Resources.RemoveSignal, Resources.remove_small, new EventHandler(OnRemoveRow));
          menuItem.Enabled = manager.AllowChangeSignals;
          menu.Items.Add(menuItem);
          menu.Items.Add(new ToolStripSeparator());
        }

        // The properties item is always present and is disabled while the view is locked; Tag
        // passes this grid to the handler.
        ToolStripMenuItem menuPropItem = new ToolStripMenuItem(Resources.Properties + "...", Resources.properties_small, new EventHandler(manager.View.OnShowProperties));
        menuPropItem.Enabled = !manager.View.Locked;
        menuPropItem.Tag = this;
        menu.Items.Add(menuPropItem);

        menu.Show(grid.PointToScreen(e.Location));
      }
    }

    /// <summary>
    /// Removes the curve of the row captured at the right-click; the index is checked again because
    /// the rows may have changed while the menu was open.
    /// </summary>
    private void OnRemoveRow(object sender, EventArgs e)
    {
      if (IsvalidIndex(newRowIndex))
        manager.AxisCurveManager.Remove(gridSource[newRowIndex].Curve);
      newRowIndex = -1;
    }

    private bool IsvalidIndex(int index)
    {
      return (index >= 0 && index < gridSource.Count);
    }

    /// <summary>
    /// Owner-draws every data cell and sets e.Handled so the default painting is skipped; header
    /// cells (row -1) keep the default painting. Print also calls this with synthesized arguments
    /// while printing is true.
    /// </summary>
    void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
      if (e.RowIndex >= 0)
      {
        Rectangle r = e.CellBounds;
        ScopeGridItem scopeItem = gridSource[e.RowIndex];

        if (e.ColumnIndex == columnTrig.Index)
        {          
          // On screen the background and the dragged-marker preview are drawn here; when printing,
          // Print has already filled the page background.
          if (!printing)
          {
            e.Graphics.FillRectangle(backBrush, r);
            if (mouseState == 1 && e.RowIndex == newRowIndex)
              e.Graphics.DrawImageUnscaled(manager.Res.GetImageTriggerMarker(Alignment.Vertical, Position.TopLeft, true), r.X, r.Y); //dragged marker
          }
          if (manager.Trigger.TriggerCurve != null && manager.Trigger.TriggerCurve == scopeItem.Curve)
          {
            Image img = manager.Res.GetImageTriggerMarker(Alignment.Vertical, Position.TopLeft, false);
            if (printing)
            {
              // On the page, the trigger image is scaled into the cell when the cell is smaller
              // than the image; otherwise it is drawn at full size, centered.
              if (r.Width < img.Width || r.Height < img.Height)
                e.Graphics.DrawImage(img, r);
              else
                e.Graphics.DrawImageUnscaled(img, r.X + (r.Width- img.Width)/2, r.Y + (r.Height - img.Height)/2);
            }
            else
            {
              e.Graphics.DrawImageUnscaled(img, r.X, r.Y);
            }
          }
          // The trigger column draws its own left and right lines, and a bottom line only on the
          // last row, so the column looks like one open strip.
          if (!printing)
          {
            e.Graphics.DrawLine(gridPen, r.Left, r.Top, r.Left, r.Bottom - 1);
            e.Graphics.DrawLine(gridPen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            if (e.RowIndex == grid.RowCount - 1)
              e.Graphics.DrawLine(gridPen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
          }
          e.Handled = true;
          return;
        }
        else if (e.ColumnIndex == columnTree.Index)
        {
          if (!printing)
          {
            e.Graphics.FillRectangle(backBrush, r);
          }
          // Curves that share a value axis are joined by connector lines in that axis's color: a
          // lone curve gets a horizontal line; the first gets a horizontal line plus a line down
          // from the middle; the last gets a half line to the right plus a line up to the middle;
          // any curve in between gets a full vertical line plus a half line to the right.
          AxisValue ax = manager.AxisCurveManager.GetValueAxis(scopeItem.Curve);
          List<Curve> curves = manager.AxisCurveManager.GetCurves(ax);
          Pen curvePen = manager.Res.curvePens[ax.ColorIndex];
          if (curves.Count == 1) //no connection
          {
            e.Graphics.DrawLine(curvePen, r.Left, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
          }
          else
          {
            int index = curves.IndexOf(scopeItem.Curve);
            if (index == 0)
            {
              e.Graphics.DrawLine(curvePen, r.Left, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
              e.Graphics.DrawLine(curvePen, r.Left + r.Width / 2, r.Top + r.Height / 2, r.Left + r.Width / 2, r.Bottom);
            }
            else if (index == curves.Count - 1)
            {
              e.Graphics.DrawLine(curvePen, r.Left + r.Width / 2, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
              e.Graphics.DrawLine(curvePen, r.Left + r.Width / 2, r.Top, r.Left + r.Width / 2, r.Top + r.Height / 2);
            }
            else
            {
              e.Graphics.DrawLine(curvePen, r.Left + r.Width / 2, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
              e.Graphics.DrawLine(curvePen, r.Left + r.Width / 2, r.Top, r.Left + r.Width / 2, r.Bottom);
            }
          }
          // The drop indicator is a short angled arrow from just right of the cell's center,
          // pointing up for the upper half and down for the lower half, with a line running out to
          // the right edge.
          if (mouseState == 2 && e.RowIndex == newRowIndex) //draw drop location
          {
            int x = r.X + r.Width / 2 + 2;
            int y = r.Top + r.Height / 2 + (inUpperRowHalf ? -2 : 2);
            int dropX = x + r.Width / 4;
            int dropEndX = r.Right;
            int dropY = y + (inUpperRowHalf ? -r.Height / 4 : r.Height / 4);
            e.Graphics.DrawLine(forePen, x, y, dropX, y);
            e.Graphics.DrawLine(forePen, x, y, x, dropY);
            e.Graphics.DrawLine(forePen, x, y, dropX, dropY);
            e.Graphics.DrawLine(forePen, dropX, dropY, dropEndX, dropY);
          }
          // The tree column draws only its right line, and a bottom line on the last row, so the
          // connectors between rows are not interrupted.
          if (!printing)
          {
            e.Graphics.DrawLine(gridPen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            if (e.RowIndex == grid.RowCount - 1)
              e.Graphics.DrawLine(gridPen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
          }
          e.Handled = true;
          return;
        }
        else if (e.ColumnIndex == columnSignal.Index)
        {
          if (!printing)
          {
            e.Graphics.FillRectangle(backBrush, r);
          }
          // An invalid signal shows an error icon, and the name is shifted right by the icon's
          // width plus 4 px.
          if (scopeItem.SignalInvalid)
          {
            Image alert = Resources.error_small;
            e.Graphics.DrawImageUnscaled(alert, r.Left + 2, r.Top);
            e.Graphics.DrawString(scopeItem.Signal, columnSignal.DefaultCellStyle.Font, manager.Res.curveBrushes[scopeItem.Curve.ColorIndex], r.X + 4 + alert.Width, r.Y);
          }
          else
            e.Graphics.DrawString(scopeItem.Signal, columnSignal.DefaultCellStyle.Font, manager.Res.curveBrushes[scopeItem.Curve.ColorIndex], r.X, r.Y);
          if (!printing)
          {
            e.Graphics.DrawLine(gridPen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            e.Graphics.DrawLine(gridPen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
          }
          e.Handled = true;
          return;
        }
        else
        {
          // The readout cells draw the bound string in the curve's color with the grid's
          // fixed-pitch font, inset by 2 px.
          if (!printing)
          {
            e.Graphics.FillRectangle(backBrush, r);
          }          
          e.Graphics.DrawString((string)e.Value, grid.Font, manager.Res.curveBrushes[scopeItem.Curve.ColorIndex], r.X + 2, r.Y);
          if (!printing)
          {
            e.Graphics.DrawLine(gridPen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            e.Graphics.DrawLine(gridPen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
          }
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Reads the SignalGrid child; each weight is loaded with its current value passed as the
    /// default. Without that child, no weights change.
    /// </summary>
    public void LoadFromXml(XmlNode xmlIn)
    {
      xmlIn = xmlIn["SignalGrid"];
      if (xmlIn != null)
      {
        columnSignal.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "signal", columnSignal.FillWeight);
        columnX1.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "X1", columnX1.FillWeight);
        columnX2.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "X2", columnX2.FillWeight);
        columnDX.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "DX", columnDX.FillWeight);
        columnY1.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "Y1", columnY1.FillWeight);
        columnY2.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "Y2", columnY2.FillWeight);
        columnDY.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "DY", columnDY.FillWeight);
        columnFX1.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "FX1", columnFX1.FillWeight);
        columnFX2.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "FX2", columnFX2.FillWeight);
        columnDFX.FillWeight = (float)XmlHelper.LoadElementDouble(xmlIn, "DFX", columnDFX.FillWeight);
      }
    }

    /// <summary>
    /// Writes the same element names that LoadFromXml reads; the trigger and tree columns are not
    /// saved because their width is fixed.
    /// </summary>
    public void SaveToXml(XmlTextWriter xmlOut)
    {
      xmlOut.WriteStartElement("SignalGrid");
      XmlHelper.AddElement(xmlOut, "signal", columnSignal.FillWeight);
      XmlHelper.AddElement(xmlOut, "X1", columnX1.FillWeight);
      XmlHelper.AddElement(xmlOut, "X2", columnX2.FillWeight);
      XmlHelper.AddElement(xmlOut, "DX", columnDX.FillWeight);
      XmlHelper.AddElement(xmlOut, "Y1", columnY1.FillWeight);
      XmlHelper.AddElement(xmlOut, "Y2", columnY2.FillWeight);
      XmlHelper.AddElement(xmlOut, "DY", columnDY.FillWeight);
      XmlHelper.AddElement(xmlOut, "FX1", columnFX1.FillWeight);
      XmlHelper.AddElement(xmlOut, "FX2", columnFX2.FillWeight);
      XmlHelper.AddElement(xmlOut, "DFX", columnDFX.FillWeight);
      xmlOut.WriteEndElement();
    }

    /// <summary>
    /// Draws the grid onto printRect only when the grid is visible. Grid coordinates are mapped
    /// proportionally onto the page, each displayed cell is painted through grid_CellPainting while
    /// clipped to the cell, the original clip and printRect, and the headers and grid lines are
    /// then drawn. The clip and the printing flag are restored at the end.
    /// </summary>
    public void Print(Graphics printGfx, Rectangle printRect)
    {
      if (grid.Visible)
      {
        printing = true;

        printGfx.FillRectangle(backBrush, printRect);

        ProportionalPrintLayout layout = new ProportionalPrintLayout(grid.Bounds, printRect);

        //Column Headers using Custom Opaque Color
        Color headerColor = PrintHelper.EnsureVisibility(grid.BackgroundColor, grid.BackgroundColor);
        Brush headerBrush = new SolidBrush(headerColor);

        RectangleF oldClipBounds = printGfx.ClipBounds;
        Rectangle headerRect = new Rectangle(printRect.X, printRect.Y, printRect.Width, layout.GetHeight(grid.ColumnHeadersHeight, true));
        printGfx.FillRectangle(headerBrush, headerRect);

        //Make new DataGridViewCellPaintingEventArgs 
        //clip to new rectangle and call CellPainting

        DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
        DataGridViewAdvancedBorderStyle advanceBorder = new DataGridViewAdvancedBorderStyle();
        StringFormat sFormat = new StringFormat();
        sFormat.Alignment = StringAlignment.Center;
        sFormat.Trimming = StringTrimming.Character;
        sFormat.LineAlignment = StringAlignment.Center;

        // Paint all cells and column headers
        for (int i = 0; i < grid.ColumnCount; i++)
        {
          // Only columns that are currently displayed in the grid are printed, so hidden readout
          // columns do not appear on the page.
          if (grid.Columns[i].Displayed)
          {
            for (int j = 0; j < grid.RowCount; j++)
            {

              Rectangle OriginalRectangle = grid.GetCellDisplayRectangle(i, j, false);
              Rectangle sRectangle = layout.GetRectangle(OriginalRectangle);


              DataGridViewCellPaintingEventArgs e3 = new DataGridViewCellPaintingEventArgs(
                              grid,
                              printGfx,
                              printRect,
                              sRectangle,
                              j,
                              i,
                              DataGridViewElementStates.None,
                              grid[i, j].Value, //value
                              grid[i, j].Value, //formatted
                              "", //errortext
                              cellStyle, //cellstyle
                              advanceBorder, //BorderStyle
                              DataGridViewPaintParts.All //Paint parts
                               );
              // Clipping to the scaled cell keeps the painting code, which uses unclipped lines
              // and text, inside its own cell on the page.
              printGfx.SetClip(RectangleF.Intersect(RectangleF.Intersect(oldClipBounds, sRectangle), printRect));

              grid_CellPainting(grid, e3);

            }
            //custom rendering headers,
            //this is applied since you cannot assign a different address to Columns[j].HeaderCell.Style
            //and also no point drawing an image from horizontal scrollbars, vertical scrollbars and combos in the header            
            Rectangle columnHeaderRect = grid.GetCellDisplayRectangle(i, -1, false);
            Rectangle rect = layout.GetRectangle(columnHeaderRect);
            printGfx.SetClip(RectangleF.Intersect(RectangleF.Intersect(oldClipBounds, rect), printRect));
            printGfx.DrawString(grid.Columns[i].HeaderText, grid.ColumnHeadersDefaultCellStyle.Font,
              headerColor.GetBrightness() < 0.3f ? Brushes.White : Brushes.Black, rect, sFormat);
          }
        }

        //reset clip
        printGfx.SetClip(RectangleF.Intersect(oldClipBounds, printRect));

        //whole grid border
        printGfx.DrawLine(gridPen, headerRect.Left, headerRect.Bottom, headerRect.Right, headerRect.Bottom);

        // Starts the row lines at the signal column's left edge, so the trigger and tree columns
        // stay open between rows; only the line under the last row spans the full width.
        int y, x;
        y = headerRect.Bottom;
        
        //signal beginning
        x = layout.GetWidth(grid.GetColumnDisplayRectangle(columnSignal.Index, false).Left, true);
        for (int nrow = 0; nrow < grid.RowCount - 1; ++nrow)
        {
          y += layout.GetHeight(grid.Rows[nrow].Height, true);
          printGfx.DrawLine(gridPen, printRect.Left + x + 0.5f, y, printRect.Right, y); 
        }
        if (grid.RowCount > 0)
        {
          y += layout.GetHeight(grid.Rows[grid.RowCount - 1].Height, true);
          printGfx.DrawLine(gridPen, printRect.Left, y, printRect.Right, y);
        }

        // Draws a vertical line at the right edge of each displayed column except the last, from
        // the top of the page area down to the bottom of the last row.
        for (int ncol = 0; ncol < grid.ColumnCount - 1; ++ncol)
        {
          if (grid.Columns[ncol].Displayed)
          {
            x = layout.GetWidth(grid.GetColumnDisplayRectangle(ncol, false).Right, true);
            printGfx.DrawLine(gridPen, printRect.X + x + 0.5f, printRect.Top, printRect.X + x + 0.5f, y);
          }
        }
        printGfx.DrawRectangle(gridPen, printRect);
        printGfx.SetClip(oldClipBounds);
        printing = false;
      }
    }
  }
}
