/*
 * Lifecycle states of a MachineVision program, with Starting and Stopping lying between Stopped
 * and Running. Invalid is the zero default and Error is a separate state.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace qualelia.Capture.MachineVision
{
	/**
	 * <summary>Enumeration of Module status</summary>
	 */
	[DataContract]
	[TypeConverter(typeof(EnumLocalizedDescriptionConverter))]
	public enum MVProgramStatus
	{
		[EnumMember] [Description("Invalid")]  Invalid  = 0,
		[EnumMember] [Description("Stopped")]  Stopped  = 1,
		[EnumMember] [Description("Starting")] Starting = 2,
		[EnumMember] [Description("Stopping")] Stopping = 3,
		[EnumMember] [Description("Running")]  Running  = 4,
		[EnumMember] [Description("Error")]    Error    = 5
	}
}
