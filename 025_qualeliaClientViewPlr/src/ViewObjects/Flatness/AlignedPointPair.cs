/*
 * Stores a point whose values are read and written along an alignment. When the alignment is
 * horizontal, XAligned and YAligned map straight to the base X and Y; with any other alignment
 * they map crosswise. Changing Alignment swaps the stored X and Y, so the aligned values a caller
 * sees stay the same.
 */
using qualelia.Graph;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// extended qualelia.Graph.PointPair that allows x/y swap
    /// </summary>
    class AlignedPointPair : PointPair
    {
        // fields

        private Alignment align;

        // constructors

        public AlignedPointPair(Alignment align) : base()
        {
            this.align = align;
        }

        public AlignedPointPair(Alignment align, double x, double y) : base()
        {
            // The alignment must be set before the aligned setters run, because they choose X or Y
            // by it.
            this.align = align;
            XAligned = x;
            YAligned = y;
        }

        // methods

        // swap x and y value
        private void Flip()
        {
            double temp = X;
            X = Y;
            Y = temp;
        }

        // properties

        public Alignment Alignment
            {
            get { return align; }
            set
            {
                if (align != value)
                {
                    align = value;
                    // Example: horizontal with X=2 and Y=5. Switching away swaps them to X=5 and
                    // Y=2, so XAligned still reads 2.
                    Flip();
                }
            }
        }

        public double YAligned
        {
            get { return (align == Alignment.horizontal) ? Y : X; }
            set
            {
                if (align == Alignment.horizontal)
                    Y = value;
                else X = value;
            }
        }

        public double XAligned
        {
            get { return (align == Alignment.horizontal) ? X : Y; }
            set
            {
                if (align == Alignment.horizontal)
                    X = value;
                else Y = value;
            }
        }
    }
}
