/*
 * Base for the per-diagram managers, each pairing one graph control and its settings with a
 * GridManager. The subclass constructor fills graphSettings, InitControls creates the graph
 * control, and DoLayout later sizes it. Title, tab title and resources are passed through from the
 * GridManager.
 */
using qualelia.View.Utility;
using System.Drawing;
using System.Windows.Forms;

namespace PhasorDiagram
{
    abstract class GraphManager
    {
        protected GridManager gridManager;
        protected Graph graph;
        protected GraphSettings graphSettings;

        public abstract GraphType GraphType { get; }

        /// <summary>
        /// The subclasses here do not use gfx; they size the graph from its client rectangle or its
        /// bounds.
        /// </summary>
        public abstract void DoLayout(Graphics gfx);

        public abstract void InitControls();

        public GraphManager(GridManager gridManager)
        {
            this.gridManager = gridManager;
        }

        public Graph Graph
        {
            get
            {
                return graph;
            }
        }

        public GridManager GridManager
        {
            get
            {
                return gridManager;
            }
        }

        public string TabControlTitle
        {
            get
            {
                return gridManager.GetTabControlTitle(GraphType);
            }
        }

        public string Title
        {
            get
            {
                return gridManager.Title;
            }
        }

        public GraphSettings GraphSettings
        {
            get
            {
                return graphSettings;
            }
        }

        public ResourceManager GetResourceManager()
        {
            return gridManager.GetResourceManager();
        }

        public ResourceSettings GetResourceSettings()
        {
            return gridManager.GetResourceSettings();
        }

        public void DoLayout()
        {
            // InitControls must have run first, because graph stays null until then; the Graphics
            // is disposed once the subclass layout returns.
            using (Graphics gfx = this.graph.CreateGraphics())
            {
                DoLayout(gfx);
            }
        }
    }
}
