// Stand-in for the Dundas gauge control: the enumerations its callers use. Where a caller maps
// a combo box index onto an enum, the member order follows that index.
namespace Dundas.Gauges.WinControl
{
    public enum GradientType { None, LeftRight, TopBottom, Center, DiagonalLeft, DiagonalRight, HorizontalCenter, VerticalCenter }

    /// <summary>Where a tick mark, label, pointer or range sits against its scale.</summary>
    public enum Placement { Inside, Cross, Outside }

    public enum MarkerStyle { Rectangle, Triangle, InvertedTriangle, Diamond, Circle, Trapezoid, InvertedTrapezoid, Star, Wedge }

    public enum NeedleStyle { Tapered, Rectangular, Arrow }

    public enum ThermometerStyle { Standard, Flask }

    /// <summary>Where a bar pointer starts: at the start of the scale, or at the value zero.</summary>
    public enum BarStart { InnerEnd, Zero }

    public enum CircularPointerType { Needle, Marker, Bar }

    public enum LinearPointerType { Marker, Bar, Thermometer }

    /// <summary>Default: the font size is in points. Percent: in percent of the gauge's smaller side.</summary>
    public enum FontUnit { Default, Percent }

    public enum BackFrameShape { Circular, Rectangular, Square }

    public enum BackFrameStyle { None, Simple, Edged }

    public enum AntiAliasing { None, Text, Graphics, High }

    /// <summary>None: the digit cells fill the indicator. MaintainAspectRatio: cells keep a digit's proportions.</summary>
    public enum ResizeMode { None, MaintainAspectRatio }

    /// <summary>SevenSegment and FourteenSegment draw digits; Mechanical adds separators; LedDisplay shows text (OffString).</summary>
    public enum NumericIndicatorStyle { SevenSegment, FourteenSegment, Mechanical, LedDisplay }

    public enum ShowSign { None, NegativeOnly, Both }

    public enum SerializationFormat { Xml, Binary }

    /// <summary>All and Custom write everything; Template writes the appearance only (no names, value sources or input values).</summary>
    public enum SerializationContent { All, Template, Custom }
}
