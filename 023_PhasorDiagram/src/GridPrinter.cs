/*
 * Prints a DevExpress grid view onto a print Graphics by reading the view's on-screen layout
 * (band, column header and row bounds) and scaling each rectangle into the print area with
 * ProportionalPrintLayout. PrintHelp forces a layout pass and fills the header backgrounds. It
 * then draws band and column captions, and draws cell contents row by row, choosing how to render
 * each cell from the row object's type (Phasor, PowerVector or SymmRow). Grid lines follow in
 * separate passes for rows, columns, bands and the header outline. The view and control are fixed
 * at construction, and their screen geometry must be current when PrintHelp runs.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using System.Drawing.Drawing2D;

using cytaRio.Shared;
using cytaRio.Shared.PQU;
using qualelia;
using qualelia.View.Utility;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.Processing;

namespace PhasorDiagram
{
    /// <summary>
    /// Holds no state beyond the two references, so one instance can print the same grid
    /// repeatedly.
    /// </summary>
    internal class GridPrinter
    {
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        /// <summary>
        /// Its ClientRectangle is the source coordinate space that every view-info rectangle is
        /// scaled from.
        /// </summary>
        private System.Windows.Forms.Control containingControl;

        /// <summary>
        /// The control is stored only as a Control, because nothing beyond its client rectangle is
        /// read.
        /// </summary>
        public GridPrinter(DevExpress.XtraGrid.Views.Grid.GridView gridView, CustomPrintUserControlChild containingControl)
        {
            this.containingControl = containingControl;
            this.gridView = gridView;
        }

        /// <summary>
        /// Draws into printRect on printGfx; manager supplies the resource manager for text brushes
        /// and is passed on to the arrow painter.
        /// </summary>
        public void PrintHelp(Graphics printGfx, Rectangle printRect, Manager manager)
        {
            try
            {
                // An empty or inverted target area produces no output, and the return happens
                // before the grid's layout is touched.
                if (printRect.Width <= 0 || printRect.Height <= 0)
                {
                    return;
                }
                // Refreshes the view info so the bounds read below match the grid's current
                // columns, bands and rows.
                gridView.LayoutChanged();
                var resourceManager = manager.ResourceManager;
                var resourceSettings = manager.ResourceSettings;

                Color colorBack = Color.White;
                Color colorGray = Color.FromArgb(192, 192, 192);
                var proportionalPrintLayout = new ProportionalPrintLayout(containingControl.ClientRectangle, printRect);
                // The background starts from the system control color checked against white, and
                // the text color from black checked against that background, both via
                // PrintHelper.EnsureVisibility.
                var backColor = PrintHelper.EnsureVisibility(SystemColors.Control, colorBack);
                var foreColor = PrintHelper.EnsureVisibility(Color.Black, backColor);
                Brush backBrush = new SolidBrush(backColor);
                Brush foreBrush = new SolidBrush(foreColor);
                Pen boxPen = new Pen(colorGray, 1);
                StringFormat textFormatLeft = new StringFormat();
                textFormatLeft.Alignment = StringAlignment.Near;
                textFormatLeft.LineAlignment = StringAlignment.Center;
                StringFormat textFormatCenter = new StringFormat();
                textFormatCenter.Alignment = StringAlignment.Center;
                textFormatCenter.LineAlignment = StringAlignment.Center;

                // bandedGridViewInfo is null for a plain grid view, which turns every band step
                // below into a no-op.
                var gridViewInfo = (gridView.GetViewInfo() as GridViewInfo);
                var bandedGridViewInfo = gridViewInfo as BandedGridViewInfo;
                Rectangle columnPanelAbs = gridViewInfo.ViewRects.ColumnPanel;
                // The band panel is one band row high, starting at the view's top-left and
                // spanning its full width; a non-banded view gets Rectangle.Empty.
                Rectangle bandPanel = bandedGridViewInfo != null 
                                    ? new Rectangle(bandedGridViewInfo.Bounds.Location, 
                                        new Size(bandedGridViewInfo.Bounds.Width, bandedGridViewInfo.BandRowHeight)) 
                                    : Rectangle.Empty;

                Rectangle topPart = bandPanel;
                Rectangle columnPart = proportionalPrintLayout.GetRectangle(columnPanelAbs);
                Rectangle renderedTopRect = proportionalPrintLayout.GetRectangle(topPart);
                int localbandRowHeight = bandedGridViewInfo == null ? 0 : bandedGridViewInfo.BandRowHeight;
                proportionalPrintLayout.GetHeight(localbandRowHeight + columnPanelAbs.Height + gridViewInfo.ViewRects.Rows.Height - gridViewInfo.ViewRects.EmptyRows.Height, true);
                // The scaled band panel is reused at the end as the reference for the top border
                // line above the bands.
                Rectangle bgBottomRect = renderedTopRect;
                printGfx.FillRectangle(backBrush, bgBottomRect);
                printGfx.FillRectangle(backBrush, columnPart);

                var renderedBandLines = new List<Rectangle>();
                var bands = new List<GridBand>();
                var bgv = gridView as BandedGridView;
                if (bandedGridViewInfo != null && bgv != null)
                {
                    foreach (GridBand band in bgv.Bands)
                    {
                        // Bands without an info entry are skipped, so they get neither a caption
                        // nor a border line.
                        var bi = bandedGridViewInfo.BandsInfo[band];
                        if (bi is null)
                        {
                            continue;
                        }
                        Rectangle renderedBandRect = proportionalPrintLayout.GetRectangle(bi.Bounds);
                        bands.Add(band);
                        renderedBandLines.Add(proportionalPrintLayout.GetRectangle(bandedGridViewInfo.BandsInfo[band].Bounds));
                        if (!string.IsNullOrEmpty(bi.Caption))
                        {
                            printGfx.DrawString(bi.Caption, bi.Appearance.Font, foreBrush, renderedBandRect, textFormatLeft);
                        }
                    }
                }
                var renderedColumnLines = new List<Rectangle>();
                var columns = new List<GridColumn>();
                // renderedColumnLines and columns are filled in parallel, so the same index refers
                // to the same column in both lists in the row loop.
                for (int iCol = 0; iCol < gridViewInfo.ColumnsInfo.Count; ++iCol)
                {
                    var ci = gridViewInfo.ColumnsInfo[iCol];
                    Rectangle renderedRect = proportionalPrintLayout.GetRectangle(ci.Bounds);
                    if (!string.IsNullOrEmpty(ci.Caption))
                    {
                        printGfx.DrawString(ci.Caption, ci.Appearance.Font, foreBrush, renderedRect, textFormatLeft);
                    }
                    renderedColumnLines.Add(renderedRect);
                    columns.Add(ci.Column);
                }
                if (renderedColumnLines.Count > 0)
                {
                    if (gridViewInfo.RowsInfo.Count > 0)
                    {
                        Rectangle lastRenderedRow = proportionalPrintLayout.GetRectangle(gridViewInfo.RowsInfo[gridViewInfo.RowsInfo.Count - 1].Bounds);
                        // Fills from the column panel top down to the last visible row's bottom,
                        // but only as wide as the first column; for example, a panel top of 100
                        // and a last row bottom of 400 gives a 300 high fill.
                        int emptyFillHeight = lastRenderedRow.Bottom - columnPart.Top;
                        if (emptyFillHeight > 0)
                        {
                            printGfx.FillRectangle(backBrush, new Rectangle(columnPart.X, columnPart.Y, renderedColumnLines[0].Width, emptyFillHeight));
                        }
                    }
                }

                Font rowFont = gridView.Appearance.Row.Font;
                // The original clip is saved because each row narrows the clip further; it is
                // restored once all rows are drawn.
                var orgClip = printGfx.Clip.Clone();
                var clipRectGlobal = proportionalPrintLayout.GetRectangle(gridViewInfo.Bounds);
                foreach (var row in gridViewInfo.RowsInfo)
                {
                    Rectangle rowRendered = proportionalPrintLayout.GetRectangle(row.Bounds);
                    // Only the vertical extent is fixed here; X and Width are set per column
                    // inside the loop.
                    Rectangle rowTextBox = new Rectangle(0, rowRendered.Top, 0, rowRendered.Height);
                    // Group rows get no cell text, only the bottom line drawn after this block.
                    if (!gridView.IsGroupRow(row.RowHandle))
                    {
                        // Starting at index 1 means the first column never receives text or an
                        // arrow; it only contributes its width to the background fill above.
                        for (int iCol = 1; iCol < renderedColumnLines.Count; ++iCol)
                        {
                            var col = columns[iCol];
                            rowTextBox.X = renderedColumnLines[iCol].X;
                            rowTextBox.Width = renderedColumnLines[iCol].Width;

                            var drv = gridView.GetRow(row.RowHandle);
                            // The row object is tested against three row types, and a row matching
                            // none of them gets no text.
                            var phasor = drv as Phasor;
                            var powerVector = drv as PowerVector;
                            var symm = drv as SymmRow;
                            if (drv != null)
                            {
                                string value = string.Empty;
                                Color valueColor = row.Appearance.ForeColor;
                                if(phasor != null)
                                {
                                    if (phasor.GridManager != null)
                                    {
                                        // The column named colArrow draws an arrow instead of
                                        // text; Phasor and PowerVector pass their own Input, while
                                        // SymmRow below always passes PQUInput.U1.
                                        if (col.Name != "colArrow")
                                        {
                                            value = PhasorTable.GetDisplayText(gridView, row.RowHandle, col);
                                            // Unlike the two branches below, the phasor's color
                                            // replaces the row color even when it is empty, which
                                            // then suppresses the text at the check further down.
                                            valueColor = phasor.Color;
                                        }
                                        else
                                        {
                                            PhasorTable.PaintArrowInCell(manager, phasor, phasor.Input, printGfx, rowTextBox);
                                        }
                                    }
                                }
                                else if (powerVector != null)
                                {
                                    if (powerVector.GridManager != null)
                                    {
                                        if (col.Name != "colArrow")
                                        {
                                            value = powerVector.GridManager.TableManager.PowerTable.GetDisplayText(gridView, row.RowHandle, col);
                                            // An empty power vector color keeps the row
                                            // appearance's fore color.
                                            var tCol = powerVector.Color;;
                                            if (!tCol.IsEmpty)
                                            {
                                                valueColor = tCol;
                                            }
                                        }
                                        else
                                        {
                                            PhasorTable.PaintArrowInCell(manager, powerVector, powerVector.Input, printGfx, rowTextBox);
                                        }
                                    }
                                }
                                else if (symm != null)
                                {
                                    var gm = symm.GridManager;
                                    if (gm != null)
                                    {
                                        if (col.Name != "colArrow")
                                        {
                                            value = gm.TableManager.SymmetryTable.GetDisplayText(gridView, row.RowHandle, col);
                                            // The symmetry table decides the color per column and
                                            // row; an empty result keeps the row appearance color.
                                            var tCol = gm.TableManager.SymmetryTable.GetColor(col, row.RowHandle);
                                            if (!tCol.IsEmpty)
                                            {
                                                valueColor = tCol;
                                            }
                                        }
                                        else
                                        {
                                            PhasorTable.PaintArrowInCell(manager, symm, PQUInput.U1, printGfx, rowTextBox);
                                        }
                                    }
                                }
                                // Arrow cells leave value empty, so nothing is drawn over the
                                // arrow.
                                if (!string.IsNullOrEmpty(value) && !valueColor.IsEmpty)
                                {
                                    printGfx.DrawString(value, 
                                        rowFont,
                                        resourceManager.ManagedBrush(valueColor, false), 
                                        rowTextBox, 
                                        textFormatCenter);
                                }
                            }
                        }
                    }
                    // Each row gets a separator along its bottom edge, group rows included.
                    printGfx.DrawLine(boxPen, new Point(rowRendered.Left, rowRendered.Bottom), new Point(rowRendered.Right, rowRendered.Bottom));
                    { 
                        var tclipR = clipRectGlobal;
                        // The view bounds are shifted to start one pixel below this row's bottom
                        // and intersected with the current clip; a row ending at 150 limits all
                        // later drawing to y 151 and below, so later rows cannot paint over this
                        // one.
                        tclipR.Location = new Point(tclipR.Left, rowRendered.Bottom + 1);
                        printGfx.SetClip(tclipR, CombineMode.Intersect);
                    }
                }

                // Restores the saved clip so the border passes below can draw over the whole grid
                // again.
                printGfx.Clip = orgClip;

                // Each column draws its right border through the header; the first column also
                // draws its left border, so the outer frame is closed.
                for (int i = 0; i < renderedColumnLines.Count; ++i)
                {
                    var h = renderedColumnLines[i];
                    int drt,drb;
                    drt = columnPart.Top;
                    drb = columnPart.Bottom;
                    printGfx.DrawLine(boxPen, new Point(h.Right, drt), new Point(h.Right, drb));
                    if (i == 0)
                    {
                        printGfx.DrawLine(boxPen, new Point(h.Left, drt), new Point(h.Left, drb));
                    }
                    
                    foreach(var row in gridViewInfo.RowsInfo)
                    {
                        bool ignoreLine = gridView.IsGroupRow(row.RowHandle);
                        Rectangle rowRendered = proportionalPrintLayout.GetRectangle(row.Bounds);
                        drt = rowRendered.Top;
                        drb = rowRendered.Bottom;
                        // Inside group rows only the first and last columns draw borders, so a
                        // group row prints as one cell spanning the full width.
                        if(!ignoreLine || i == renderedColumnLines.Count - 1 || i == 0)
                        {
                            printGfx.DrawLine(boxPen, new Point(h.Right, drt), new Point(h.Right, drb));
                        }
                        if (i == 0)
                        {
                            printGfx.DrawLine(boxPen, new Point(h.Left, drt), new Point(h.Left, drb));
                        }
                    }
                }
                for (int i = 0; i < renderedBandLines.Count; ++i)
                {
                    var h = renderedBandLines[i];
                    // The last band's right border is drawn at the last column's right edge, so
                    // the band header ends flush with the columns beneath it.
                    if (i == renderedBandLines.Count - 1 && renderedColumnLines.Count > 0)
                    {
                        Rectangle lastVal = renderedColumnLines[renderedColumnLines.Count - 1];
                        printGfx.DrawLine(boxPen, new Point(lastVal.Right, h.Top), new Point(lastVal.Right, h.Bottom));
                    }
                    else 
                    {
                        printGfx.DrawLine(boxPen, new Point(h.Right, h.Top), new Point(h.Right, h.Bottom));
                    }
                    if (i == 0)
                    {
                        // The first band's left border is drawn one pixel left of its bounds.
                        printGfx.DrawLine(boxPen, new Point(h.Left-1, h.Top), new Point(h.Left-1, h.Bottom));
                    }
                }
                // With both bands and columns present, closes the corner left of the first band
                // with a top line at the band panel's top and a vertical line at the first
                // column's left edge down to the band bottom.
                if (renderedColumnLines.Count > 0 &&  renderedBandLines.Count > 0)
                {
                    var left = renderedColumnLines[0].Left;
                    var right = renderedBandLines[0].Left;
                    var top = renderedTopRect.Top;
                    var bottom = renderedBandLines[0].Bottom;
                    printGfx.DrawLine(boxPen, new Point(left, top), new Point(right, top));
                    printGfx.DrawLine(boxPen, new Point(left, bottom), new Point(left, top));
                }
                 {
                    var h = columnPart;
                    var htop = h.Top;
                    var hbottom = h.Bottom;
                    
                    var hleft = h.Left;
                    var hright = h.Right;
                    // Top and bottom edges of the scaled column header panel.
                    printGfx.DrawLine(boxPen, new Point(hleft, htop), new Point(hright, htop));
                    printGfx.DrawLine(boxPen, new Point(hleft, hbottom), new Point(hright, hbottom));
                }
                if (renderedBandLines.Count > 0)
                { 
                    // Top edge of the band header, from the first band's left edge to the right
                    // edge of the band panel.
                    printGfx.DrawLine(boxPen, new Point(renderedBandLines[0].Left, bgBottomRect.Top), new Point(bgBottomRect.Right, bgBottomRect.Top));
                }

                boxPen.Dispose();
                backBrush.Dispose();
                foreBrush.Dispose();
            }
            catch (Exception e)
            {
                // Any exception ends printing of the grid after logging; whatever was drawn before
                // the failure stays on the page.
                qualeliaLogger.DebugFormat("Exception during printing of grid in fft view.");
                qualeliaLogger.Log(e);
            }
        }
    }
}
