/*
 * Draws the phasor diagram on the circular grid from the base class: each available phasor with a
 * valid value becomes an arrow from the origin, with its length scaled and its angle set by its
 * phase. Currents and voltages each get their own scale, so both kinds fit the circle
 * independently. Printing reuses the same drawing steps, and mouse and drag events are passed on
 * to the managers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using cytaRio = qualelia.Processing;
using cytaRioPQU = cytaRio.Shared.PQU;
using qualelia.View.Utility;


namespace PhasorDiagram
{
    class PhasorGraph : GraphWithCircle
    {
        #region Public Fields

        /// <summary>
        /// Shared by every graph instance; these are passed to GetPixelRatio so voltages and
        /// currents are scaled with different factors, 1 for voltage and 0.75 for current.
        /// </summary>
        public static double VoltageFraction = 1;
        public static double CurrentFraction = 0.75;
        #endregion
        #region Constructor

        public PhasorGraph(GraphPhasorManager graphManager)
            : base(graphManager)
        {
            this.Degrees0 = "0°";
            this.Degrees90 = "90°";
            this.Degrees180 = "180°";
            this.Degrees270 = "270°";

        }

        #endregion
        #region DrawContent

        protected override void DrawContent(Graphics gfx)
        {
            this.graphManager.GetResourceSettings();
            ResourceManager resourceManager = this.graphManager.GetResourceManager();

            List<Phasor> phasors = this.graphManager.GridManager.GetAvailablePhasors();

            // The two maxima feed the current ratio and the voltage ratio respectively.
            double maxAmplitude = this.graphManager.GridManager.GetMaxVisibleAmplitude(true, false);
            double maxVoltage = this.graphManager.GridManager.GetMaxVisibleAmplitude(false, true);

            double maxAmplitudePixelRatio = GetPixelRatio(maxAmplitude, CurrentFraction);
            double maxVoltagePixelRatio = GetPixelRatio(maxVoltage, VoltageFraction);

            // Pass 0 draws currents and pass 1 draws voltages, so voltage arrows are painted over
            // current arrows where they overlap.
            for (int iPass = 0; iPass < 2; iPass++)
            {
                foreach (Phasor phasor in phasors)
                {
                    bool bCurrent = cytaRioPQU.PQUFunctionPhasorInfo.IsCurrent(phasor.Input);

                    if (bCurrent != (iPass == 0))
                        continue;
                    // Values with a NaN amplitude or phase, for example after a reset, are skipped
                    // rather than drawn.
                    if (phasor.CurrentValue.Valid == false)
                        continue;

                    double ampl = phasor.CurrentValue.Amplitude;
                    if (bCurrent)
                    {
                        // A negative, NaN or infinite ratio gives no usable length, so the arrow
                        // is dropped.
                        if (maxAmplitudePixelRatio < 0 || double.IsNaN(maxAmplitudePixelRatio) || double.IsInfinity(maxAmplitudePixelRatio))
                            continue;
                        ampl *= maxAmplitudePixelRatio;
                    }
                    else
                    {
                        if (maxVoltagePixelRatio < 0 || double.IsNaN(maxVoltagePixelRatio) || double.IsInfinity(maxVoltagePixelRatio))
                            continue;
                        ampl *= maxVoltagePixelRatio;
                    }

                    Point pointStart = this.Origin;
                    // Y is negated because screen Y grows downward, so positive phases turn
                    // counterclockwise. Example: a scaled amplitude of 100 at phase π/2 gives X 0
                    // and Y -100, an arrow pointing straight up. The int casts truncate toward
                    // zero.
                    int pointX = (int)(ampl * Math.Cos(phasor.CurrentValue.Phase));
                    int pointY = -(int)(ampl * Math.Sin(phasor.CurrentValue.Phase));

                    Point pointEnd = pointStart;
                    pointEnd.X += pointX;
                    pointEnd.Y += pointY;

                    var settings = this.graphManager.GridManager.DisplaySettings.VisualPhasorSettings;
                    // The fill flag is !bCurrent, so only voltage arrows are filled.
                    DrawArrow(gfx,resourceManager, settings, pointStart, pointEnd,phasor.Color, !bCurrent, DashStyle.Solid);

                }
            }
        }
        #endregion
        #region On Events
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);

            GridManager gm = this.graphManager.GridManager;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                gm.Manager.ShowContextMenu(this.PointToScreen(e.Location));
        }
        #endregion
        #region Print
        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            // The layout is refreshed first so the origin and radius match the print surface; the
            // caller's smoothing mode is restored at the end.
            this.graphManager.DoLayout();
            SmoothingMode oldPrintSmoothingMode = printGfx.SmoothingMode;
            printGfx.SmoothingMode = SmoothingMode.AntiAlias;

            DrawCoordinateSystem(printGfx);
            DrawContent(printGfx);
            DrawTitle(printGfx);

            printGfx.SmoothingMode = oldPrintSmoothingMode;
        }
        #endregion
        #region Drag&Drop
        protected override void OnDragDrop(System.Windows.Forms.DragEventArgs drgevent)
        {
            // The grid manager sees the drop before the base handler runs.
            this.graphManager.GridManager.OnDragDrop(drgevent);

            base.OnDragDrop(drgevent);
        }

        protected override void OnDragEnter(System.Windows.Forms.DragEventArgs drgevent)
        {
            this.graphManager.GridManager.OnDragEnter(drgevent);

            base.OnDragEnter(drgevent);
        }
        #endregion
    }
}
