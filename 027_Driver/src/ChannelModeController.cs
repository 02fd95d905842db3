/*
 * Routes mode changes and port-register access to the primary or secondary side of the IoDriver,
 * chosen once by the isPrimary flag given to the constructor. SetChannelState rewrites an
 * allocation marker in the port registers and then calls drvdr; the register helpers are pure
 * arithmetic.
 */
using System;
using System.Runtime.InteropServices;

public class ChannelModeController : IChannelModeController
{
	protected IoDriver driver;
	protected bool isPrimary;

	// Constructors
	public ChannelModeController(IoDriver dev, [MarshalAs(UnmanagedType.U1)] bool isPrimary)
	{
		this.driver = dev;
		this.isPrimary = isPrimary;
	}

	public virtual void ApplyChannelMode(Int32 linkNr)
	{
		if (this.isPrimary)
			this.driver.SetPrimaryMode(linkNr);
		else
			this.driver.SetSecondaryMode(linkNr);
	}

	public virtual unsafe void SetChannelState(qualelia.IoConfiguration.PhysId physId, [MarshalAs(UnmanagedType.U1)] bool allocatable)
	{
		PortRegisters* pPortReg;
		if (this.isPrimary)
			pPortReg = (PortRegisters*)this.driver.GetPrimaryPortRegisters(physId.InterfaceNr);
		else
			pPortReg = this.driver.GetSecondaryPortRegisters(physId.InterfaceNr);

		if (pPortReg != null)
		{
			// Byte 1006 holding 83 means allocatable; any other value counts as not allocatable.
			var currentlyAllocatable = (*((sbyte*)pPortReg + 1006) == 83) ? true : false;
			if (allocatable != currentlyAllocatable)
			{
				// Writes happen only on a change: 80 or 83 goes to byte 1006, 95 to byte 1007, and
				// then drvdr is called for that interface and side.
				var state = (!allocatable) ? (sbyte)80 : (sbyte)83;
				*((sbyte*)pPortReg + 1006) = state;
				*((sbyte*)pPortReg + 1007) = 95;
				this.driver.drvdr(physId.InterfaceNr, this.isPrimary);
			}
		}
	}

	public virtual unsafe IntPtr GetChannelHandle(qualelia.IoConfiguration.PhysId physId, Int32 channelIdx)
	{
		if (this.isPrimary)
		{
			// channelIdx is ignored, and the index is InterfaceNr + LinkNr, whereas
			// SetChannelState uses InterfaceNr alone.
			return (IntPtr)this.driver.GetPrimaryPortRegisters(physId.InterfaceNr + physId.LinkNr);
		}
		else
		{
			return (IntPtr)this.driver.GetSecondaryPortRegisters(physId.LinkNr + physId.InterfaceNr);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual unsafe bool IsChannelActive(qualelia.IoConfiguration.PhysId physId)
	{
		PortRegisters* ptr = (PortRegisters*)this.GetChannelHandle(physId, 0).ToPointer();
		return (ptr != null && *(ushort*)((byte*)ptr + 660) != 0) ? true : false;
	}

	// IOC - Register Addressing
	public virtual Int32 GetStatusRegister(Int32 linkUnit, [MarshalAs(UnmanagedType.U1)] bool isWrite)
	{
		// Each link unit spans 0xA0 bytes from 0xC000, so linkUnit 1 gives 0xC0B0 for writes and
		// 0xC0A8 for reads.
		var addr = linkUnit * 0xA0 + 0xC000;

		if (isWrite)
		{
			return addr + 0x10;
		}
		else
		{
			return addr + 0x8;
		}
	}

	public virtual Int32 GetControlRegister(Int32 linkUnit, [MarshalAs(UnmanagedType.U1)] bool isWrite)
	{
		var addr = linkUnit * 0xA0 + 0xC000;
		return isWrite ? addr + 0xC : addr + 0x88;
	}
}
