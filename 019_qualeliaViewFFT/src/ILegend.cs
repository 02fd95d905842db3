/*
 * Declares the legend arrow and node positions and a legend contract that exposes its bounding
 * Rectangle.
 */
using System;
using System.Drawing;

namespace qualelia.View.FFT
{
    public enum LegendArrow { None, Top, Bottom }
    public enum LegendNode { Single, First, Center, Last, NoAxis }

    public interface ILegend
    {
        Rectangle Bounds { get; }
    }
}
