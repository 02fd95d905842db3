// The 038 files reach their resources as Properties.Resources from qualelia.View.GraphMan; with 015 in the
// same assembly that name finds 015's qualelia.View.GraphMan.Properties.Resources. These entries hand on
// to 038's own qualelia.View.Properties.Resources, which holds them.
namespace qualelia.View.GraphMan.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// Forwards each named string and Bitmap resource to the member of the same name in
        /// qualelia.View.Properties.Resources. Each entry is an expression-bodied property, so the
        /// target member is read again on every access and this partial class stores no values of
        /// its own. The return types are written out in full because the file has no using
        /// directives, and each one must match the type of the target member it returns. Renaming
        /// or removing a member on the target side breaks the build here rather than at run time.
        /// </summary>
        internal static string Advanced => qualelia.View.Properties.Resources.Advanced;
        internal static string Analog => qualelia.View.Properties.Resources.Analog;
        internal static string AnchorMarkersNone => qualelia.View.Properties.Resources.AnchorMarkersNone;
        internal static string AnchorMarkersOnLeftRightPosition => qualelia.View.Properties.Resources.AnchorMarkersOnLeftRightPosition;
        internal static string AnchorMarkersOnXAxis => qualelia.View.Properties.Resources.AnchorMarkersOnXAxis;
        /// <summary>
        /// The channel paint style strings are reached through this class by their exact names. A
        /// string that code compiled in this namespace refers to, but that has no forwarding line
        /// here, does not compile. Once the inner Properties namespace has been found, C# name
        /// lookup does not go on to the outer qualelia.View.Properties class.
        /// </summary>
        internal static string ChannelPaintStyleFilled => qualelia.View.Properties.Resources.ChannelPaintStyleFilled;
        internal static string ChannelPaintStyleFilledBottom => qualelia.View.Properties.Resources.ChannelPaintStyleFilledBottom;
        internal static string ChannelPaintStyleFilledTop => qualelia.View.Properties.Resources.ChannelPaintStyleFilledTop;
        internal static string ChannelPaintStyleLine => qualelia.View.Properties.Resources.ChannelPaintStyleLine;
        internal static string ChannelPaintStyleSymbol => qualelia.View.Properties.Resources.ChannelPaintStyleSymbol;
        internal static string ChannelPaintStyleText => qualelia.View.Properties.Resources.ChannelPaintStyleText;
        internal static string ChannelPaintStyleTextBold => qualelia.View.Properties.Resources.ChannelPaintStyleTextBold;
        internal static string ChannelPaintStyleTextBoldItalic => qualelia.View.Properties.Resources.ChannelPaintStyleTextBoldItalic;
        internal static string ChannelPaintStyleTextItalic => qualelia.View.Properties.Resources.ChannelPaintStyleTextItalic;
        /// <summary>
        /// The first Bitmap entry. This class only passes on the reference that the target property
        /// returns. Whether each read yields a new image or a shared one depends on the target, so
        /// callers should not assume either.
        /// </summary>
        internal static System.Drawing.Bitmap DateTimePicker => qualelia.View.Properties.Resources.DateTimePicker;
        internal static string Digital => qualelia.View.Properties.Resources.Digital;
        internal static string HideSignal => qualelia.View.Properties.Resources.HideSignal;
        internal static string Legend => qualelia.View.Properties.Resources.Legend;
        internal static string LegendInvisible => qualelia.View.Properties.Resources.LegendInvisible;
        internal static string LegendOpaque => qualelia.View.Properties.Resources.LegendOpaque;
        internal static string LegendTooltip => qualelia.View.Properties.Resources.LegendTooltip;
        internal static string LegendTransparent => qualelia.View.Properties.Resources.LegendTransparent;
        /// <summary>
        /// The marker grid visibility names differ only in their suffix. Each suffix must match the
        /// target member exactly, because C# member names are case sensitive and this forward gives
        /// no fallback.
        /// </summary>
        internal static string MarkerGridVisibleAlways => qualelia.View.Properties.Resources.MarkerGridVisibleAlways;
        internal static string MarkerGridVisibleManual => qualelia.View.Properties.Resources.MarkerGridVisibleManual;
        internal static string MarkerGridVisibleNever => qualelia.View.Properties.Resources.MarkerGridVisibleNever;
        internal static string MarkerGridVisibleWhenPaused => qualelia.View.Properties.Resources.MarkerGridVisibleWhenPaused;
        /// <summary>
        /// The pan images come in pairs, a plain one and a Fast one for each direction. Each Fast
        /// name must match its target member exactly, like the names above.
        /// </summary>
        internal static System.Drawing.Bitmap PanDown => qualelia.View.Properties.Resources.PanDown;
        internal static System.Drawing.Bitmap PanDownFast => qualelia.View.Properties.Resources.PanDownFast;
        internal static System.Drawing.Bitmap PanUp => qualelia.View.Properties.Resources.PanUp;
        internal static System.Drawing.Bitmap PanUpFast => qualelia.View.Properties.Resources.PanUpFast;
        /// <summary>
        /// The Recorder entries keep their underscores as they stand, because the names here must
        /// equal the target members for these forwards to compile.
        /// </summary>
        internal static string Recorder => qualelia.View.Properties.Resources.Recorder;
        internal static string Recorder_BT => qualelia.View.Properties.Resources.Recorder_BT;
        internal static string Recorder_Graph2D => qualelia.View.Properties.Resources.Recorder_Graph2D;
        internal static string Recorder_LR => qualelia.View.Properties.Resources.Recorder_LR;
        internal static string Recorder_PlrAxis => qualelia.View.Properties.Resources.Recorder_PlrAxis;
        internal static string Recorder_RL => qualelia.View.Properties.Resources.Recorder_RL;
        internal static string Recorder_RemoveYAxis => qualelia.View.Properties.Resources.Recorder_RemoveYAxis;
        internal static string Recorder_TB => qualelia.View.Properties.Resources.Recorder_TB;
        internal static string Recorder_XAxis => qualelia.View.Properties.Resources.Recorder_XAxis;
        internal static string Recorder_YAxis2D => qualelia.View.Properties.Resources.Recorder_YAxis2D;
        internal static string RemoveSignal => qualelia.View.Properties.Resources.RemoveSignal;
        internal static string RemoveSignals => qualelia.View.Properties.Resources.RemoveSignals;
        internal static string ShowSignal => qualelia.View.Properties.Resources.ShowSignal;
        internal static string Signals => qualelia.View.Properties.Resources.Signals;
        internal static System.Drawing.Bitmap SmallToolbar => qualelia.View.Properties.Resources.SmallToolbar;
        /// <summary>
        /// A property named Text does not clash with anything in this class, since the class
        /// declares no other member of that name. Callers reach it as Resources.Text.
        /// </summary>
        internal static string Text => qualelia.View.Properties.Resources.Text;
        internal static string UseXAxisLength => qualelia.View.Properties.Resources.UseXAxisLength;
        internal static System.Drawing.Bitmap ZoomAll => qualelia.View.Properties.Resources.ZoomAll;
        internal static System.Drawing.Bitmap ZoomIn => qualelia.View.Properties.Resources.ZoomIn;
        internal static System.Drawing.Bitmap ZoomOut => qualelia.View.Properties.Resources.ZoomOut;
        /// <summary>
        /// These lowercase names keep the spelling of their target members. Changing the case here
        /// alone would make the expression refer to a member that does not exist, and the build
        /// would fail.
        /// </summary>
        internal static System.Drawing.Bitmap gotoTimestamp => qualelia.View.Properties.Resources.gotoTimestamp;
        internal static System.Drawing.Bitmap monitor_blue => qualelia.View.Properties.Resources.monitor_blue;
        internal static System.Drawing.Bitmap monitor_blue_big => qualelia.View.Properties.Resources.monitor_blue_big;
        internal static System.Drawing.Bitmap monitor_blue_dynamic => qualelia.View.Properties.Resources.monitor_blue_dynamic;
        internal static System.Drawing.Bitmap monitor_white => qualelia.View.Properties.Resources.monitor_white;
        internal static System.Drawing.Bitmap monitor_white_big => qualelia.View.Properties.Resources.monitor_white_big;
        internal static System.Drawing.Bitmap monitor_white_dynamic => qualelia.View.Properties.Resources.monitor_white_dynamic;
        internal static System.Drawing.Bitmap staticColorImage => qualelia.View.Properties.Resources.staticColorImage;
        internal static System.Drawing.Bitmap staticValImage => qualelia.View.Properties.Resources.staticValImage;
        internal static System.Drawing.Bitmap staticVisibility => qualelia.View.Properties.Resources.staticVisibility;
        internal static System.Drawing.Bitmap staticWidthImage => qualelia.View.Properties.Resources.staticWidthImage;
        /// <summary>
        /// The str-prefixed strings are forwarded in the same way. Code in the GraphMan namespace
        /// reads them as Properties.Resources.strName and so on, and resolves to these lines.
        /// </summary>
        internal static string strColor => qualelia.View.Properties.Resources.strColor;
        internal static string strDisabled => qualelia.View.Properties.Resources.strDisabled;
        internal static string strDynamicColor => qualelia.View.Properties.Resources.strDynamicColor;
        internal static string strDynamicVisibility => qualelia.View.Properties.Resources.strDynamicVisibility;
        internal static string strDynamicWidth => qualelia.View.Properties.Resources.strDynamicWidth;
        internal static string strInvisible => qualelia.View.Properties.Resources.strInvisible;
        internal static string strLengthChannel => qualelia.View.Properties.Resources.strLengthChannel;
        internal static string strLengthResolution => qualelia.View.Properties.Resources.strLengthResolution;
        internal static string strName => qualelia.View.Properties.Resources.strName;
        internal static string strPenWidth => qualelia.View.Properties.Resources.strPenWidth;
        internal static string strStyle => qualelia.View.Properties.Resources.strStyle;
        /// <summary>
        /// A new resource used by code compiled under qualelia.View.GraphMan needs a line in this
        /// class as well as its entry in the target class. Without the forwarding line, that code's
        /// lookup of Properties.Resources stops at this class and the build fails.
        /// </summary>
        internal static string strVisible => qualelia.View.Properties.Resources.strVisible;
    }
}
