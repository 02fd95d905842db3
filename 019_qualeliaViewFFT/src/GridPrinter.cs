/*
 * Renders a DevExpress grid view onto a print Graphics by reading the grid's on-screen layout and
 * scaling each rectangle into the print area with ProportionalPrintLayout. PrintHelp clips to the
 * print rectangle and forces a fresh layout. It then paints in layers: background fills, band
 * captions, column captions, row cells, row and column grid lines, band separators and finally
 * group rows. Each cell goes through PrintDisplayTextAndBackground, which lets a
 * SpectrumBandsTableControl container supply cell styling and custom drawing. When nothing handles
 * the cell, GetTextColor picks curve colors for time-table and config-display containers. The
 * container control given at construction is the source space for the scaling and decides which of
 * these hooks run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.Logging;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.View.Utility;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace qualelia.View.FFT
{
	public class GridPrinter
	{
		private GridView gridView;
		/// <summary>
		/// Its ClientRectangle is the coordinate space that screen bounds are scaled from, and its
		/// concrete type selects the table-specific drawing hooks.
		/// </summary>
		private Control containingControl;

		public GridPrinter(GridView gridView, CustomPrintUserControlChild containingControl)
		{
			this.containingControl = containingControl;
			this.gridView = gridView;
		}

		/// <summary>
		/// Draws the grid into printRect on printGfx. A zero or negative width or height draws
		/// nothing. Any exception is logged and swallowed, and the caller's clip region is put back
		/// in every case.
		/// </summary>
		public void PrintHelp(Graphics printGfx, Rectangle printRect, SlaveManagerBase slaveManager)
		{
			if (printRect.Width <= 0 || printRect.Height <= 0)
				return;

			// Saved so the finally block can restore it, because both the clip set here and the
			// per-row SetClip calls below narrow the clip.
			Region oldClip = printGfx.Clip;
			try
			{
				// Intersecting a clone keeps drawing inside printRect without altering the saved
				// region.
				var printClip = oldClip.Clone();
				printClip.Intersect(printRect);
				printGfx.Clip = printClip;
				// Recalculating and synchronously repainting the grid makes the view info read
				// below reflect the current row and column bounds.
				gridView.LayoutChanged();
				gridView.GridControl.Invalidate();
				gridView.GridControl.Update();

				var resMgr = slaveManager.ResourceManager;
				var resSettings = slaveManager.ResourceSettings;

				Color lineCol = Color.FromArgb(192, 192, 192);

				Color backCol = Color.White;
				Color foreCol = Color.Black;


				// Maps rectangles from the container's client coordinates proportionally into
				// printRect, so every bounds value taken from the view info goes through it before
				// drawing.
				var printLayout = new ProportionalPrintLayout(containingControl.ClientRectangle, printRect);

				// The band background is derived from the system control color against white, and
				// the band text color is then derived against that band background.
				Color bandBackColor = PrintHelper.EnsureVisibility(SystemColors.Control, backCol);

				Color bandForeColor = PrintHelper.EnsureVisibility(Color.Black, bandBackColor);

				Brush backBrush = new SolidBrush(bandBackColor);
				Brush textBrush = new SolidBrush(bandForeColor);
				Pen linePen = new Pen(lineCol, 1);

				StringFormat format2 = new StringFormat();
				format2.Alignment = StringAlignment.Near;
				format2.LineAlignment = StringAlignment.Center;

				// Clear all backgrounds
				var vi = gridView.GetViewInfo() as GridViewInfo;
				var bandVi = vi as BandedGridViewInfo;

				Rectangle colPanelRect = vi.ViewRects.ColumnPanel;

				// Only banded views have a band row; for a plain grid an empty rectangle is used.
				Rectangle bandRect = bandVi != null ? new Rectangle(bandVi.Bounds.Location, new Size(bandVi.Bounds.Width, bandVi.BandRowHeight)) : Rectangle.Empty;

				Rectangle bandRectPrint = printLayout.GetRectangle(bandRect);
				Rectangle colPanelRectPrint = printLayout.GetRectangle(colPanelRect);

				int bandPanelHeight = bandVi != null ? bandVi.BandRowHeight : 0;
				int printHeight = printLayout.GetHeight(bandPanelHeight + colPanelRect.Height + vi.ViewRects.Rows.Height - vi.ViewRects.EmptyRows.Height, true);

				Rectangle fillBounds = bandRectPrint;
				printGfx.FillRectangle(backBrush, fillBounds);
				printGfx.FillRectangle(backBrush, colPanelRectPrint);

				// Draw bands
                var bandRects = new List<Rectangle>();
				var bands = new List<GridBand>();
				var bandedView = gridView as BandedGridView;
				if (bandVi != null && bandedView != null)
				{
					foreach (GridBand band in bandedView.Bands)
					{
						// Each band that has layout info is recorded with its scaled bounds so the
						// separator lines can be drawn later, after the rows.
						GridBandInfoArgs ba = bandVi.BandsInfo[band];
						if (ba != null)
						{
							Rectangle txtRect = printLayout.GetRectangle(ba.Bounds);
							bands.Add(band);
							bandRects.Add(printLayout.GetRectangle(bandVi.BandsInfo[band].Bounds));

							if (!string.IsNullOrEmpty(ba.Caption))
							{
								printGfx.DrawString(ba.Caption, ba.Appearance.Font, textBrush, txtRect, format2);
							}
						}
					}
				}

				// Draw column panel
				List<Rectangle> colRects = new List<Rectangle>();
				List<GridColumn> gridColumns = new List<GridColumn>();
				// colRects and gridColumns stay index-aligned. An indicator entry adds a null
				// GridColumn, and the cell loop below starts at index 1, skipping the first entry.
				for (int i = 0; i < vi.ColumnsInfo.Count; i++)
				{
					// Skip empty columns
					GridColumnInfoArgs ca = vi.ColumnsInfo[i];
					if (ca.Column != null || ca.Type == GridColumnInfoType.Indicator)
					{
						Rectangle txtRect = printLayout.GetRectangle(ca.Bounds);
						if (!string.IsNullOrEmpty(ca.Caption))
						{
							printGfx.DrawString(ca.Caption, ca.Appearance.Font, textBrush, txtRect, format2);
						}
						colRects.Add(txtRect);
						gridColumns.Add(ca.Column);
					}
				}


				// Fills the first column's strip from the top of the column panel down to the
				// bottom of the last visible row. For example, a panel top of 100 and a last-row
				// bottom of 400 give a fill 300 high. A result of zero or less skips the fill.
				if (colRects.Count > 0 && vi.RowsInfo.Count > 0)
				{
                    Rectangle lastRect = printLayout.GetRectangle(vi.RowsInfo[vi.RowsInfo.Count - 1].Bounds);
					int fw = lastRect.Bottom - colPanelRectPrint.Top;
					if (fw > 0)
						printGfx.FillRectangle(backBrush, new Rectangle(colPanelRectPrint.X, colPanelRectPrint.Y, colRects[0].Width, fw));
				}

				// Draw rows
				Region prevClip = printGfx.Clip.Clone();
				Rectangle clipRect = printLayout.GetRectangle(vi.Bounds);

                // Group rows get no cell text here; their content is drawn at the end through the
                // container's group-row hook.
                foreach (var rowInfo in vi.RowsInfo)
				{
                    if (!gridView.IsGroupRow(rowInfo.RowHandle))
					{
                        for (int i = 1; i < colRects.Count; i++)
                        {
                            GridColumn col = gridColumns[i];
                            string text = gridView.GetRowCellDisplayText(rowInfo.RowHandle, col);
                            if (text == null)
                                text = string.Empty;

                            PrintDisplayTextAndBackground(text, col, rowInfo, colRects[i], slaveManager, printGfx, printLayout);
                        }
					}

					// Draw row line
					Rectangle rr = printLayout.GetRectangle(rowInfo.Bounds);
					printGfx.DrawLine(linePen, new Point(rr.Left, rr.Bottom), new Point(rr.Right, rr.Bottom));

					// Moves the clip window to start one pixel below this row's bottom line and
					// intersects it with the current clip, so each following row can only paint
					// below the rows already drawn.
					clipRect.Location = new Point(clipRect.Left, rr.Bottom + 1);
					printGfx.SetClip(clipRect, System.Drawing.Drawing2D.CombineMode.Intersect);
				}
				printGfx.Clip = prevClip;

				// Draw columns
				for (int i = 0; i < colRects.Count; i++)
				{
					Rectangle currentRect = colRects[i];
					int top = colPanelRectPrint.Top;
					int bottom = colPanelRectPrint.Bottom;
					printGfx.DrawLine(linePen,
						 new Point(currentRect.Right, top),
						 new Point(currentRect.Right, bottom));

					if (i == 0)
						printGfx.DrawLine(linePen,
						 new Point(currentRect.Left, top),
						 new Point(currentRect.Left, bottom));


					foreach (var rowInfo in vi.RowsInfo)
					{
						bool isGroupRow = gridView.IsGroupRow(rowInfo.RowHandle);
						Rectangle rr = printLayout.GetRectangle(rowInfo.Bounds);
						top = rr.Top;
						bottom = rr.Bottom;

						if (!isGroupRow || i == colRects.Count - 1 || i == 0)
						{
							printGfx.DrawLine(linePen,
							 new Point(currentRect.Right, top),
							 new Point(currentRect.Right, bottom));
						}
						if (i == 0)
							printGfx.DrawLine(linePen,
							 new Point(currentRect.Left, top),
							 new Point(currentRect.Left, bottom));
					}

				}

                // The last band's right edge is aligned with the last column's right edge rather
                // than the band's own bounds, so the band row closes flush with the grid. The
                // first band also gets a left edge one pixel outside its bounds.
                for (int i = 0; i < bandRects.Count; i++)
                {
                    Rectangle bandRct = bandRects[i];

                    if (i == bandRects.Count - 1 && colRects.Count > 0)
                    {
                        Rectangle currentRect = colRects[colRects.Count - 1];
                        printGfx.DrawLine(linePen,
                             new Point(currentRect.Right, bandRct.Top),
                             new Point(currentRect.Right, bandRct.Bottom));
                    }
                    else
                    {
                        printGfx.DrawLine(linePen,
                         new Point(bandRct.Right, bandRct.Top),
                         new Point(bandRct.Right, bandRct.Bottom));
                    }
                    if (i == 0)
                        printGfx.DrawLine(linePen,
                         new Point(bandRct.Left - 1, bandRct.Top),
                         new Point(bandRct.Left - 1, bandRct.Bottom));
                }

                // Draw top bands line
                if (colRects.Count > 0 && bandRects.Count > 0)
                {
                    // The line spans from the first column's left edge to the first band's left
                    // edge, closing the header area that lies to the left of the bands.
                    int left = colRects[0].Left;
                    int right = bandRects[0].Left;
                    int y1 = bandRectPrint.Top;
                    int y2 = bandRects[0].Bottom;
                    printGfx.DrawLine(linePen, new Point(left, y1), new Point(right, y1));

                    // Print lower left border.
                    printGfx.DrawLine(linePen, new Point(left, y2), new Point(left, y1));
                }

                // Draw bottom line of column rect
                printGfx.DrawLine(linePen,
                 new Point(colPanelRectPrint.Left, colPanelRectPrint.Top),
                 new Point(colPanelRectPrint.Right, colPanelRectPrint.Top));
                printGfx.DrawLine(linePen,
                 new Point(colPanelRectPrint.Left, colPanelRectPrint.Bottom),
                 new Point(colPanelRectPrint.Right, colPanelRectPrint.Bottom));

                // Draw bottom bands line
                if (bandRects.Count > 0)
                {
                    printGfx.DrawLine(linePen, new Point(bandRects[0].Left, bandRectPrint.Top), new Point(bandRectPrint.Right, bandRectPrint.Top));
                }

				// Draw state images for band rows
				foreach (var rowInfo in vi.RowsInfo)
				{
					// Group rows are handed to the SpectrumBandsTableControl's group-row drawing
					// with print-scaled row, button and data bounds. Under any other container
					// they keep only their grid lines.
					if (gridView.IsGroupRow(rowInfo.RowHandle))
					{
						SpectrumBandsTableControl table = containingControl as SpectrumBandsTableControl;
						if (table != null)
						{
							Rectangle rr = printLayout.GetRectangle(rowInfo.Bounds);
							GridGroupRowInfo groupRowInfo = rowInfo as GridGroupRowInfo;
							Rectangle dataBounds = printLayout.GetRectangle(groupRowInfo.DataBounds);

							Rectangle buttonRect = printLayout.GetRectangle(groupRowInfo.ButtonBounds);
							bool handled = false;
							table.CustomDrawGroupRowHelp(printGfx, rowInfo as GridGroupRowInfo, rowInfo.Appearance, rowInfo.RowHandle, rr, buttonRect, dataBounds, null, true, ref handled);
						}
					}
				}

				linePen.Dispose();
				backBrush.Dispose();
				textBrush.Dispose();
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Exception during printing of grid in fft view.");
				qualeliaLogger.Log(ex);
			}
			finally
			{
				// Restores the caller's clip even when drawing failed part way.
				printGfx.Clip = oldClip;
			}
		}

        /// <summary>
        /// Prints one cell. Under a SpectrumBandsTableControl, the table sets back and fore colors
        /// on a scratch appearance that starts as black on white, and the cell background is filled
        /// with that back color. The table's custom cell drawing may then replace the text, since
        /// displayText is passed by ref, or take over the drawing by setting handled. Otherwise the
        /// text is drawn centered in the row font, in the color from GetTextColor.
        /// </summary>
        void PrintDisplayTextAndBackground(string displayText, GridColumn col, GridRowInfo rowInfo, Rectangle colRect,
            SlaveManagerBase slaveManager, Graphics printGfx, ProportionalPrintLayout ppl)
        {
            var backColor = Color.White;
            var foreColor = Color.Black;
            var format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            Font font = gridView.Appearance.Row.Font;

            var appearancePrint = new DevExpress.Utils.AppearanceObject();
            // Cloned so that setting ForeColor for printing leaves the column's on-screen
            // appearance unchanged.
            var appearanceCell = ((AppearanceObject)col.AppearanceCell).Clone() as AppearanceObject;
            var rowRect = ppl.GetRectangle(rowInfo.Bounds);
            // The vertical extent comes from the scaled row bounds and the horizontal extent from
            // the scaled column rectangle.
            Rectangle textRect = new Rectangle(0, rowRect.Top, 0, rowRect.Height);
            textRect.X = colRect.X;
            textRect.Width = colRect.Width;


            bool handled = false;
            var table = containingControl as SpectrumBandsTableControl;
            if (table != null)
            {
                appearancePrint.BackColor = backColor;
                appearancePrint.ForeColor = foreColor;
                table.RowCellStyleHelp(appearancePrint, rowInfo.RowHandle, col);
                backColor = appearancePrint.BackColor;
                foreColor = appearancePrint.ForeColor;
                printGfx.FillRectangle(slaveManager.ResourceManager.ManagedBrush(appearancePrint.BackColor), textRect);

                Rectangle rectIndent = ppl.GetRectangle(rowInfo.IndentRect);
                appearanceCell.ForeColor = foreColor;
                table.CustomDrawCellHelp(printGfx, rowInfo.Cache, rowInfo.RowHandle, col, textRect, rectIndent, appearanceCell, rowInfo, ref displayText, ref handled);
            }

            if (!handled)
            {
                Color textColor = GetTextColor(col, rowInfo, slaveManager, appearanceCell);
                Brush textBrush = slaveManager.ResourceManager.ManagedBrush(textColor);
                printGfx.DrawString(displayText, font, textBrush, textRect, format);
            }
        }

        /// <summary>
        /// Starts from the cell appearance's fore color. For a TimeTableControl, the row's curve is
        /// looked up by its Guid and the curve's pool color is used. For a
        /// ConfigDisplayTableControl, the column Tag holds a curve Guid that is matched against the
        /// row's properties, and the pool color is used only when its index lies within colorPool.
        /// Any lookup that misses keeps the starting color.
        /// </summary>
        Color GetTextColor(GridColumn col, GridRowInfo rowInfo, SlaveManagerBase slaveManager, AppearanceObject appearanceCell)
        {
            var textColor = appearanceCell.ForeColor;
            var timeControl = containingControl as TimeTableControl;

            if (timeControl != null)
            {
                var row = gridView.GetRow(rowInfo.RowHandle) as TimeValuesForTable;
                if (row != null)
                {
                    Guid guidCurve = row.CurveGuid;
                    SlaveCurve curve = ((SlaveGraphManager)slaveManager).AcManager.GetCurveWithId(guidCurve);
                    if (curve != null)
                    {
                        textColor = slaveManager.ResourceSettings.colorPool[curve.ColorIndex];
                    }
                }
            }
            else if (containingControl is ConfigDisplayTableControl)
            {
                var viewElement = gridView.GetRow(rowInfo.RowHandle) as ConfigDisplayViewElement;
                if (viewElement != null && col.Tag is Guid)
                {
                    var cpw = viewElement.Properties.Find(x => x.CurveId == (Guid)col.Tag);
                    if (cpw != null)
                    {
                        var colorIndex = cpw.ColorIndex;
                        if (colorIndex >= 0 && colorIndex < slaveManager.ResourceSettings.colorPool.Length)
                        {
                            textColor = slaveManager.ResourceSettings.colorPool[colorIndex];
                        }
                    }
                }
            }

            return textColor;
        }
	}
}
