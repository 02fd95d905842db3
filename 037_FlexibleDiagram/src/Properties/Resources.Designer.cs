namespace FlexibleDiagram.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FlexibleDiagram.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Abs {
            get {
                return ResourceManager.GetString("Abs", resourceCulture);
            }
        }
        
        internal static string AddBaseAxis {
            get {
                return ResourceManager.GetString("AddBaseAxis", resourceCulture);
            }
        }
        
        internal static string AddHarmonics {
            get {
                return ResourceManager.GetString("AddHarmonics", resourceCulture);
            }
        }
        
        internal static string AddItemCursor {
            get {
                return ResourceManager.GetString("AddItemCursor", resourceCulture);
            }
        }
        
        internal static string AddItemCurvePropForm {
            get {
                return ResourceManager.GetString("AddItemCurvePropForm", resourceCulture);
            }
        }
        
        internal static string AddItemHarmonicsPropForm {
            get {
                return ResourceManager.GetString("AddItemHarmonicsPropForm", resourceCulture);
            }
        }
        
        internal static string AddItemImagePropForm {
            get {
                return ResourceManager.GetString("AddItemImagePropForm", resourceCulture);
            }
        }
        
        internal static string AddItemPropForm {
            get {
                return ResourceManager.GetString("AddItemPropForm", resourceCulture);
            }
        }
        
        internal static string AddItemRegion {
            get {
                return ResourceManager.GetString("AddItemRegion", resourceCulture);
            }
        }
        
        internal static string AddItemXYPair {
            get {
                return ResourceManager.GetString("AddItemXYPair", resourceCulture);
            }
        }
        
        internal static string AddSignals {
            get {
                return ResourceManager.GetString("AddSignals", resourceCulture);
            }
        }
        
        internal static string AddText {
            get {
                return ResourceManager.GetString("AddText", resourceCulture);
            }
        }
        
        internal static string AddTicks {
            get {
                return ResourceManager.GetString("AddTicks", resourceCulture);
            }
        }
        
        internal static string AddValueAxis {
            get {
                return ResourceManager.GetString("AddValueAxis", resourceCulture);
            }
        }
        
        internal static string AddVector {
            get {
                return ResourceManager.GetString("AddVector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap addXAxis {
            get {
                object obj = ResourceManager.GetObject("addXAxis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap addYAxis {
            get {
                object obj = ResourceManager.GetObject("addYAxis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Always {
            get {
                return ResourceManager.GetString("Always", resourceCulture);
            }
        }
        
        internal static string AutoColor {
            get {
                return ResourceManager.GetString("AutoColor", resourceCulture);
            }
        }
        
        internal static string AutoScale {
            get {
                return ResourceManager.GetString("AutoScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap autoscale_small {
            get {
                object obj = ResourceManager.GetObject("autoscale_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AutoScaleAll {
            get {
                return ResourceManager.GetString("AutoScaleAll", resourceCulture);
            }
        }
        
        internal static string AutoscalePopup {
            get {
                return ResourceManager.GetString("AutoscalePopup", resourceCulture);
            }
        }
        
        internal static string Axis {
            get {
                return ResourceManager.GetString("Axis", resourceCulture);
            }
        }
        
        internal static string Background {
            get {
                return ResourceManager.GetString("Background", resourceCulture);
            }
        }
        
        internal static string BarWidth {
            get {
                return ResourceManager.GetString("BarWidth", resourceCulture);
            }
        }
        
        internal static string BarWidthPercentage {
            get {
                return ResourceManager.GetString("BarWidthPercentage", resourceCulture);
            }
        }
        
        internal static string BaseAxes {
            get {
                return ResourceManager.GetString("BaseAxes", resourceCulture);
            }
        }
        
        internal static string BaseSmallCapital {
            get {
                return ResourceManager.GetString("BaseSmallCapital", resourceCulture);
            }
        }
        
        internal static string Bottom {
            get {
                return ResourceManager.GetString("Bottom", resourceCulture);
            }
        }
        
        internal static string Chart {
            get {
                return ResourceManager.GetString("Chart", resourceCulture);
            }
        }
        
        internal static string ClearTickList {
            get {
                return ResourceManager.GetString("ClearTickList", resourceCulture);
            }
        }
        
        internal static string ConfiguredLimits {
            get {
                return ResourceManager.GetString("ConfiguredLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap copy {
            get {
                object obj = ResourceManager.GetObject("copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string CopyItem {
            get {
                return ResourceManager.GetString("CopyItem", resourceCulture);
            }
        }
        
        internal static string CopyList {
            get {
                return ResourceManager.GetString("CopyList", resourceCulture);
            }
        }
        
        internal static string CopySignal {
            get {
                return ResourceManager.GetString("CopySignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap cursor_1 {
            get {
                object obj = ResourceManager.GetObject("cursor_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Cursors {
            get {
                object obj = ResourceManager.GetObject("Cursors", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Curve {
            get {
                return ResourceManager.GetString("Curve", resourceCulture);
            }
        }
        
        internal static string CustomLimits {
            get {
                return ResourceManager.GetString("CustomLimits", resourceCulture);
            }
        }
        
        internal static string DashStyles {
            get {
                return ResourceManager.GetString("DashStyles", resourceCulture);
            }
        }
        
        internal static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }
        
        internal static string DC {
            get {
                return ResourceManager.GetString("DC", resourceCulture);
            }
        }
        
        internal static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        internal static string DefaultValueAxis {
            get {
                return ResourceManager.GetString("DefaultValueAxis", resourceCulture);
            }
        }
        
        internal static string DeleteFocusedTick {
            get {
                return ResourceManager.GetString("DeleteFocusedTick", resourceCulture);
            }
        }
        
        internal static string DotSize {
            get {
                return ResourceManager.GetString("DotSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap error_smaller {
            get {
                object obj = ResourceManager.GetObject("error_smaller", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ErrorTickCount {
            get {
                return ResourceManager.GetString("ErrorTickCount", resourceCulture);
            }
        }
        
        internal static string FlexibleDiagramViewNormal {
            get {
                return ResourceManager.GetString("FlexibleDiagramViewNormal", resourceCulture);
            }
        }
        
        internal static string FlexibleDiagramViewPQU {
            get {
                return ResourceManager.GetString("FlexibleDiagramViewPQU", resourceCulture);
            }
        }
        
        internal static string FocusDown {
            get {
                return ResourceManager.GetString("FocusDown", resourceCulture);
            }
        }
        
        internal static string FocusUp {
            get {
                return ResourceManager.GetString("FocusUp", resourceCulture);
            }
        }
        
        internal static string Foreground {
            get {
                return ResourceManager.GetString("Foreground", resourceCulture);
            }
        }
        
        internal static string Front {
            get {
                return ResourceManager.GetString("Front", resourceCulture);
            }
        }
        
        internal static string GenerateNewList {
            get {
                return ResourceManager.GetString("GenerateNewList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap generteTicks {
            get {
                object obj = ResourceManager.GetObject("generteTicks", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Grid {
            get {
                return ResourceManager.GetString("Grid", resourceCulture);
            }
        }
        
        internal static string GroupSignals {
            get {
                return ResourceManager.GetString("GroupSignals", resourceCulture);
            }
        }
        
        internal static string HarmonicAbbreviation {
            get {
                return ResourceManager.GetString("HarmonicAbbreviation", resourceCulture);
            }
        }
        
        internal static string Harmonics {
            get {
                return ResourceManager.GetString("Harmonics", resourceCulture);
            }
        }
        
        internal static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap imgNoChannel {
            get {
                object obj = ResourceManager.GetObject("imgNoChannel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InteractiveMarker {
            get {
                return ResourceManager.GetString("InteractiveMarker", resourceCulture);
            }
        }
        
        internal static string Interharmonics {
            get {
                return ResourceManager.GetString("Interharmonics", resourceCulture);
            }
        }
        
        internal static string Invalid {
            get {
                return ResourceManager.GetString("Invalid", resourceCulture);
            }
        }
        
        internal static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap large {
            get {
                object obj = ResourceManager.GetObject("large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap largePQU {
            get {
                object obj = ResourceManager.GetObject("largePQU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        internal static string Limit {
            get {
                return ResourceManager.GetString("Limit", resourceCulture);
            }
        }
        
        internal static string LimitSmall {
            get {
                return ResourceManager.GetString("LimitSmall", resourceCulture);
            }
        }
        
        internal static string LimitsSmall {
            get {
                return ResourceManager.GetString("LimitsSmall", resourceCulture);
            }
        }
        
        internal static string LimitWithPercentageUnit {
            get {
                return ResourceManager.GetString("LimitWithPercentageUnit", resourceCulture);
            }
        }
        
        internal static string LineWidth {
            get {
                return ResourceManager.GetString("LineWidth", resourceCulture);
            }
        }
        
        internal static string Locked {
            get {
                return ResourceManager.GetString("Locked", resourceCulture);
            }
        }
        
        internal static string Marker {
            get {
                return ResourceManager.GetString("Marker", resourceCulture);
            }
        }
        
        internal static string MarkerAxis {
            get {
                return ResourceManager.GetString("MarkerAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap newImage {
            get {
                object obj = ResourceManager.GetObject("newImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap newItem {
            get {
                object obj = ResourceManager.GetObject("newItem", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap newText {
            get {
                object obj = ResourceManager.GetObject("newText", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NewTickName {
            get {
                return ResourceManager.GetString("NewTickName", resourceCulture);
            }
        }
        
        internal static string NoHarmonics {
            get {
                return ResourceManager.GetString("NoHarmonics", resourceCulture);
            }
        }
        
        internal static string NoHarmonicsMessage {
            get {
                return ResourceManager.GetString("NoHarmonicsMessage", resourceCulture);
            }
        }
        
        internal static string NoLimits {
            get {
                return ResourceManager.GetString("NoLimits", resourceCulture);
            }
        }
        
        internal static string OnlyDecimalValuesSupported {
            get {
                return ResourceManager.GetString("OnlyDecimalValuesSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap palette {
            get {
                object obj = ResourceManager.GetObject("palette", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap paste {
            get {
                object obj = ResourceManager.GetObject("paste", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PasteList {
            get {
                return ResourceManager.GetString("PasteList", resourceCulture);
            }
        }
        
        internal static string PasteSignal {
            get {
                return ResourceManager.GetString("PasteSignal", resourceCulture);
            }
        }
        
        internal static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }
        
        internal static string PercentageAbbreviation {
            get {
                return ResourceManager.GetString("PercentageAbbreviation", resourceCulture);
            }
        }
        
        internal static string Perspective {
            get {
                return ResourceManager.GetString("Perspective", resourceCulture);
            }
        }
        
        internal static string PhaseAngle {
            get {
                return ResourceManager.GetString("PhaseAngle", resourceCulture);
            }
        }
        
        internal static string Pixels {
            get {
                return ResourceManager.GetString("Pixels", resourceCulture);
            }
        }
        
        internal static string Play {
            get {
                return ResourceManager.GetString("Play", resourceCulture);
            }
        }
        
        internal static string PQUAbsoluteHarmonic {
            get {
                return ResourceManager.GetString("PQUAbsoluteHarmonic", resourceCulture);
            }
        }
        
        internal static string PQUAbsoluteInterharmonic {
            get {
                return ResourceManager.GetString("PQUAbsoluteInterharmonic", resourceCulture);
            }
        }
        
        internal static string PQUFrequencyAxis {
            get {
                return ResourceManager.GetString("PQUFrequencyAxis", resourceCulture);
            }
        }
        
        internal static string PQUHarmonics {
            get {
                return ResourceManager.GetString("PQUHarmonics", resourceCulture);
            }
        }
        
        internal static string PQUMarkerAxisDefaultName {
            get {
                return ResourceManager.GetString("PQUMarkerAxisDefaultName", resourceCulture);
            }
        }
        
        internal static string PQURelativeHarmonic {
            get {
                return ResourceManager.GetString("PQURelativeHarmonic", resourceCulture);
            }
        }
        
        internal static string PQURelativeInterharmonic {
            get {
                return ResourceManager.GetString("PQURelativeInterharmonic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap prop {
            get {
                object obj = ResourceManager.GetObject("prop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        internal static string Range {
            get {
                return ResourceManager.GetString("Range", resourceCulture);
            }
        }
        
        internal static string Region {
            get {
                return ResourceManager.GetString("Region", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap regionImage {
            get {
                object obj = ResourceManager.GetObject("regionImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RelativeAbbreviation {
            get {
                return ResourceManager.GetString("RelativeAbbreviation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap remove_axes {
            get {
                object obj = ResourceManager.GetObject("remove_axes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap remove_small {
            get {
                object obj = ResourceManager.GetObject("remove_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RemoveAxis {
            get {
                return ResourceManager.GetString("RemoveAxis", resourceCulture);
            }
        }
        
        internal static string RemoveItem {
            get {
                return ResourceManager.GetString("RemoveItem", resourceCulture);
            }
        }
        
        internal static string RemoveLimit {
            get {
                return ResourceManager.GetString("RemoveLimit", resourceCulture);
            }
        }
        
        internal static string RemoveSignal {
            get {
                return ResourceManager.GetString("RemoveSignal", resourceCulture);
            }
        }
        
        internal static string RemoveUnusedAxes {
            get {
                return ResourceManager.GetString("RemoveUnusedAxes", resourceCulture);
            }
        }
        
        internal static string RestoreManScale {
            get {
                return ResourceManager.GetString("RestoreManScale", resourceCulture);
            }
        }
        
        internal static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        internal static string ShowLegend {
            get {
                return ResourceManager.GetString("ShowLegend", resourceCulture);
            }
        }
        
        internal static string ShowMarker {
            get {
                return ResourceManager.GetString("ShowMarker", resourceCulture);
            }
        }
        
        internal static string ShowToolbar {
            get {
                return ResourceManager.GetString("ShowToolbar", resourceCulture);
            }
        }
        
        internal static string Side {
            get {
                return ResourceManager.GetString("Side", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap signal_mag {
            get {
                object obj = ResourceManager.GetObject("signal_mag", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Signals {
            get {
                return ResourceManager.GetString("Signals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap small {
            get {
                object obj = ResourceManager.GetObject("small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap smallPQU {
            get {
                object obj = ResourceManager.GetObject("smallPQU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap sort {
            get {
                object obj = ResourceManager.GetObject("sort", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SortList {
            get {
                return ResourceManager.GetString("SortList", resourceCulture);
            }
        }
        
        internal static string Spectrum {
            get {
                return ResourceManager.GetString("Spectrum", resourceCulture);
            }
        }
        
        internal static string SpectrumTable {
            get {
                return ResourceManager.GetString("SpectrumTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap staticValueImage {
            get {
                object obj = ResourceManager.GetObject("staticValueImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap table {
            get {
                object obj = ResourceManager.GetObject("table", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        internal static string THD {
            get {
                return ResourceManager.GetString("THD", resourceCulture);
            }
        }
        
        internal static string TickSmall {
            get {
                return ResourceManager.GetString("TickSmall", resourceCulture);
            }
        }
        
        internal static string TicksSmall {
            get {
                return ResourceManager.GetString("TicksSmall", resourceCulture);
            }
        }
        
        internal static string ToggleIsometry {
            get {
                return ResourceManager.GetString("ToggleIsometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap toolbar_large {
            get {
                object obj = ResourceManager.GetObject("toolbar_large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ToolTipAddNewBase {
            get {
                return ResourceManager.GetString("ToolTipAddNewBase", resourceCulture);
            }
        }
        
        internal static string ToolTipAddNewValue {
            get {
                return ResourceManager.GetString("ToolTipAddNewValue", resourceCulture);
            }
        }
        
        internal static string TooltipButtonNewTicks {
            get {
                return ResourceManager.GetString("TooltipButtonNewTicks", resourceCulture);
            }
        }
        
        internal static string Top {
            get {
                return ResourceManager.GetString("Top", resourceCulture);
            }
        }
        
        internal static string Unassigned {
            get {
                return ResourceManager.GetString("Unassigned", resourceCulture);
            }
        }
        
        internal static string ValueAxes {
            get {
                return ResourceManager.GetString("ValueAxes", resourceCulture);
            }
        }
        
        internal static string ValueSmallCapital {
            get {
                return ResourceManager.GetString("ValueSmallCapital", resourceCulture);
            }
        }
        
        internal static string Vector {
            get {
                return ResourceManager.GetString("Vector", resourceCulture);
            }
        }
        
        internal static string VectorSelectionConflictAddSubset1 {
            get {
                return ResourceManager.GetString("VectorSelectionConflictAddSubset1", resourceCulture);
            }
        }
        
        internal static string VectorSelectionConflictAddSubsetN {
            get {
                return ResourceManager.GetString("VectorSelectionConflictAddSubsetN", resourceCulture);
            }
        }
        
        internal static string VectorSelectionConflictContent {
            get {
                return ResourceManager.GetString("VectorSelectionConflictContent", resourceCulture);
            }
        }
        
        internal static string VectorSelectionConflictExpandedInfo {
            get {
                return ResourceManager.GetString("VectorSelectionConflictExpandedInfo", resourceCulture);
            }
        }
        
        internal static string VectorSelectionConflictExtend1 {
            get {
                return ResourceManager.GetString("VectorSelectionConflictExtend1", resourceCulture);
            }
        }
        
        internal static string VectorSelectionConflictExtendN {
            get {
                return ResourceManager.GetString("VectorSelectionConflictExtendN", resourceCulture);
            }
        }
        
        internal static string VectorSelectionConflictMainInstruction {
            get {
                return ResourceManager.GetString("VectorSelectionConflictMainInstruction", resourceCulture);
            }
        }
        
        internal static string VectorSelectionConflictNoChanges {
            get {
                return ResourceManager.GetString("VectorSelectionConflictNoChanges", resourceCulture);
            }
        }
        
        internal static string VectorSelectionConflictTitle {
            get {
                return ResourceManager.GetString("VectorSelectionConflictTitle", resourceCulture);
            }
        }
        
        internal static string Visuals {
            get {
                return ResourceManager.GetString("Visuals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap x_axis {
            get {
                object obj = ResourceManager.GetObject("x_axis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap XYPair {
            get {
                object obj = ResourceManager.GetObject("XYPair", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string XYPairString {
            get {
                return ResourceManager.GetString("XYPairString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap y_axis {
            get {
                object obj = ResourceManager.GetObject("y_axis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap zoom_ar_hor {
            get {
                object obj = ResourceManager.GetObject("zoom_ar_hor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap zoom_ar_ver {
            get {
                object obj = ResourceManager.GetObject("zoom_ar_ver", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap zoom_center {
            get {
                object obj = ResourceManager.GetObject("zoom_center", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap zoom_x2_hor {
            get {
                object obj = ResourceManager.GetObject("zoom_x2_hor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap zoom_x2_ver {
            get {
                object obj = ResourceManager.GetObject("zoom_x2_ver", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ZoomClear {
            get {
                return ResourceManager.GetString("ZoomClear", resourceCulture);
            }
        }
        
        internal static string ZoomClearPopup {
            get {
                return ResourceManager.GetString("ZoomClearPopup", resourceCulture);
            }
        }
        
        internal static string ZoomUndo {
            get {
                return ResourceManager.GetString("ZoomUndo", resourceCulture);
            }
        }
        
        internal static string ZoomUndoPopup {
            get {
                return ResourceManager.GetString("ZoomUndoPopup", resourceCulture);
            }
        }
    }
}
