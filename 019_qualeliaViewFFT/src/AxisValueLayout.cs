using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Basic value axis layout implementation.</summary>
    public class AxisValueLayout : AxisLayout
    {
        protected AxisValue parent;

        //-----------------------------------------------------------------------------
        /// <summary>Constructor of the AxisValueLayout class.</summary>
        /// <param name="parent">Parent AxisValue.</param>
        /// <param name="align">Alignment.</param>
        /// <param name="pos">Position.</param>
        /// <param name="flipped">Whether the axis is flipped.</param>
        public AxisValueLayout(AxisValue parent, Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
          : base(align, pos, flipped, notation, colorIndex)
        {
            this.parent = parent;
        }

        //-----------------------------------------------------------------------------
        /// <summary>Axis object, to which the layout belongs (read-only).</summary>
        public override Axis Parent { get { return this.parent; } }

        //-----------------------------------------------------------------------------
        /// <summary>Calculates the layout of this axis/cursor.</summary>
        /// <param name="gfx">Graphics object used for layout process.</param>
        /// <returns>True if new layout is required.</returns>
        public override bool DoLayout(Graphics gfx)
        {
            // Calculate Ticks
            this.tickList = this.parent.CurrentScale.CalcTicks(parent);
            // Format fills the tick texts, which InternalLayout then measures and thins out.
            parent.CurrentScale.Format(this.parent);

            int newDesiredLength = InternalLayout(gfx);
            // Reports a new layout whenever the control width differs from what SetLocaLWidth
            // returns, so that neighbouring areas can be rearranged.
            if (this.parent.Control.LocalWidth != this.parent.Control.SetLocaLWidth(newDesiredLength))
            {
                return true;
            }

            return false;
        }

    }
}
