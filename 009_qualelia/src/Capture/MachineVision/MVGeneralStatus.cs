using System.Runtime.Serialization;
using System.ComponentModel;

namespace qualelia.Capture.MachineVision
{
	/**
	 * <summary>State of Manual Camera Control / MachineVision object</summary>
	 * <remarks>Not to be confused with Camera/device state</remarks>
	 */
	[DataContract]
	public enum MVGeneralStatus
	{
		/**
		 * <summary>Invalid service status</summary>
		 */
		[EnumMember, Description("Invalid")] Invalid = 0,
		/**
		 * <summary>VMDev/halcon is unloaded</summary>
		 */
		[EnumMember, Description("Unloaded")] Unloaded = 1,
		/**
		 * <summary>VMDev/halcon loading in progress</summary>
		 */
		[EnumMember, Description("Loading")] Loading = 2,
		/**
		 * <summary>VMDev/halcon unloading in progress</summary>
		 */
		[EnumMember, Description("Unloading")] Unloading = 3,
		/**
		 * <summary>VMDev/halcon is loaded</summary>
		 */
		[EnumMember, Description("Loaded")] Loaded = 4,
		/**
		 * <summary>Error</summary>
		 */
		[EnumMember, Description("Error")] Error = 5
	}
}
