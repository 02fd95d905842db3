/*
 * Abstract axis contract: the manager, base and current scales, layout, control, preferred
 * position and scale type, plus auto-scale and mouse queries.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    public abstract class Axis
    {
        //abstract methods
        public abstract IGraphManager Manager {get;}
        public abstract ScaleDouble Scale { get; }
        public abstract ScaleDouble CurrentScale { get; }
        public abstract AxisLayout Layout { get; }
        public abstract AxisControl Control { get; }
        public abstract Position PrefPos { get; }
        public abstract bool AutoScale();
        public abstract bool AllowMouseEvents();
        public abstract bool IsAlone();
        public abstract ScaleType CurrentScaleType { get; }

        /// <summary>
        /// Not hidden by default; the base setter ignores the value, so only overriding axes can
        /// hide.
        /// </summary>
        public virtual bool Hidden
        {
            get { return false; }
            set { }
        }
    }
}
