/*
 * Draws the power diagram as P, Q and S arrows on a circle whose axes are labelled P, Q, -P and
 * -Q. DrawContent takes the power vectors for the input that matches the manager's graph type and
 * scales every arrow from P's amplitude. It draws nothing unless P, Q and S all exist and every
 * vector is valid. The S arrow is shifted sideways by Q's length, and on PQU grids its length
 * comes from the mS vector. Printing, right-click menus and drag and drop all go through the graph
 * manager.
 */
using cytaRio.Shared;
using qualelia.Data;
using qualelia.qualeliaFilesLiteDX.DataTypes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using cytaRio.Shared.PQU;
using qualelia.View.Public.Grids;
using qualelia.View.Public.Grids.PhasorDiagram;
using qualelia.Utility;

namespace PhasorDiagram
{
    class PowerGraph : GraphWithCircle
    {
        public PowerGraph(GraphPowerManager graphManager)
            : base(graphManager)
        {
            this.Degrees0 = "P";
            this.Degrees90 = "Q";
            this.Degrees180 = "-P";
            this.Degrees270 = "-Q";
        }

        protected override void DrawContent(Graphics gfx)
        {
            graphManager.GetResourceSettings();
            ResourceManager localizer = graphManager.GetResourceManager();

            float R = Radius;

            PQUInput activeGridInput = GraphPowerManager.GetInput(graphManager.GraphType);
            var allPowerVectors = graphManager.GridManager.GetAvailablePowerVectors(activeGridInput);

            // List.Find returns null when no vector has that function, and the check below then
            // returns with nothing drawn.
            Vector pTotal = allPowerVectors.Find(x => x.Function == PQUAnalogSignalFunction.P);
            Vector qTotal = allPowerVectors.Find(x => x.Function == PQUAnalogSignalFunction.Q);
            Vector sTotal = allPowerVectors.Find(x => x.Function == PQUAnalogSignalFunction.S);
            
            if (pTotal == null || qTotal == null || sTotal == null)
                return;

            Vector mS = null;
            // On a PQU grid, the mS vector, when present, supplies the length of the S arrow and
            // is not drawn itself.
            if (graphManager.GridManager.GridIsPQU)
            {
                mS = allPowerVectors.Find(x => x.Function == PQUAnalogSignalFunction.mS);
                if (sTotal == null)
                    return;
            }

            //get the Pixel amplitude from the P value
            double dPixelRatio = GetPixelRatio(pTotal.CurrentAmplitude, 1.0);
            
            //only draw if all P, S and Q are valid
            foreach (var v in allPowerVectors)
            {
                // A single invalid value aborts the whole drawing, even one that is not P, Q or S,
                // so the diagram is either complete or empty.
                if (!v.CurrentValue.Valid)
                    return; //we don't want to draw
            }

            foreach (var v in allPowerVectors)
            {
                // mS only feeds the S length, so it is not drawn as an arrow of its own.
                if (v == mS)
                    continue;

                double dAmpRelative = v.CurrentValue.Amplitude;
                if (graphManager.GridManager.GridIsPQU && v.Function == PQUAnalogSignalFunction.S && mS != null)
                    dAmpRelative = mS.CurrentAmplitude; 

                // A negative, NaN or infinite ratio skips this arrow instead of drawing it at an
                // unusable length.
                if (dPixelRatio >= 0 && !Double.IsNaN(dPixelRatio) && !Double.IsInfinity(dPixelRatio))
                {
                    
                    //convert the amp into the required pixel length
                    
                    dAmpRelative *= dPixelRatio;

                    //draw from origin. gdi coords increase from top, while phi is measured positive when counter-clockwise
                    Point ptStart = Origin;
                    // The phase is in radians. A pixel length of 100 at phase π/2 gives dX = 0 and
                    // dY = -100, an arrow pointing straight up.
                    int dX = (int)(dAmpRelative * Math.Cos(v.CurrentValue.Phase));
                    int dY = -(int)(dAmpRelative * Math.Sin(v.CurrentValue.Phase));
                    
                    Point ptEndLine = Origin;

                    if (v.Function == PQUAnalogSignalFunction.S)
                    {
                        // S starts beside the origin, offset along X by Q's pixel length: a Q
                        // amplitude of 50 with a ratio of 2 gives 100 pixels. The exact comparison
                        // makes the offset -100 only when Q's active phase is exactly π.
                        int offsetByP = (int)(qTotal.CurrentValue.Amplitude * dPixelRatio);
                        if (graphManager.GridManager.GetActivePowerValuePhase(PQUAnalogSignalFunction.Q) == Math.PI)
                            offsetByP *= -1;

                        ptEndLine.X += offsetByP;
                        ptStart.X += offsetByP;
                    }
                    ptStart.X += dX;
                    ptStart.Y += dY;

                    GraphGroupDisplaySettings gridVis = graphManager.GridManager.DisplaySettings.VisualPowerSettings;
                    float scale = 1f * Radius / 300;
                    int w = gridVis.ArrowSize;
                    // ptEndLine is the base (the origin, or the shifted origin for S) and ptStart
                    // is the displaced end. The fill flag is always true here.
                    DrawArrow(gfx, localizer, gridVis, ptEndLine, ptStart, v.Color, true, v.LineDashStyle);
                }
            }

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Right)
            {
                // Base handling runs first; a right click then opens the grid manager's context
                // menu at the click's screen position.
                graphManager.GridManager.Manager.ShowContextMenu(this.PointToScreen(e.Location));
            }
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            // Draws the same layers as on screen, with the coordinate system first so that content
            // and title lie over it. Anti-aliasing is forced on, and the caller's smoothing mode
            // is restored afterwards.
            graphManager.DoLayout();
            var oldSM = printGfx.SmoothingMode;
            printGfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            DrawCoordinateSystem(printGfx);
            DrawContent(printGfx);
            DrawTitle(printGfx);

            printGfx.SmoothingMode = oldSM;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The grid manager sees each drag event before the base control handles it.
            graphManager.GridManager.OnDragDrop(drgevent);
            base.OnDragDrop(drgevent);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            graphManager.GridManager.OnDragEnter(drgevent);
            base.OnDragEnter(drgevent);
        }
    }
}
