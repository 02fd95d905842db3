/*
 * Manager for the phasor diagram: it creates a PhasorGraph inside the grid control and exposes the
 * circle and radial-line counts from GraphPhasorSettings. On layout it passes the graph's client
 * rectangle, or its bounds while printing, to CalculateDimensions.
 */
using qualelia.View.Utility;
using System.Drawing;


namespace PhasorDiagram
{
    class GraphPhasorManager : GraphManager
    {
        public GraphPhasorManager(GridManager gridManager)
            : base(gridManager)
        {
            graphSettings = new GraphPhasorSettings();
        }

        public override void InitControls()
        {
            graph = new PhasorGraph(this);
            // The control becomes a child of the grid control and is registered with the same
            // control as print parent, so it appears on screen and in printouts.
            this.gridManager.GridControl.Controls.Add(graph);
            graph.SetPrintParent(this.gridManager.GridControl);
        }

        public PhasorGraph PhasorGraph
        {
            get
            {
                return graph as PhasorGraph;
            }
        }

        public GraphPhasorSettings PhasorSettings
        {
            get
            {
                return graphSettings as GraphPhasorSettings;
            }
        }

        public int NrCircles
        {
            get
            {
                return PhasorSettings.NrCircles;
            }
        }

        public int NrRadialLines
        {
            get
            {
                return PhasorSettings.NrRadialLines;
            }
        }

        public override GraphType GraphType
        {
            get { return GraphType.Phasors; }
        }

        public override void DoLayout(Graphics gfx)
        {
            // ClientRectangle starts at 0,0, while Bounds gives the position inside the parent,
            // which printing uses.
            if (!this.gridManager.Manager.View.Printing)
            {
                DoLayoutPhasor(this.Graph.ClientRectangle);
            }
            else
            {
                DoLayoutPhasor(this.Graph.Bounds);
            }
        }

        private void DoLayoutPhasor(Rectangle rect)
        {
            this.PhasorGraph.CalculateDimensions(rect);
        }

    }
}
