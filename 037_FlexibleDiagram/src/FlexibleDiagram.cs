/*
 * Declares the shared enumerations and interfaces of the diagram. Items paint themselves at a draw
 * position onto a Graphics or a device context, save to XML, advance with time and report their
 * channels. Settings objects carry an item's axes, name and draw position, clone themselves and
 * build a property node. Several enums give a second name to an existing member, so both names
 * denote one value.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml;
using FlexibleDiagram.Settings;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace FlexibleDiagram
{
	/// <summary>
	/// Left and LeftAbove equal TopLeft (0), and BelowLeft equals BottomRight (1), so a switch
	/// cannot list an alias and its target as separate cases.
	/// </summary>
	internal enum Position {TopLeft, BottomRight, Left = TopLeft, LeftAbove = TopLeft, BelowLeft = BottomRight};
	internal enum ScaleType {Linear, Logarithmic, Relative};
	internal enum Alignment {Horizontal, Vertical, Top = Vertical};
	internal enum Notation {Auto, Standard, Scientific};
	/// <summary>
	/// Notusable shares None's value 0, and Transparent shares Trans's value 1, so parsing either
	/// name yields the same member.
	/// </summary>
	internal enum FillStyle {None, Opaque, Trans, Transparent = Trans, Notusable = None};
	/// <summary>
	/// Curve is 3 here but 2 in CurveStyle, so an OldCurveStyle value cast by number to CurveStyle
	/// does not keep its name; an OldCurveStyle Curve (3) becomes no defined CurveStyle member.
	/// </summary>
	internal enum OldCurveStyle {Bars, Dots, Lines, Curve, Columns = Bars};
	internal enum CurveStyle {Bars, Dots, Curve, Bar = Bars};
	internal enum ScalingMode {Manual, DynAuto, DynAutoInc};
	internal enum LegendArrow {None, Top, Bottom};		
	internal enum LegendNode {Single, First, Center, Last};
	internal enum MarkerGridColType {Curve, XLabel, X, Y, Phase};
	internal enum AxisValueColorStyle {Foreground, Item, Custom, Automatic = Item};
	public enum AxisValueLabelType {None, Unit, Custom, Number = None};
	/// <summary>
	/// Undefined is -1, outside the run 0 to 2 of Enlarge, Original and Manual, and InChart is only
	/// another name for Enlarge (0).
	/// </summary>
	internal enum SizeMode {Enlarge, Original, Manual, Undefined = -1, InChart = Enlarge};
	public enum CursorStyle { Rectangle, Triangle, Bitmap};
	public enum LimitType { NoLimits, ServerLimits, CustomLimits, No_Limits = NoLimits };
	public enum BarAutomaticType { PixelsFixed, PixelsPercentage, PositionRange, Automatic = PixelsFixed };
    public enum DynamicColorType { None, LimitsOverall, PQULimits };
    public enum DashStyleExtended { None, Solid, Dash, DashDot, DashDotDot, Dot};
    internal enum XYSamplingMethod { EverySample, EveryPeriod };

	internal interface IControlItem
	{
		IItemSettings ItemSettings { get; }
	}

	/// <summary>
	/// Items are IDisposable. Paint comes in two forms taking the same zIndex, one drawing through
	/// a managed Graphics and one through a raw device-context handle.
	/// </summary>
	internal interface IItem : IDisposable
	{
		Manager Manager { get; }
		int ColorIndex { get; set; }
		int DrawPosition { get; }
		string Name { get; }
		int XAxis { get; set; }
		int YAxis { get; set; }
		bool LicenseRequired { get; }
		bool IsActive();
		void Paint(Graphics gfx, int zIndex);
		void Paint(IntPtr hdc, int zIndex);
		void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut);
		void AdvanceTime(qualelia.Client.View.AdvanceInfo[] advanceInfos);
		/// <summary>
		/// Adds to a list the caller supplies, so one list can gather the channels of several
		/// items.
		/// </summary>
		void GetChannels(List<string> channels);
	}

	internal interface IItemSettings
	{
		int XAxis { get; set; }
		int YAxis { get; set; }
		string Name { get; set; }
		int DrawPosition { get; set; }
		void SaveToXml(XmlTextWriter xmlOut);
		IItemSettings Clone();
		DynamicViewPropertiesNode CreatePropertiesNode(IViewHost3 host, ManagerSettings managerSettings, bool bLicensed, bool bPQUView, bool bPQUItem);
	}

	internal interface IItemSettingsWithColorIndex : IItemSettings
	{
		int ColorIndex { get; set; }
	}

	internal interface IMouseWheelHandler
	{
		void HandleMouseWheel(int delta);
	}

	internal interface PQUClientInfoRetriever
	{
		PQUClientInfo GetPQUClientInfo(int curveIndex);
	}
} // end namespace
