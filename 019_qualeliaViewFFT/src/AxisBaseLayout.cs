using System.Drawing;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Layout implementation for the base-axis.</summary>
    internal class AxisBaseLayout : AxisLayout
    {
        private AxisBase parent;

        //-----------------------------------------------------------------------------
        /// <summary>Constructor of the AxisBaseLayout class.</summary>
        /// <param name="parent">Parent AxisBase.</param>
        /// <param name="align">Alignment.</param>
        /// <param name="pos">Position.</param>
        /// <param name="flipped">Whether the axis is flipped.</param>
        public AxisBaseLayout(AxisBase parent, Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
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
            // Base axis ticks come from the manager's shared list instead of this axis's own
            // scale.
            this.tickList = this.parent.Manager.GetTicklistAb();

            parent.CurrentScale.Format(this.parent);

            // Same width check as the value axis: true when the control thickness changed.
            if (this.parent.Control.LocalWidth != this.parent.Control.SetLocaLWidth( InternalLayout(gfx)))
            {
                return true;
            }

            return false;
        }
    }
}
