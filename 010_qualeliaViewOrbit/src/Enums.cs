using System.Drawing;
using System.Drawing.Drawing2D;

namespace qualelia.View.Orbit
{
    #region Enums

    /// <summary>
    /// Chooses whether the axes are laid out horizontally or vertically; each value's own comment
    /// gives the geometry.
    /// </summary>
    internal enum Alignment
    {
        /// <summary>
        /// Each axis is aligned horizontally and has its own vertical beginning and end.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Each axis is aligned vertically and has its own horizontal beginning and end.
        /// </summary>
        Vertical,
        /// <summary>
        /// Base axes on the left/right side, i.e. vertical.
        /// </summary>
        TopLeft = Vertical
    }
    internal enum FillStyle
    {
        None,
        Opaque,
        Trans,
        Empty
    }
  public enum AxisValueLabelType
    {
        None,
        Unit,
        Custom,
        Name
    }
  public enum CursorStyle
  {
      Rectangle,
      Triangle,
      Bitmap
  }
    internal enum AxisValueColorStyle
    {
        Foreground,
        Item,
        Custom,
        Color = Item
    }
    /// <summary>
    /// Chooses how an axis range is found; only the manual mode has its meaning stated here.
    /// </summary>
    internal enum ScalingMode
    {
        /// <summary>
        /// Use a fixed scale manually entered by the user.
        /// </summary>
        Manual,
        DynAuto,
        DynAutoInc,
        Dynamic = DynAuto
    }
    internal enum Notation
    {
        Auto,
        Standard,
        Scientific,
        Intelligent,
        Prefix
    }
  /// <summary>
  /// Unlike the framework's DashStyle, this one has a None value, so a line can be turned off
  /// entirely.
  /// </summary>
  public enum DashStyleExtended
  {
    None,
    Solid,
    Dash,
    DashDot,
    DashDotDot,
    Dot
  }
    internal enum ScaleType
    {
        Linear,
        Logarithmic,
        Relative,
        LinearCircle
    }
    internal enum SizeMode
    {
        Enlarge,
        Original,
        Manual
    }
    internal enum Position
    {
        TopLeft,
        BottomRight,
        Left = TopLeft,
        Top = TopLeft,
        Right = BottomRight,
        Bottom = BottomRight,
        /// <summary>
        /// No preference: the axis takes the first side.
        /// </summary>
        None = TopLeft,
        BottomShow = BottomRight
    }
    internal enum LegendArrow
    {
        None,
        Top,
        Bottom
    }
    /// <summary>
    /// The explicit numbers set the order from top to bottom, with the single form before the
    /// first.
    /// </summary>
    internal enum LegendNode
    {
        /// <summary>
        /// Only line.
        /// </summary>
        Single = 0,
        /// <summary>
        /// Top position. Has a top arrow and a line.
        /// </summary>
        First = 1,
        /// <summary>
        /// Anywhere in between.
        /// </summary>
        Center = 2,
        /// <summary>
        /// End position. Has a bottom arrow and a line.
        /// </summary>
        Last = 3
    }
    internal enum XYSamplingMethod
    {
        /// <summary>
        /// Chooses how often XY points are taken: at every sample or once per period.
        /// </summary>
        EverySample,
        EveryPeriod
    }
    internal enum SpeedDirection
    {
        Up,
        Down
    }
    /// <summary>
    /// Tells which marker part is being dragged; the numbers 1 and 2 name the first and second
    /// marker.
    /// </summary>
    internal enum MarkerDraggingType
    {
        None,
        X1,
        Y1,
        XY1,
        X2,
        Y2,
        XY2,
        Angle1,
        Angle2
    }
    #endregion
}
