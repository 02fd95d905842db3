using System.Windows.Forms;
using qualelia.Data.Definitions;

namespace qualelia.View.Orbit
{
	/// <summary>
	/// Est un axe gradué dans la fenêtre.
	/// </summary>
	internal abstract class Axis
	{
		/// <summary>
		/// Gets the manager.
		/// </summary>
		/// <value>The manager.</value>
		public abstract Manager Manager
		{
			get;
		}

		/// <summary>
		/// Gets the scale.
		/// </summary>
		/// <value>The scale.</value>
		public abstract ScaleDouble Scale
		{
			get;
		}

        /// <summary>
        /// Gets the scale.
        /// </summary>
        /// <value>The scale.</value>
        public abstract ScaleDouble CurrentScale
        {
            get;
        }

        /// <summary>
        /// Gets the layout.
        /// </summary>
        /// <value>The layout.</value>
        public abstract AxisLayout Layout
        {
            get;
        }

        /// <summary>
        /// Do Auto-Scale
        /// </summary>
        public abstract bool AutoScale();

        /// <summary>
        /// Gets the controle de l'axe.
        /// </summary>
        /// <value>The controle.</value>
        public abstract AxisControl Control
        {
            get;
        }

        /// <summary>
        /// The position this axis prefers in the chart layout.
        /// </summary>
        public abstract Position PrefPos
        {
            get;
        }

        /// <summary>
		/// Release resources
		/// </summary>
		public virtual void Dispose()
		{
		}

        /// <summary>
        /// Determines whether this instance allows mouse events for zoom and pan.
        /// </summary>
        public abstract bool AllowMouseEvents();

        /// <summary>
        /// Determines whether this instance is the only main axis.
        /// </summary>
        public abstract bool IsAlone();
	}
}
