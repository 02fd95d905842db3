using System.Drawing;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Layout implementation for the factor axis.</summary>
    internal class AxisFactorLayout : AxisLayout
    {
        private AxisFactor parent;

        //-----------------------------------------------------------------------------
        /// <summary>Constructor of the AxisFactorLayout class.</summary>
        /// <param name="parent">Parent AxisFactor.</param>
        /// <param name="align">Alignment.</param>
        /// <param name="pos">Position.</param>
        /// <param name="flipped">Whether the axis is flipped.</param>
        public AxisFactorLayout(AxisFactor parent, Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
          : base(align, pos, flipped, notation, colorIndex)
        {
            this.parent = parent;
        }


        //-----------------------------------------------------------------------------
        /// <summary>Axis object, to which the layout belongs (read-only).</summary>
        public override Axis Parent { get { return this.parent; } }

        /// <summary>
        /// Returns the factor to use when generating ticks for the axis.
        /// Returns 1 if no tick values should be changed.
        /// Should return a value equal or greater than 0.
        /// </summary>
        /// <returns></returns>
        private double GetFactorForTickValues()
        {
            double fct = this.parent.Factor;
            // Inverted scale types show reciprocal values, so the factor is inverted too. Example:
            // factor 4 becomes 0.25.
            if (AbManager.IsInvertedScaleType(this.parent.CurrentScaleType))
            {
                // format is invertedly to scale, so factor should also be inversed
                fct = 1.0 / fct;
            }
            return fct;
        }

        //-----------------------------------------------------------------------------
        /// <summary>Calculates the layout of this axis/cursor.</summary>
        /// <param name="gfx">Graphics object used for layout process.</param>
        /// <returns>True if new layout is required.</returns>
        public override bool DoLayout(Graphics gfx)
        {
            DoubleTickList ticks;

            double factor = GetFactorForTickValues();
            // A zero factor would divide by zero, so the axis shows no ticks.
            if (factor == 0)
            {
                ticks = new DoubleTickList();
            }
            else
            {
                ticks = this.parent.Manager.GetTicklistAb();
                if (factor != 1)
                {
                    // Tick values are divided in place on the list the manager returned, while the
                    // tick pixel positions stay as they are.
                    foreach (DoubleTick ti in ticks.ticks)
                    {
                        // scale the factor seperately to avoid seperate scale generation per variable factor
                        ti.value = ti.value / factor;
                    }
                }
            }

            this.tickList = ticks;
            parent.CurrentScale.Format(this.parent);

            if (this.parent.Control.LocalWidth != this.parent.Control.SetLocaLWidth(InternalLayout(gfx)))
            {
                return true;
            }

            return false;
        }
    }
}
