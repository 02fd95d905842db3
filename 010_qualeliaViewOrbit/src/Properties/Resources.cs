/*
 * Gives typed access to the plug-in's embedded strings and bitmaps. Every property passes its own
 * name as the resource key to one of two helpers, S for strings and B for images. Both helpers
 * look the key up through one ResourceManager, created on first use, in the culture held by
 * Culture. Only the manager itself is kept; each property read performs a new lookup, so a change
 * of Culture takes effect on the next read. Because the key is the property name, a property and
 * its resource entry must keep identical names.
 */
using System.Drawing;
using System.Globalization;

namespace qualelia.View.Orbit.Properties
{
    /// <summary>The plug-in's strings and images (Resources.resx), looked up in the current UI culture.</summary>
    internal static class Resources
    {
        /// <summary>
        /// Backing field for ResourceManager; it stays null until the first property read creates
        /// the manager.
        /// </summary>
        static System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Created on first read from the manifest base name and this assembly, then reused for
        /// every later lookup. ResourceSettings.ToolbarImages also loads images by name directly
        /// through this manager.
        /// </summary>
        internal static System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new System.Resources.ResourceManager("qualelia.View.Orbit.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// Passed to every lookup; while it is null, the manager uses the thread's current UI
        /// culture. ResourceSettings.ToolbarImages builds its image list only once, so a later
        /// change of Culture does not reach images already loaded there.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// ResourceManager.GetString returns null for a key it cannot find, so a string property
        /// whose resource entry is missing gives null rather than throwing.
        /// </summary>
        static string S(string name) => ResourceManager.GetString(name, Culture);
        /// <summary>
        /// The stored object is cast to Bitmap. A missing entry yields null, and an entry of
        /// another type makes the cast throw InvalidCastException.
        /// </summary>
        static Bitmap B(string name) => (Bitmap)ResourceManager.GetObject(name, Culture);

        /// <summary>
        /// Each string property forwards its own name as the key. Renaming a property without
        /// renaming the resource entry therefore makes the property return null.
        /// </summary>
        internal static string AdaptPlanesString => S("AdaptPlanesString");
        internal static string AddBaseAxis => S("AddBaseAxis");
        internal static string AddItemCursor => S("AddItemCursor");
        internal static string AddItemImagePropForm => S("AddItemImagePropForm");
        internal static string AddItemPropForm => S("AddItemPropForm");
        internal static string AddItemRegion => S("AddItemRegion");
        internal static string AddItemXYPair => S("AddItemXYPair");
        internal static string AddOrbitItem => S("AddOrbitItem");
        internal static string AddText => S("AddText");
        internal static string AddValueAxis => S("AddValueAxis");
        internal static string AutoColor => S("AutoColor");
        internal static string AutoScaleAll => S("AutoScaleAll");
        internal static string AutoscalePopup => S("AutoscalePopup");
        internal static string Background => S("Background");
        internal static string BaseAxes => S("BaseAxes");
        internal static string BaseSmallCapital => S("BaseSmallCapital");
        internal static string BindToTicks => S("BindToTicks");
        internal static string Bottom => S("Bottom");
        internal static string BottomCursor => S("BottomCursor");
        internal static string BufferSize => S("BufferSize");
        internal static string CenterCurrentOnView => S("CenterCurrentOnView");
        internal static string Channel => S("Channel");
        internal static string ChartColor => S("ChartColor");
        internal static string CircleAxis => S("CircleAxis");
        internal static string CircleView => S("CircleView");
        internal static string Color => S("Color");
        internal static string ConnectCursors => S("ConnectCursors");
        internal static string CopyItem => S("CopyItem");
        internal static string Curve => S("Curve");
        internal static string DecimalPlaces => S("DecimalPlaces");
        internal static string Default => S("Default");
        internal static string DefaultValueAxis => S("DefaultValueAxis");
        internal static string DotSize => S("DotSize");
        internal static string DrawPosition => S("DrawPosition");
        internal static string Dynamic => S("Dynamic");
        internal static string Enable => S("Enable");
        internal static string FadeOutOldPlanes => S("FadeOutOldPlanes");
        internal static string FillStyle => S("FillStyle");
        internal static string Flipped => S("Flipped");
        internal static string Foreground => S("Foreground");
        internal static string Front => S("Front");
        internal static string FullHeight => S("FullHeight");
        internal static string Graph => S("Graph");
        internal static string GridColor => S("GridColor");
        internal static string Image => S("Image");
        internal static string Intensity => S("Intensity");
        internal static string Items => S("Items");
        internal static string Left => S("Left");
        internal static string Locked => S("Locked");
        internal static string ManualScale => S("ManualScale");
        internal static string Marker => S("Marker");
        internal static string Maximum => S("Maximum");
        internal static string MinCircle => S("MinCircle");
        internal static string Minimum => S("Minimum");
        internal static string Name => S("Name");
        internal static string OrbitAxis => S("OrbitAxis");
        internal static string OrbitViewNormal => S("OrbitViewNormal");
        internal static string Pause => S("Pause");
        internal static string PenWidth => S("PenWidth");
        internal static string Perspective => S("Perspective");
        internal static string PlaneCount => S("PlaneCount");
        internal static string Play => S("Play");
        internal static string Properties => S("Properties");
        internal static string RPM => S("RPM");
        internal static string Range => S("Range");
        internal static string RemoveAxis => S("RemoveAxis");
        internal static string RemoveItem => S("RemoveItem");
        internal static string Reset => S("Reset");
        internal static string ResetSpeedSteps => S("ResetSpeedSteps");
        internal static string RestoreManScale => S("RestoreManScale");
        internal static string Right => S("Right");
        internal static string Sampling => S("Sampling");
        internal static string SamplingPeriod => S("SamplingPeriod");
        internal static string Scaling => S("Scaling");
        internal static string ShowAdditionalLegend => S("ShowAdditionalLegend");
        internal static string ShowAllCircles => S("ShowAllCircles");
        internal static string ShowAxis => S("ShowAxis");
        internal static string ShowLegend => S("ShowLegend");
        internal static string ShowMarkers => S("ShowMarkers");
        internal static string ShowMinMax => S("ShowMinMax");
        internal static string ShowName => S("ShowName");
        internal static string ShowToolbar => S("ShowToolbar");
        internal static string Side => S("Side");
        internal static string SizeMode => S("SizeMode");
        internal static string SkipResults => S("SkipResults");
        internal static string TimeAxis => S("TimeAxis");
        internal static string ToggleIsometry => S("ToggleIsometry");
        internal static string ToggleMarkers => S("ToggleMarkers");
        internal static string Top => S("Top");
        internal static string TopCursor => S("TopCursor");
        internal static string TrackedPairs => S("TrackedPairs");
        internal static string Trajectory => S("Trajectory");
        internal static string Unassigned => S("Unassigned");
        internal static string UpdateTime => S("UpdateTime");
        internal static string ValueAxes => S("ValueAxes");
        internal static string ValueSmallCapital => S("ValueSmallCapital");
        internal static string Visuals => S("Visuals");
        internal static string XYPairString => S("XYPairString");
        internal static string ZoomClear => S("ZoomClear");
        internal static string ZoomClearPopup => S("ZoomClearPopup");
        internal static string ZoomUndo => S("ZoomUndo");
        internal static string ZoomUndoPopup => S("ZoomUndoPopup");

        /// <summary>
        /// The image properties follow the same pattern through B. Every read repeats the lookup,
        /// so a caller that needs the image often should read it once and keep it.
        /// </summary>
        internal static Bitmap XYPair => B("XYPair");
        internal static Bitmap adaptplanes_withborder => B("adaptplanes_withborder");
        internal static Bitmap adaptplanes_withoutborder => B("adaptplanes_withoutborder");
        internal static Bitmap addXAxis => B("addXAxis");
        internal static Bitmap addYAxis => B("addYAxis");
        /// <summary>
        /// The same name, autoscale_small, is also in the list that ResourceSettings.ToolbarImages
        /// loads directly from the manager, so that list does not go through this property.
        /// </summary>
        internal static Bitmap autoscale_small => B("autoscale_small");
        internal static Bitmap copy => B("copy");
        internal static Bitmap cursor_1 => B("cursor_1");
        internal static Bitmap cycleexpert => B("cycleexpert");
        internal static Bitmap cycleplot_16 => B("cycleplot_16");
        internal static Bitmap cycleplot_24 => B("cycleplot_24");
        internal static Bitmap cycleteach => B("cycleteach");
        internal static Bitmap error_smaller => B("error_smaller");
        internal static Bitmap imgNoChannel => B("imgNoChannel");
        internal static Bitmap large => B("large");
        internal static Bitmap newImage => B("newImage");
        internal static Bitmap newItem => B("newItem");
        internal static Bitmap newText => B("newText");
        internal static Bitmap palette => B("palette");
        internal static Bitmap prop => B("prop");
        internal static Bitmap regionImage => B("regionImage");
        internal static Bitmap remove_small => B("remove_small");
        internal static Bitmap small => B("small");
        internal static Bitmap x_axis => B("x_axis");
        internal static Bitmap y_axis => B("y_axis");
        /// <summary>
        /// The images tb_autocolor, tb_play and the other toolbar names are not exposed as
        /// properties; they are reached only by name in ResourceSettings.ToolbarImages.
        /// </summary>
        internal static Bitmap zaxis => B("zaxis");
    }
}
