/*
 * Base control for the diagram panels. It keeps the GraphManager it belongs to and reports whether
 * that manager's graph type is among the types the grid supports. It can also draw a plain text
 * message in the shared axis font and black.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using qualelia.View.Utility;
using PhasorDiagram.Properties;
using qualelia.Logging;

namespace PhasorDiagram
{
    abstract class Graph : CustomPrintControlChild
    {
        protected GraphManager graphManager;
        protected static Color circleAndTitleColor = Color.Black;

        public Graph(GraphManager graphManager)
        {
            this.graphManager = graphManager;
        }

        public bool IsSupported
        {
            get
            {
                // GraphWithCircle.OnPaint checks this on every paint and shows a message instead
                // of the diagram when it is false.
                return graphManager.GridManager.GetSupportedGraphTypes().Contains(graphManager.GraphType);
            }
        }

        protected void DrawMessage(Graphics gfx, Rectangle rect, string message)
        {
            Font font = graphManager.GridManager.Manager.ResourceSettings.fontAxis;

            Color color = circleAndTitleColor;
            TextRenderer.DrawText(gfx, message, font, rect, color);
        }

    }
}
