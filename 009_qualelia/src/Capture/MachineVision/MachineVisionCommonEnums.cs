/*
 * Defines the Halcon procedure kinds and the module kinds used by the MachineVision statistics
 * calls. HalconProcedureType is a ushort flags enum whose members are distinct bits, so they can
 * be combined: Initialization | Main gives 3, and Invalid (0) means no bit is set.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace qualelia.Capture.MachineVision
{
	/**
	 * <summary>Halcon procedure type (module type)</summary>
	 */
  [Flags]
	[DataContract]
	[TypeConverter(typeof(EnumLocalizedDescriptionConverter))]
	public enum HalconProcedureType : ushort
	{
		/**
		 * <summary>Invalid procedure</summary>
		 */
		[EnumMember][Description("Invalid")] Invalid = 0,
		/**
		 * <summary>Initialization procedure</summary>
		 */
		[EnumMember][Description("Initialization")] Initialization = 1,
		/**
		 * <summary>Main procedure</summary>
		 * <remarks>Only the main procedure is required</remarks>
		 */
		[EnumMember][Description("Main")] Main = 2,
		/**
		 * <summary>Cleanup procedure</summary>
		 * */
		[EnumMember][Description("Cleanup")] Cleanup = 4
	}

	/// <summary>
	/// Selects which module's statistics ResetModuleStats clears. VideoInput through DATOutput are
	/// 1 to 6, and Invalid is 0.
	/// </summary>
	[DataContract]
	public enum ModuleType
	{
		[EnumMember] Invalid = 0,
		[EnumMember] VideoInput = 1,
		[EnumMember] PDAInput = 2,
		[EnumMember] HalconProgram = 3,
		[EnumMember] VideoOutput = 4,
		[EnumMember] PDAOutput = 5,
		[EnumMember] DATOutput = 6,
	}
}
