/*
 * A plain holder of four public fields; the empty constructor leaves each at its default value.
 */
using System;

namespace qualelia.View.FFT
{
    public class LegendDragObject
    {
        public Guid CurveId;
        public FFTView View;
        public Boolean ComingFromSlave;
        public string Id;

        public LegendDragObject()
        {
        }

    }
}
