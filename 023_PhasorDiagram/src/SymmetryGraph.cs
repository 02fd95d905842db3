/*
 * Draws the symmetrical components from the grid manager's symmetry vectors, using the unbalance
 * pen and arrow settings. Nothing is drawn if any vector is invalid, or if the positive, negative
 * or zero Amplitude vector is missing. All arrows share one scale, taken from the largest of those
 * three amplitudes. Within each input the vectors are chained tip to tail. Printing, right-click
 * menus and drag and drop go through the graph manager.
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
    class SymmetryGraph : GraphWithCircle
    {
        public SymmetryGraph(GraphSymmetryManager graphManager)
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

            var allInputs = SymmetryVector.GetSymmetryInputs();

            var symmm = graphManager.GridManager.GetSymmetryVectors();

            //only draw if all vectors are valid
            foreach (var v in symmm)
            {
                if (!v.CurrentValue.Valid)
                    return; //we don't want to draw
            }

            var pos = graphManager.GridManager.GetSymmetryVector(PQUInput.Positive, PQUAnalogSignalFunction.Amplitude);
            var neg = graphManager.GridManager.GetSymmetryVector(PQUInput.Negative, PQUAnalogSignalFunction.Amplitude);
            var zero = graphManager.GridManager.GetSymmetryVector(PQUInput.Zero, PQUAnalogSignalFunction.Amplitude);

            if (pos == null || neg == null || zero == null)
                return;

            // The largest of the three amplitudes sets the scale: amplitudes of 230, 5 and 2 give
            // a maxAmp of 230.
            double maxAmp = Math.Max(pos.CurrentAmplitude, neg.CurrentAmplitude);
            maxAmp = Math.Max(maxAmp, zero.CurrentAmplitude);

            double dPixelRatio = GetPixelRatio(maxAmp, 1.0);

            // Inputs are walked in the order GetSymmetryInputs returns them. Each input restarts
            // at the origin, so the chains of different inputs never join.
            for (int i = 0; i < allInputs.Count; i++ )
            {
                PQUInput input = allInputs[i];
                PointF ptStart = (PointF)Origin;

                // Only this input's vectors are taken, in their order within symmm, and that order
                // decides the chaining order.
                foreach (var v in symmm)
                {
                    if (v.Input != input)
                        continue;

                    double dAmpRelative = v.CurrentValue.Amplitude;
                    if (dPixelRatio >= 0 && !Double.IsNaN(dPixelRatio) && !Double.IsInfinity(dPixelRatio))
                    {
                        //convert the amp into the required pixel length

                        dAmpRelative *= dPixelRatio;

                        //draw from origin. gdi coords increase from top, while phi is measured positive when counter-clockwise
                        PointF ptEnd = ptStart;
                        // Float math on PointF keeps chained ends free of the integer rounding
                        // that would otherwise add up along a chain.
                        float dX = (float)(dAmpRelative * Math.Cos(v.CurrentValue.Phase));
                        float dY = (float)(-dAmpRelative * Math.Sin(v.CurrentValue.Phase));
                        
                        ptEnd.X += dX;
                        ptEnd.Y += dY;

                        float scale = 1f * Radius / 300;
                        GraphGroupDisplaySettings gridVis = graphManager.GridManager.DisplaySettings.VisualUnbalanceSettings;
                        // Fill and dash style come from each vector, while the power graph always
                        // fills.
                        DrawArrow(gfx, localizer, gridVis, ptStart, ptEnd, v.Color, v.ArrowFill, v.LineDashStyle);

                        // A non-Amplitude vector moves the start to its end, so if it ends at
                        // (110, 40) the next arrow begins there. An Amplitude vector is drawn from
                        // the current start without moving it.
                        if(v.Function != PQUAnalogSignalFunction.Amplitude)
                            ptStart = ptEnd;

                    }
                    
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Right)
            {
                // Base handling runs first; a right click then opens the context menu at the
                // click's screen position.
                graphManager.GridManager.Manager.ShowContextMenu(this.PointToScreen(e.Location));
            }
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            // Draws the coordinate system, then content, then title, with anti-aliasing forced on;
            // the caller's smoothing mode is restored afterwards.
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
            // The grid manager sees each drag event before the base control.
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
