/*
 * Manager for the power diagrams, with one instance per power graph type. It stores the given
 * GraphType in GraphPowerSettings, creates a PowerGraph in the grid control and lays it out like
 * the phasor manager. A static helper maps a power graph type to the PQU input that feeds it.
 */
using qualelia.View.Utility;
using cytaRio.Shared.PQU;
using System.Drawing;


namespace PhasorDiagram
{
    class GraphPowerManager : GraphManager
    {
        public GraphPowerManager(GridManager gridManager, GraphType graphType)
            : base(gridManager)
        {
            graphSettings = new GraphPowerSettings();
            // GraphType reads this stored value back, so this one class serves PowerAll and the
            // per-phase types alike.
            this.PowerSettings.GraphType = graphType;
        }

        public override void InitControls()
        {
            graph = new PowerGraph(this);
            this.gridManager.GridControl.Controls.Add(graph);
            graph.SetPrintParent(this.gridManager.GridControl);
        }

        public PowerGraph PowerGraph
        {
            get
            {
                return graph as PowerGraph;
            }
        }

        public GraphPowerSettings PowerSettings
        {
            get
            {
                return graphSettings as GraphPowerSettings;
            }
        }

        /// <summary>
        /// These are fixed values; DrawCoordinateSystem reads the counts from PowerSettings
        /// instead, whose defaults are the same 1 and 4.
        /// </summary>
        public int NrCircles
        {
            get
            {
                return 1;
            }
        }

        public int NrRadialLines
        {
            get
            {
                return 4; //P, Q., PF img; U, I
            }
        }

        public override GraphType GraphType
        {
            get { return PowerSettings.GraphType; }
        }

        public override void DoLayout(Graphics gfx)
        {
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
            this.PowerGraph.CalculateDimensions(rect);
        }

        /// <summary>
        /// PowerAll maps to Power and PowerP1 to PowerP3 to the per-phase basic power inputs. Any
        /// other type, Phasors or Symmetry included, falls back to BasicPower.
        /// </summary>
        public static PQUInput GetInput(GraphType graphType)
        {
            if (graphType == GraphType.PowerAll)
            {
                return PQUInput.Power;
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
