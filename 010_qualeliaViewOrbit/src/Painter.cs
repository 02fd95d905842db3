using System.Drawing;
using System.Linq;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Represents the abstract base class for a painter.
    /// The abstract methods are implemented by buffer type specific painters.
    /// </summary>
    abstract class Painter
    {
        #region Fields

        /// <summary>
        /// Supplies color index and settings for every pen and visibility query.
        /// </summary>
        protected ItemCurve curve;
        protected Manager manager;
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Both references are stored as given; every property below reads live values from them on
        /// each call.
        /// </summary>
        internal Painter(Manager manager, ItemCurve curve)
        {
            this.curve = curve;
            this.manager = manager;
        }

        #endregion Constructor

        #region Abstract methods

        /// <summary>
        /// Add the specified CurveData
        /// </summary>
        /// <param name="curveData">the curve data</param>
        public abstract void Add(CurveData curveData);

        /// <summary>
        /// Clears the data.
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// Paints the plot of the plane with the given z-index
        /// </summary>
        /// <param name="gfx">graphics the plot gets drawn onto</param>
        /// <param name="zIndex">z-index of the plane</param>
        public abstract void Paint(Graphics gfx, int zIndex);
        #endregion Abstract methods

        #region Properties

        /// <summary>
        /// Gets the planecount setting from the layout manager.
        /// </summary>
        protected int PlanecountSetting => manager.LayoutManager.PlaneCount;


        /// <summary>
        /// Gets the value axis'.
        /// </summary>
        protected AxisValue AxisValue => manager.AcManager.MainAxis;

        /// <summary>
        /// Gets the base axis.
        /// </summary>
        protected AxisBase AxisBase => manager.AbManager.MainAxis;
        /// <summary>
        /// Gets the value axis' current scale.
        /// </summary>
        protected ScaleDouble AxisValueScale => manager.AcManager.MainAxis.CurrentScale;

        /// <summary>
        /// Gets the base axis' current scale.
        /// </summary>
        protected ScaleDouble AxisBaseScale => manager.AbManager.MainAxis.CurrentScale;
        /// <summary>
        /// Gets the base axis' control.
        /// </summary>
        protected AxisControl BaseControl => manager.AbManager.MainAxis.Control;

        /// <summary>
        /// Gets the value axis' control.
        /// </summary>
        protected AxisControl ValueControl => manager.AcManager.MainAxis.Control;

        /// <summary>
        /// Gets the pen that should be used to draw the main plot.
        /// </summary>
        protected Pen MainPen => manager.ResManager.ManagedPen(MainColor, MainPenWidth);

        /// <summary>
        /// Gets the pen that should be used to draw the main plot, with optional fading mode applied
        /// </summary>
        /// <param name="originalzIndex">Zindex before modification to paint older curves fading</param>
        protected Pen GetMainPen(int originalzIndex)
        {
            // Fading is checked here and again inside DoFading; either check alone decides the
            // same result.
            var col = manager.ColorManager.Settings.FadeOutColorsForOldPlanes
                ? DoFading(MainColor, originalzIndex)
                : MainColor;

            // Pens come from the resource manager, so callers do not dispose them.
            return manager.ResManager.ManagedPen(col, MainPenWidth);
        }


        /// <summary>
        /// Gets the color that should be used to draw the main plot.
        /// </summary>
        protected Color MainColor
        {
            get
            {
                int colIndex = curve.ColorIndex;
                // An out-of-range color index falls back to black instead of throwing.
                if (curve.ColorIndex < 0 || colIndex >= manager.Res.colorPool.Length)
                    return Color.Black;
                else
                    return manager.Res.colorPool[colIndex];
            }
        }

        /// <summary>
        /// returns the pen width of the orbit
        /// </summary>
        protected int MainPenWidth => curve.Settings.PenWidthOrbit;

        /// <summary>
        /// gets if the circle or the orbit shape is displayed
        /// </summary>
        protected bool ShowOrbitOrCircle => curve.Settings.ShowOrbitOrCircle;

        /// <summary>
        /// Gets the pen that is used to draw the circle.
        /// </summary>
        protected Pen CirclePen => manager.ResManager.ManagedPen(Color.Black, 3);
        #endregion Properties

        /// <summary>
        /// Method to get the fading color
        /// </summary>
        /// <param name="c">original color</param>
        /// <param name="originalzIndex">original (not planecount cut of) z-index</param>
        /// <returns>Faded color or original, if fading not enabled</returns>
        protected Color DoFading(Color c, int originalzIndex)
        {
            if (manager.ColorManager.Settings.FadeOutColorsForOldPlanes)
            {
                float fraction;
                // The newest plane, with z-index PlaneCount - 1, keeps its full color.
                if (originalzIndex + 1 == manager.LayoutManager.PlaneCount)
                {
                    fraction = 0.0f;
                }
                else
                {
                    // start with 50% of full color as minimum for older curves
                    fraction = 1 - (originalzIndex + 1) / (float)manager.LayoutManager.PlaneCount / 2.0f;
                }

                return ColorFading.Lighten(c, fraction);
            }

            return c;
        }

    }

}
