using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.XPath;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Utility;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Enum for horizontal (default) or vertical layout selection
	/// </summary>
	public enum Alignment
	{
		/// <summary>
		/// Horizontal layout
		/// </summary>
		Horizontal,
		/// <summary>
		/// Vertical layout
		/// </summary>
		Vertical
	}

	/// <summary>
	/// Enum for selection the position for a View
	/// </summary>
	public enum Position
	{
		/// <summary>
		/// Position of the first view
		/// </summary>
		TopLeft,
		/// <summary>
		/// Position of the second view
		/// </summary>
		BottomRight
	}

/// <summary>
/// As in the other enums here, members are numbered from zero in declaration order. Inserting or
/// reordering a member changes the numbers of every member after it.
/// </summary>
internal enum AxisBaseMode
{
	Time,
	Value
}

// Defines scaling modes for value axes
internal enum AxisValueMode
{
	Manual,
	DynAuto,
	DynAutoInc
}

internal enum TriggerState
{
	Scanning,
	Triggered,
	AutoTriggered,
	Disabled
}

internal enum TriggerSlope
{
	Rising,
	Falling,
	Alternating,
	Either
}

internal enum TriggerType
{
	Fixed,
	Delayed
}

/// <summary>
/// Enumeration of fixed trigger modes
/// </summary>
internal enum FixedTriggerMode
{
	/// <summary>Normal</summary>
	Normal,
	/// <summary>Single</summary>
	Single,
	/// <summary>Autotrigger</summary>
	Auto,
	/// <summary>Auto-level</summary>
	AutoLevel
};

/// <summary>
/// Interface for auto scroll implementation
/// </summary>
public interface IMouseWheelHandler
{
	/// <summary>
	/// handler
	/// </summary>
	void HandleMouseWheel(int delta);
}
}
