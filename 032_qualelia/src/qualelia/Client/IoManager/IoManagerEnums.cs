/*
 * Declares the value sets used for connection and update states, display, sort and filter modes,
 * tree and grid columns, port and selection states, device categories and validation levels. Every
 * member has an explicit number, so casts to and from int keep their meaning. ExportOptions and
 * ImportOptions are [Flags] types, whose members can be combined bitwise.
 */
using System;

namespace qualelia.Client.IoManager
{
	internal enum LinkConnectionState
	{
		None = 0,
		Connecting = 1,
		Connected = 2,
		Disconnecting = 3,
		Disconnected = 4,
		Failed = 5,
	}

	internal enum UpdateStage
	{
		None = 0,
		Preparing = 1,
		Transferring = 2,
		Verifying = 3,
		Done = 4,
	}

	public enum DisplayMode
	{
		Default = 0,
		Compact = 1,
		Detailed = 2,
		Table = 3,
		Tree = 4,
		Custom = 5,
	}

	internal enum ListSortMode
	{
		None = 0,
		Ascending = 1,
		Descending = 2,
	}

	public enum FilterKind
	{
		None = 0,
		Inputs = 1,
		Outputs = 2,
		Active = 3,
		All = 4,
	}

	/// <summary>
	/// Only None is declared, so the sole named value is the empty set 0.
	/// </summary>
	[Flags]
	public enum ExportOptions
	{
		None = 0,
	}

	/// <summary>
	/// Overwrite is bit 0, so any further option needs an unused power of two to combine with it.
	/// </summary>
	[Flags]
	public enum ImportOptions
	{
		None = 0,
		Overwrite = 1,
	}

	public enum NodeState
	{
		Normal = 0,
		Added = 1,
		Removed = 2,
		Changed = 3,
	}

	internal enum InsertPosition
	{
		Before = 0,
		After = 1,
		Inside = 2,
	}

	/// <summary>
	/// Values run without gaps from 0 to 12, thirteen in all, so each one can serve directly as an
	/// index into a column array.
	/// </summary>
	internal enum ColumnKind
	{
		Name = 0,
		Type = 1,
		Address = 2,
		Offset = 3,
		Size = 4,
		Unit = 5,
		Comment = 6,
		Active = 7,
		Gain = 8,
		Shift = 9,
		Minimum = 10,
		Maximum = 11,
		Id = 12,
	}

	public enum LinkState
	{
		Unknown = 0,
		Ok = 1,
		Warning = 2,
		Error = 3,
		Disabled = 4,
	}

	public enum PortMode
	{
		Auto = 0,
		Input = 1,
		Output = 2,
		Disabled = 3,
	}

	public enum SelectionState
	{
		Unchecked = 0,
		Indeterminate = 1,
		Checked = 2,
		Disabled = 3,
	}

	internal enum DeviceCategory
	{
		Unknown = 0,
		Master = 1,
		Slave = 2,
		Gateway = 3,
		Sensor = 4,
		Drive = 5,
		/// <summary>
		/// The numbers jump from 5 to 7: no member has the value 6, so casting 6 to this type gives
		/// an unnamed value.
		/// </summary>
		Controller = 7,
		Module = 8,
		Coupler = 9,
		Other = 10,
	}

	public enum ValidationLevel
	{
		None = 0,
		Info = 1,
		Warning = 2,
		Error = 3,
		Fatal = 4,
	}
}
