/*
 * Lays out a value axis. Ticks are computed and formatted to DecimalPlaces, and labels at
 * non-negative positions may get a leading space or plus sign chosen by the PositiveSign keyword.
 * The shared layout then measures the labels and reports whether the axis width changed.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Text;

using qualeliaShared;
using qualeliaViewUtilities;
using System.Windows.Forms;

namespace FlexibleDiagram
{
    internal class AxisValueLayout : AxisLayout
    {
        #region Fields
        private const string PositiveSignSpaceKeyword = "space";
        private const string PositiveSignPlusKeyword = "plus";
        private const string PositiveSignNothingKeyword = "nothing";

        private const string PositiveSignSpace = " ";
        private const string PositiveSignPlus = "+";
        private const string PositiveSignNothing = "";

        private AxisValue parent;
        public AxisValueLayout(AxisValue parent, Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
            : base(align, pos, flipped, notation, colorIndex)
        {
            this.parent = parent;
        }
        public override Axis Parent
        {
            get { return parent; }
        }
        #endregion

        #region Overridden Functions
        public override bool DoLayout(Graphics gfx)
        {
            tickList = parent.CurrentScale.CalcTicks(parent);
            parent.CurrentScale.FormatWithPrecision(parent, parent.DecimalPlaces);
            // Signs are added before InternalLayout measures the labels, so the measured widths
            // include them.
            FormatPositiveNumbers(parent);
            return !(parent.Control.LocalWidth == parent.Control.SetLocaLWidth(InternalLayout(gfx)));
        }

        private void FormatPositiveNumbers(Axis axis)
        {
            string positiveSignSpecifier = "";

            // Keywords are compared case-sensitively. "nothing" leaves labels untouched, and any
            // unrecognised value keeps the empty prefix, so labels are rewritten unchanged.
            if (parent.PositiveSign.Equals(PositiveSignSpaceKeyword))
            {
                positiveSignSpecifier = PositiveSignSpace;
            }
            else if (parent.PositiveSign.Equals(PositiveSignPlusKeyword))
            {
                positiveSignSpecifier = PositiveSignPlus;
            }
            else if (parent.PositiveSign.Equals(PositiveSignNothingKeyword))
            {
                return;
            }


            foreach (DoubleTick t in axis.Layout.TickList.ticks)
            {
                // Ticks with a negative RelativePosition keep their label, while those at zero or
                // above get the prefix. For example, with "plus", a label 5 at RelativePosition
                // 0.3 becomes "+5".
                if (t.RelativePosition < 0.0)
                {
                    continue;
                }

                StringBuilder builder = new StringBuilder();
                builder.Append(positiveSignSpecifier);
                builder.Append(t.FixedLabel);
                t.UpdateFixedLabel(builder.ToString());
            }
        }

        #endregion
    }
}
