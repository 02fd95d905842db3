/*
 * Splits one grid area into a table strip at the top and the active graph below it, and hosts the
 * PowerGridControl that drag-and-drop and printing go through. InitGridControl builds that control
 * and forwards its drag events to the GridManager, so it has to run before GridControl or Print
 * are used. DoLayout computes TableBounds and GraphBounds from the size of the GridManager's
 * control and the table's required height, assigns them, and then decides which graph is visible.
 * The two Apply methods push the cached rectangles again without recomputing them.
 */
using System.Drawing;
using cytaRio.Shared;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace PhasorDiagram
{
    class GridLayoutManager
    {
        private GridManager gridManager;

        public GridLayoutManager(GridManager gridManager)
        {
            this.gridManager = gridManager;
        }

        private PowerGridControl gridControl;

        public void InitGridControl()
        {
            // Until this runs gridControl stays null, so GridControl returns null and Print
            // throws.
            this.gridControl = new PowerGridControl(gridManager);
            gridControl.AllowDrop = true;
            gridControl.Dock = DockStyle.Fill;
            gridControl.DragEnter += new DragEventHandler(gridControl_DragEnter);
            gridControl.DragDrop += new DragEventHandler(gridControl_DragDrop);

        }

        void gridControl_DragDrop(object sender, DragEventArgs e)
        {
            gridManager.OnDragDrop(e);
        }

        void gridControl_DragEnter(object sender, DragEventArgs e)
        {
            gridManager.OnDragEnter(e);
        }

        public CustomPrintControl GridControl
        {
            get
            {
                return gridControl;
            }
        }

        /// <summary>
        /// Set by DoLayout: TableBounds is updated even when the graph gets no room, but
        /// GraphBounds only when it does.
        /// </summary>
        public Rectangle TableBounds;
        public Rectangle GraphBounds;

        public void DoLayout()
        {
            DoLayout(true);
        }

        public void ApplyGraphBounds()
        {
            GraphManager gm = this.gridManager.ActiveGraphManager;
            // With no active graph this does nothing, so the previous graph keeps its bounds.
            if (gm == null) return;
            gm.Graph.Bounds = this.GraphBounds;
            gm.DoLayout();
        }

        public void ApplyTableBounds()
        {
            TableManager tm = this.gridManager.TableManager;
            // Both tables get the same rectangle, whichever one is currently active.
            tm.PhasorTable.Bounds = this.TableBounds;
            tm.PowerTable.Bounds = this.TableBounds;
        }

        public void DoLayout(bool bReloutChildren)
        {
            TableManager tm = this.gridManager.TableManager;
            GraphManager gm = this.gridManager.ActiveGraphManager;
            // Returning here comes before the empty-grid check, so with no active graph even
            // visibility is left untouched.
            if (gm == null) return;

            if (gridManager.EmptyGridId)
            {
                SetVisibility(false);
                return;
            }

            Rectangle gridRect = gridManager.GridControl.Bounds;
            int tableHeight = tm.RequiredTableHeight;
            Point tableLoc = new Point(0, 0);
            Size tableSize = new Size(gridRect.Width, tableHeight);
            TableBounds = new Rectangle(tableLoc, tableSize);
            Control tableControl = tm.ActiveTable;
            if (tableControl != null)
            {
                tableControl.Bounds = TableBounds;
            }
            // For example, a 800x600 grid with a 150 px table gives TableBounds (0,0,800,150) and
            // GraphBounds (0,150,800,450).
            int graphHeight = gridRect.Height - tableHeight;

            // When the table fills the whole height, GraphBounds keeps its old value and
            // visibility is not updated.
            if (graphHeight <= 0) return;

            Point graphLoc = new Point(0, tableHeight);
            Size graphSize = new Size(gridRect.Width, graphHeight);
            GraphBounds = new Rectangle(graphLoc, graphSize);

            gm.Graph.Bounds = this.GraphBounds;
            // Passing false only resizes the graph and skips laying out its children.
            if (bReloutChildren)
            {
                gm.DoLayout();
            }
            SetVisibility(true);
        }

        public void Print(Graphics gfx, Rectangle rect)
        {
            this.gridControl.Print(gfx, rect);
        }

        private void SetVisibility(bool bVisible)
        {
            TableManager tm = this.gridManager.TableManager;
            if (bVisible)
            {
                GraphManager gm = this.gridManager.ActiveGraphManager;
                // With no active graph, no graph is hidden and table visibility is not refreshed
                // either.
                if (gm == null) return;
                gm.Graph.Visible = bVisible;
                foreach (GraphManager tmp in this.gridManager.GraphManagers)
                {
                    if (tmp != gm)
                    {
                        tmp.Graph.Visible = false;
                    }
                }
            }
            else
            {
                // Hiding every graph covers the empty-grid case, where no graph should show.
                foreach (GraphManager tmp in this.gridManager.GraphManagers)
                {
                    tmp.Graph.Visible = false;
                }
            }
            tm.UpdateTableVisibility();
        }
    }
}
