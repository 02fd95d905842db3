using System.Collections.Generic;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
    /// <summary>Direction of the time axis; the first two stack the graphs vertically (horizontal time axis).</summary>
    public enum LayoutType
    {
        LeftToRight = 0,
        RightToLeft = 1,
        TopToBottom = 2,
        BottomToTop = 3,
        Landscape = LeftToRight,
        LandscapeUpsideDown = RightToLeft,
        Portrait = TopToBottom,
        PortraitUpsideDown = BottomToTop,
        Multiple = LeftToRight,
        SinglePlot = LeftToRight,
        LayoutVertical = LeftToRight, // the playback interface page's names: graphs stacked vertically, time to the right
        LayoutHorizontalUp = BottomToTop // graphs side by side, time running up
    }

    public enum ZoomDirection { Both, Horizontal, Vertical }

    public enum ZoomPosition { Start, Center, End, Min = Start, Max = End, Right = End }

    public enum AddChannelMode { Auto, ModifierBased, NewGraph, NewYAxis, SingleYAxis }

    public enum DropChannelsMode { Auto, Default, GraphForEach, YAxisForEach, SingleYAxis }

    public enum DropTarget { Default, SeparateGraphs, MultiYAxes, SingleYAxis }

    public enum PlrLengthScrollMode { Scroll, FixedScroll, FixedClear, FixedIncrease, FixedIncrement }

    public enum PlrXAxisMode { Time, Length }

    /// <summary>YT (also named T): value over time, YL: value over length, T2D/L2D: two-dimensional.</summary>
    public enum GraphType { YT, YL, T2D, L2D, T = YT, Primary = YT }

    public enum MarkerGridColType { Visible, Name, X1, X2, DeltaX, T1, T2, DeltaT, Y1, Y2, DeltaY, DyDx, Min, Max, Average }

    /// <summary>
    /// In the order of the properties page's items (GraphManPropertiesTab), whose index is the value. The hover modes
    /// of the HD and analyzer defaults show no marker grid in these graphs, as Never.
    /// </summary>
    public enum MarkerGridVisibility { Never, WhenPaused, Always, Manual, OnHover = Never, OnHoverCompressed = Never, GridVisNone = Never }

    public enum LegendFormat { Names, NamesAndValues, Custom, NoLegend, LegendSignalAll = NamesAndValues }

    public enum LegendStyle { Opaque, Transparent, Invisible, Default = Opaque }

    public enum AxisType { Y, Color, Time, TimeLimited, FixedTime, HdLength, Gocator }

    public enum ChannelPaintStyle
    {
        Line, FilledLine, FilledLineBottom, FilledLineTop,
        Text, TextBold, TextItalic, TextBoldItalic,
        Circle, Square, Diamond, TriangleUp, TriangleDown, TriangleLeft, TriangleRight,
        Outlined,
        Normal = Line, NoFill = Line, Analog = Line, Fill = FilledLine, Digital = Outlined
    }

    /// <summary>Data of a channel read from the HD server through an iterator.</summary>
    public interface IHdChannelData
    {
        IHdIterator HdIterator { get; }
        string Name { get; }
        string Comment1 { get; }
        string Comment2 { get; }
    }
}
