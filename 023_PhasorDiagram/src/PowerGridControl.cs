/*
 * Prints the current plugin view: the grid is laid out, the active graph is printed within its own
 * bounds, and the active table is printed next when it supports printing.
 */
using qualelia.View.Utility;
using System.Drawing;
using System.Windows.Forms;

namespace PhasorDiagram
{
    /// <summary>
    /// CustomPrintControl for the PowerDiagram plugin. Used to print the graph and the PowerTableControl.
    /// </summary>
    class PowerGridControl : CustomPrintControl
    {
        protected GridManager gridManager;

        public PowerGridControl(GridManager gridManager)
        {
            this.gridManager = gridManager;
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);

            // Layout runs first so the graph's Bounds are current before they set both the graph's
            // print area and the table's height.
            this.gridManager.GridLayoutManager.DoLayout();

            GraphManager activeGraphManager = this.gridManager.ActiveGraphManager;
            activeGraphManager.Graph.Print(printGfx, ((CustomPrintControlBase)activeGraphManager.Graph).Bounds);

            Rectangle availableTableRect = printRect;
            int heightGraph = ((CustomPrintControlBase)activeGraphManager.Graph).Bounds.Height;
            // The table gets the print height minus the graph height, e.g. 1000 minus 600 leaves
            // 400; the rectangle's top edge is not moved.
            availableTableRect.Height = availableTableRect.Height - heightGraph;
            if (this.gridManager.TableManager.ActiveTable is CustomPrintUserControlChild child)
            {
                child.Print(printGfx, availableTableRect);
            }
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
        }
    }
}
