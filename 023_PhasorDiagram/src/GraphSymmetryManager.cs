/*
 * Manager for the symmetry diagram: it creates a SymmetryGraph in the grid control with plain
 * GraphSettings. On layout it passes the client rectangle, or the bounds while printing, to
 * CalculateDimensions. A static helper maps power graph types to PQU inputs.
 */
using qualelia.View.Utility;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.PQU;

namespace PhasorDiagram
{
    class GraphSymmetryManager : GraphManager
    {
        public GraphSymmetryManager(GridManager gridManager)
            : base(gridManager)
        {
            // Plain GraphSettings carry no circle or spoke counts, and DrawCoordinateSystem draws
            // nothing for settings that are not GraphWithCircleSettings.
            graphSettings = new GraphSettings();
        }

        public override void InitControls()
        {
            graph = new SymmetryGraph(this);
            this.gridManager.GridControl.Controls.Add(graph);
            graph.SetPrintParent(this.gridManager.GridControl);
        }

        public SymmetryGraph SymmetryGraph
        {
            get
            {
                return graph as SymmetryGraph;
            }
        }

        public override GraphType GraphType
        {
            get { return GraphType.Symmetry; }
        }

        public override void DoLayout(Graphics gfx)
        {
            if (!this.gridManager.Manager.View.Printing)
            {
                DoLayoutSymmetry(this.Graph.ClientRectangle);
            }
            else
            {
                DoLayoutSymmetry(this.Graph.Bounds);
            }
        }

        private void DoLayoutSymmetry(Rectangle rect)
        {
            this.SymmetryGraph.CalculateDimensions(rect);
        }

        /// <summary>
        /// Unlike GraphPowerManager.GetInput, PowerAll maps to BasicPower here. P1 to P3 give the
        /// per-phase inputs, and any other type gives BasicPower.
        /// </summary>
        public static PQUInput GetInput(GraphType graphType)
        {
            if (graphType == GraphType.PowerAll)
            {
                return PQUInput.BasicPower;
            }
            else if (graphType == GraphType.PowerP1)
            {
                return PQUInput.BasicPowerL1;
            }
            else if (graphType == GraphType.PowerP2)
            {
                return PQUInput.BasicPowerL2;
            }
            else if (graphType == GraphType.PowerP3)
            {
                return PQUInput.BasicPowerL3;
            }
            return PQUInput.BasicPower;

        }
    }
}
