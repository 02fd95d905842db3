/*
 * Resolves channel buffers through Host.GetChannelBuffer and computes config and data addresses
 * per unit, with units 0x400 apart starting at 0x40004.
 */
using System;
using System.Runtime.InteropServices;

public partial class BufferAccess : DriverBase, iocbrc
{
	public BufferAccess(IoDriver dev) : base(dev) { }
	public virtual unsafe IntPtr GetBufferPointer(qualelia.IoConfiguration.PhysId physId, Int32 channelIdx)
	{
		return (IntPtr)Host.GetChannelBuffer(physId.InterfaceType, physId.InterfaceNr, (Int32)channelIdx);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual unsafe bool IsChannelBusy(qualelia.IoConfiguration.PhysId physId)
	{
		ChannelStatusBlock* status = (ChannelStatusBlock*)Host.GetChannelBuffer(physId.InterfaceType, physId.InterfaceNr, 1);
		// Busy means bit 31 of the int at byte 128 of buffer 1 is set; a null buffer counts as
		// idle.
		return (status != null && (*(int*)((byte*)status + 128) & int.MinValue) != 0) ? true : false;
	}

	public virtual Int32 GetConfigAddress(Int32 unitIdx, [MarshalAs(UnmanagedType.U1)] bool isWrite, Int32 readHighPrio)
	{
		var addr = unitIdx * 0x400 + 0x40004;
		// Only a write with readHighPrio 0 adds 8, so unit 2 gives 0x4080C in that case and
		// 0x40804 otherwise.
		if ((isWrite) && (readHighPrio == 0))
		{
			return addr + 0x8;
		}
		else
		{
			return addr + 0x0;
		}
	}

	public virtual Int32 GetDataAddress(Int32 unitIdx, [MarshalAs(UnmanagedType.U1)] bool isWrite, Int32 readHighPrio)
	{
		var addr = unitIdx * 0x400 + 0x40004;
		// readHighPrio is ignored; writes add 4 and reads add 0x80.
		return isWrite ? addr + 0x4 : addr + 0x80;
	}
}
