/*
 * Reads identification, readiness, scaling and link-status fields from board memory that the
 * IoDriver maps for each device, and computes fixed register and buffer offsets. Each reader first
 * gets a base pointer from drvaf or drvag, using the index LinkNr + InterfaceNr * 4. It returns
 * false, 0 or null when that pointer is null. Several methods read the same bytes: the 0x247 value
 * that WaitUntilSettled tests also gates TryReadFobProtocol, and the block at 0x100840 is the
 * info[2112] area that DetectModuleType decodes. The offset helpers are pure arithmetic, and the
 * two checksum routines walk the same two ranges of one 0x1000-byte page.
 */
using System;
using System.Runtime.InteropServices;

public class BoardAccess : BoardAccessBase
{
	protected IoDriver boardDriver;

	public BoardAccess(IoDriver driver)
	{
		this.boardDriver = driver;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual unsafe bool IsReady(qualelia.IoConfiguration.PhysId physId)
	{
		// Index example: LinkNr 1 on InterfaceNr 2 selects slot 1 + 2 * 4 = 9.
		var registers = (BoardRegisterBlock*)(((nint)boardDriver.drvaf(physId.LinkNr + (physId.InterfaceNr * 4))));
		if (registers != null)
		{
			var boardId = *(ushort*)((nint)registers + 578);
			// 0xFF40 returns at once, 0xFE40 goes straight to a second read, and any other id
			// waits 250 ms before that read.
			switch (boardId)
			{
				case 65344: //0xFF40
					return true;
				case 65088: //0xFE40
					break;

				default:
					// Wait 250 ms to make sure that all FPGA firmware register updates have occurred.
					System.Threading.Thread.Sleep(250);
					break;
			}

			// Only a second read of 0xFF40 counts as ready, so a board that first reported 0xFE40
			// or another id gets one more check.
			var ret = (*(ushort*)((nint)registers + 578) == 65344) ? true : false;
			return ret;
		}
		return false;
	}

	// Input parameters:
	//		physId		Hardware identifier of the device
	//		id			Reference based string to which the id will be returned
	// Returns: Version number
	public virtual unsafe byte ReadModuleId(qualelia.IoConfiguration.PhysId physId, ref String id)
	{
		// Determine base register address
		BoardRegisterBlock* registers = (BoardRegisterBlock*)(((nint)boardDriver.drvaf(physId.LinkNr + (physId.InterfaceNr * 4))));
		if (registers == null)
		{
			return 0;
		}

		// Byte 6148 (0x1804) is the same byte ReadAnalogScaling checks at config + 4, and the id
		// is read only when it is 255.
		byte version = *(byte*)((nint)registers + 6148);
		if (version == 255)
		{
			// Builds a 3-character string from the bytes at 6361; when the version is not 255 or
			// the pointer is null, id keeps the caller's value.
			id = new String((sbyte*)((nint)registers + 6361), 0, 3);
		}
		return version;
	}

	public virtual unsafe float[][] ReadAnalogScaling(qualelia.IoConfiguration.PhysId physId)
	{
		// Determine base register address
		var registers = (BoardRegisterBlock*)(((nint)boardDriver.drvaf(physId.LinkNr + (physId.InterfaceNr * 4))));
		if (registers == null)
			return null;

		// The id word must already read 0xFF40; unlike IsReady, there is no wait and no second
		// read.
		if (*(ushort*)((nint)registers + 578) != 65344) //0xFF40
			return null;

		var config = (BoardConfigBlock*)((nint)registers + 0x1800);

		if (*(byte*)((nint)config + 4) != 255)
			return null;

		float[] gains = new float[8];
		int i = 0;
		if (0 < gains.Length)
		{
			var ptr2 = (BoardConfigBlock*)((nint)config + 0x10);
			do
			{
				var raw = *(ushort*)ptr2;
				// Each gain word counts tenths, so raw 250 gives 25.0.
				gains[i] = (float)(raw * 0.10000000149011612);
				i++;
				ptr2 = (BoardConfigBlock*)((nint)ptr2 + 2);
			} while (i < gains.Length);
		}

		var ranges = new float[8];
		int j = 0;
		if (0 < ranges.Length)
		{
			var ptr3 = (BoardConfigBlock*)((nint)config + 0x20);
			do
			{
				var raw = *(ushort*)ptr3;
				// The upper 4 bits are a power-of-ten exponent and the low 12 bits the mantissa,
				// so raw 0x2123 gives 10^2 * 0x123 = 100 * 291 = 29100.
				var range = (float)(System.Math.Pow(10.0, (double)(raw >> 12)) * (raw & 0xFFF));
				ranges[j] = range;
				j++;
				ptr3 = (BoardConfigBlock*)((nint)ptr3 + 2);
			} while (j < ranges.Length);
		}

		// Index 0 holds the eight gains from config + 0x10..0x1E and index 1 the eight ranges from
		// config + 0x20..0x2E.
		var numArray = new float[2][];
		numArray[0] = gains;
		numArray[1] = ranges;
		return numArray;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual unsafe bool WaitUntilSettled(qualelia.IoConfiguration.PhysId physId)
	{
		// Determine base register address
		var memory = (BoardMemoryMap*)(((nint)boardDriver.drvag(physId.LinkNr + (physId.InterfaceNr * 4))));
		if (memory == null)
		{
			return false;
		}

		// Polls the word at 0x240 at most 71 times (i = 0..70) and calls Module1.drvfr(100) after
		// each read whose high byte is 0xEF or lower; a high byte of 0xF0 or more ends the loop
		// early.
		for (int i = 0; (i <= 70) && ((((ushort)((ushort)Marshal.ReadInt16(new IntPtr(memory), 0x240)) & 0xFF00)) <= 0xEF00); i++)
		{
			Module1.drvfr(100);
		}

		// Keeps this instance from being collected before this point.
		GC.KeepAlive(this);

		// The result depends only on byte 0x247, so a loop that ran out can still return true and
		// an early exit can return false.
		return (Marshal.ReadByte(new IntPtr(memory), 0x247) == 0x92) ? true : false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual unsafe bool IsActivityDetected(qualelia.IoConfiguration.PhysId physId)
	{
		// Determine base register address
		var memory = (BoardMemoryMap*)(((nint)boardDriver.drvag(physId.LinkNr + (physId.InterfaceNr * 4))));
		if (memory == null)
		{
			return false;
		}

		// First, we determine the count of received packets of a measurement module ...
		ushort num = (ushort)Marshal.ReadInt16(new IntPtr(memory), 0x189c);
		// ... and then we check that number twice with a 10ms gap.
		Module1.drvfr(10);

		GC.KeepAlive(this);

		// Any change in the 16-bit counter across the wait counts as activity; an unchanged
		// counter gives false.
		return (num != (ushort)Marshal.ReadInt16(new IntPtr(memory), 0x189c)) ? true : false;
	}

	public virtual unsafe qualelia.IoConfiguration.ModuleType DetectModuleType(qualelia.IoConfiguration.PhysId physId, ModuleCode boardType, ref String boardInfo)
	{
		// Zero is returned for a null mapping, and also for a slim-line module whose kind is
		// neither 1 nor 3.
		qualelia.IoConfiguration.ModuleType moduleType = 0;
		// Cleared first, so callers see null unless the CPU or CAN branch sets it.
		boardInfo = null;

		// Determine base register address
		BoardMemoryMap* memory = (BoardMemoryMap*)(((nint)boardDriver.drvag(physId.LinkNr + (physId.InterfaceNr * 4))));
		if (memory == null)
		{
			return 0;
		}

		// Module info starts 0x100000 bytes in, the same value GetInterfaceBaseAddress gives for
		// LinkNr 0.
		byte* info = (byte*)memory + 1048576;

		// Different module type determination for the new iox2 "module"
		if (boardType == ModuleCode.Iox2)
		{
			System.Threading.Thread.Sleep(250);

			// Offsets 2364 to 2367 hold a 4-byte marker; the int comparison below reads the same
			// four bytes.
			if (info[64 + 2300] == 0x31
				&& info[64 + 2301] == 0x38
				&& info[64 + 2302] == 0x58
				&& info[64 + 2303] == 0x46)
				return qualelia.IoConfiguration.ModuleType.Iox2Serial;

			if (*(int*)(info + 2364) == 1229736275)
				return qualelia.IoConfiguration.ModuleType.Iox2;

			// In byte 2112 (0x840), bit 7 marks the slim-line layout and bits 0..6 give the module
			// kind; with bit 7 clear, control falls through to the signature check.
			var slimLineCode = info[2112];
			if ((slimLineCode & 0x80) != 0)
			{
				var moduleKind = (byte)(slimLineCode & 0x7F);
				if (moduleKind == 1)	// CPU module
				{
					var masterId = info[2112 + 1];
					// The extended type needs a master id of 4 or more and a low nibble of 15 in
					// byte 2118.
					moduleType = ((masterId >= 4) && ((info[2112 + 6] & 0xF) == 15))
								? qualelia.IoConfiguration.ModuleType.Iox2CpuExtended : qualelia.IoConfiguration.ModuleType.Iox2Cpu;

					// boardInfo comes from the word at 2126 for master id 2 and from the word at
					// 2120 for ids 3 and 4; other ids leave it null. A word of 0x1A2B gives
					// "dpms_1A2B".
					if (masterId == 2)
					{
						boardInfo = "dpms_" + (*(ushort*)(info + 2112 + 14)).ToString("X4");
					}
					else if (masterId == 3 || masterId == 4)
					{
						boardInfo = "dpms_" + (*(ushort*)(info + 2112 + 8)).ToString("X4");
					}
				}
				else if (moduleKind == 3) // CAN module
				{
					moduleType = qualelia.IoConfiguration.ModuleType.Iox2Can;
					boardInfo = "can_" + (*(ushort*)(info + 2112 + 6)).ToString("X4");
				}

				return moduleType;
			}
		}

		// Signatures for the board codes sit 144 bytes apart after offset 60, so an iocg result of
		// 2 reads at 60 + 288 = 348.
		var signature = *(int*)(info + 60 + (ModuleTable.iocg(boardType) * 144));
		moduleType = (signature == 1162696265) ? qualelia.IoConfiguration.ModuleType.FbIoModuleExtended : qualelia.IoConfiguration.ModuleType.FbIoModule;
		return moduleType;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual unsafe bool TryReadExtendedInfo(qualelia.IoConfiguration.PhysId physId, ref Int32 rssi, ref UInt16 rssiCounts, ref bool hasRssi)
	{
		// Determine base register address
		var memory = (BoardMemoryMap*)(((nint)boardDriver.drvag(physId.LinkNr + (physId.InterfaceNr * 4))));
		if (memory == null)
		{
			return false;
		}

		// The read is allowed only when the low byte of the word at 0x242 is 0x60; every false
		// return leaves the ref outputs unchanged.
		if ((((ushort)((ushort)Marshal.ReadInt16(new IntPtr(memory), 0x242))) & 0xFF) != 0x60)
		{
			return false;
		}
		// 0x100840 and 0x100841 are the bytes DetectModuleType reads as info[2112] and the master
		// id; new data needs bit 7 set and a value of at least 4.
		if (((Marshal.ReadByte(new IntPtr(memory), 0x100840) & 0x80) != 0) &&
			(Marshal.ReadByte(new IntPtr(memory), 0x100841) >= 4))
		{    // There is new data available
			// hasRssi is the sign bit of byte 0x100843, so it is true for values 0x80 to 0xFF.
			hasRssi = (((sbyte)((sbyte)Marshal.ReadByte(new IntPtr(memory), 0x100843))) < 0) ? true : false;
			// The word is read as signed and sign-extended, so 0xFFF6 becomes -10.
			rssi = (int)(Marshal.ReadInt16(new IntPtr(memory), 0x10084A));
			rssiCounts = (ushort)Marshal.ReadInt16(new IntPtr(memory), 0x100848);
			return true;
		}
		else
		{
			return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual unsafe bool TryReadFobProtocol(qualelia.IoConfiguration.PhysId physId, ref bool isUnicast, ref qualelia.IoConfiguration.FobLinkProtocolEnum protocol)
	{

		// Determine base register address
		var memory = (BoardMemoryMap*)(((nint)boardDriver.drvag(physId.LinkNr + (physId.InterfaceNr * 4))));
		if ((memory != null) && (Marshal.ReadByte(new IntPtr(memory), 0x247) == 0x92))
		{
			protocol = qualelia.IoConfiguration.FobLinkProtocolEnum.Enum64E;
			// isUnicast is only ever set to true here. It keeps the caller's value when byte
			// 0x100841 is 4 or more and the low nibble of 0x100846 is 0xF, the same pair
			// DetectModuleType uses for Iox2CpuExtended.
			if (Marshal.ReadByte(new IntPtr(memory), 0x100841) < 4)
			{
				isUnicast = true;
			}
			else if ((Marshal.ReadByte(new IntPtr(memory), 0x100846) & 0xF) != 0xF)
			{
				isUnicast = true;
			}

			return true;
		}

		return false;

	}

	public virtual Int32 GetBlockOffset(Int32 packetSize)
	{
		// Blocks are 256 bytes apart, so packetSize 2 gives 0x200.
		return packetSize << 8;
	}

	public virtual Int32 GetRegisterOffset(Int32 packetSize)
	{
		// Eight bytes per packet after 0x800, so packetSize 2 gives 0x810.
		return (packetSize << 3) + 0x800;
	}

	public virtual Int32 GetInterfaceBaseAddress(qualelia.IoConfiguration.PhysId physId)
	{
		// Skips four 0x40000-byte link windows, so LinkNr 1 gives 5 << 18 = 0x140000.
		return (physId.LinkNr + 4) << 18;
	}

	public virtual Int32 GetModuleBlockSize(ModuleCode boardType)
	{
		// Every listed code yields 0x40 and unknown codes yield 0.
		switch (boardType)
		{
			case ModuleCode.Standard128:
			case ModuleCode.Standard256:
			case ModuleCode.Standard512:
			case ModuleCode.Standard1k:
			case ModuleCode.Standard2k:
				return 0x40;
			case ModuleCode.Gt128:
			case ModuleCode.Gt256:
			case ModuleCode.Gt512:
			case ModuleCode.Gt1k:
			case ModuleCode.Iox2:
			case ModuleCode.Gt4k:
				return 0x40;
			case ModuleCode.Extended:
			case ModuleCode.ExtendedLarge:
				return 0x40;
			default:
				return 0;
		}
	}

	public virtual Int32 GetModuleMemorySize(ModuleCode boardType)
	{
		// Most sizes are a power of two plus 0x40; for example, Standard512 is 0x200 + 0x40 =
		// 0x240. Extended and ExtendedLarge do not follow this, and unknown codes yield 0.
		switch (boardType)
		{
			case ModuleCode.Standard128:
				return 0xc0;
			case ModuleCode.Standard256:
				return 0x140;
			case ModuleCode.Standard512:
				return 0x240;
			case ModuleCode.Standard1k:
				return 0x440;
			case ModuleCode.Standard2k:
				return 0x840;
			case ModuleCode.Gt128:
				return 0xc0;
			case ModuleCode.Gt256:
				return 0x140;
			case ModuleCode.Gt512:
				return 0x240;
			case ModuleCode.Gt1k:
				return 0x440;
			case ModuleCode.Iox2:
				return 0x840;
			case ModuleCode.Gt4k:
				return 0x1040;
			case ModuleCode.Extended:
				return 0xb20;
			case ModuleCode.ExtendedLarge:
				return 0xf78;
			default:
				return 0;
		}
	}

	public virtual Int32 GetLinkBaseOffset(qualelia.IoConfiguration.PhysId physId)
	{
		// Same as GetLinkBaseAddress: each link gets 0x40000 bytes, so LinkNr 3 gives 0xC0000.
		return physId.LinkNr << 18;
	}

	public virtual Int32 GetChannelBaseOffset(Int32 channelIdx)
	{
		// Channels are 0x800 bytes apart, starting at 0x8000, so channelIdx 1 gives 0x11 << 11 =
		// 0x8800.
		return (channelIdx + 0x10) << 11;
	}

	public virtual Int32 GetStatusOffset(Int32 channelIdx)
	{
		// channelIdx is ignored, so every channel shares this offset.
		return 0x7000;
	}

	public virtual Int32 GetLinkBaseAddress(qualelia.IoConfiguration.PhysId physId)
	{
		return physId.LinkNr << 18;
	}

	public virtual Int32 ComputeTableAddress(Int32 channelIdx, [MarshalAs(UnmanagedType.U1)] bool isOut, [MarshalAs(UnmanagedType.U1)] bool isLong, Int32 channelsPerModule)
	{
		// Splits channelIdx into a module (quotient) and a slot (remainder); a channelsPerModule
		// of 0 throws DivideByZeroException. Inputs start at module 0x60, so a short input with
		// channelIdx 40 and 32 per module gives ((0x61 * 0x40) + 8) << 1 = 0x3090.
		if (isOut)
		{
			if (isLong)
			{
				// Long outputs use 4-byte slots, with modules 0x800 slots apart starting at module
				// 4: channelIdx 40 with 32 per module gives (((1 + 4) << 11) + 8) << 2 = 0xA020.
				return ((((channelIdx / channelsPerModule) + 4) << 11) + ((int)(channelIdx % channelsPerModule))) << 2;
			}
			else
			{
				return ((((channelIdx / channelsPerModule) + 4) << 12) + ((int)(channelIdx % channelsPerModule))) << 1;
			}
		}
		else
			if (isLong)
			return (((channelIdx / channelsPerModule) + 0x60) * 0x20 + channelIdx % channelsPerModule) << 2;
		else
			return (((channelIdx / channelsPerModule) + 0x60) * 0x40 + channelIdx % channelsPerModule) << 1;
	}

	public virtual Int32 ComputeTableAddress(Int32 channelIdx, [MarshalAs(UnmanagedType.U1)] bool isOut, [MarshalAs(UnmanagedType.U1)] bool isLong)
	{
		// Uses 32 channels per module.
		return ComputeTableAddress(channelIdx, isOut, isLong, 32);
	}

	public virtual Int32 ComputeSlotAddress(Int32 channelIdx, [MarshalAs(UnmanagedType.U1)] bool isWrite)
	{
		if (isWrite)
		{
			// Writes use one 0x100-byte page per group of 32 channels, starting at 0x7000, so
			// channelIdx 70 gives 0x7200.
			return ((channelIdx / 32) + 0x70) << 8;
		}
		else
		{
			// Reads use one 4-byte word per group of 32, starting at 0x2400, so channelIdx 70
			// gives 0x2408.
			return ((channelIdx / 32) << 2) + 0x2400;
		}
	}

	public virtual Int32 ComputeFifoAddress(Int32 channelIdx, [MarshalAs(UnmanagedType.U1)] bool isDiagnostic, Int32 channelsPerModule)
	{
		if (isDiagnostic)
		{
			// Diagnostic entries are 4 bytes wide and start at module 0x20: channelIdx 5 with 32
			// per module gives (0x400 + 5) << 2 = 0x1014.
			return (((channelIdx / channelsPerModule) + 0x20) * 0x20 + channelIdx % channelsPerModule) << 2;
		}
		else
		{
			// Data entries are 2 bytes wide with no module bias, so channelIdx 5 gives 0xA.
			return ((channelIdx / channelsPerModule) * 0x20 + channelIdx % channelsPerModule) << 1;
		}
	}

	public virtual Int32 ComputeFifoAddress(Int32 channelIdx, [MarshalAs(UnmanagedType.U1)] bool isDiagnostic)
	{
		return ComputeFifoAddress(channelIdx, isDiagnostic, 32);
	}

	public virtual Int32 ComputeLegacyAddress(Int32 channelIdx)
	{
		// One 4-byte word per 32 channels, starting at 0x400, so channelIdx 70 gives 0x408.
		return ((channelIdx / 32) << 2) + 0x400;
	}

	public virtual Int32 GetFixedBufferSize()
	{
		return 0x440;
	}

	// Calculate the checksum for the parameter/config/status page.
	// Input parameters:
	//		ptr		Base address and start of the checksum area
	// Returns:
	//		Checksum
	protected static unsafe UInt16 ComputeXorChecksum(void* ptr)
	{
		UInt16 num = 0;

		// Calculate checksum from 0x000 to 0x200
		UInt16* numPtr = (UInt16*)ptr;
		// The end bound is exclusive, so the first range covers the 256 words at 0x000..0x1FE.
		void* numPtr2 = (byte*)ptr + 0x200;
		if ((nuint)ptr < (nuint)numPtr2)
		{
			do
			{
				num = (ushort)(*((UInt16*)numPtr) ^ num);
				numPtr = (UInt16*)((byte*)numPtr + 2);
			} while ((nuint)numPtr < (nuint)numPtr2);
		}

		// Calculate checksum from 0x2C4 to 0xffe
		numPtr = (UInt16*)((byte*)ptr + 0x2C4);
		// The second bound is inclusive, so the word at 0xFFE is counted while bytes 0x200..0x2C3
		// are skipped.
		numPtr2 = (byte*)ptr + 0xffe;
		if ((nuint)numPtr <= (nuint)numPtr2)
		{
			do
			{
				num = (ushort)(*((UInt16*)numPtr) ^ num);
				numPtr = (UInt16*)((byte*)numPtr + 2);
			} while ((nuint)numPtr <= (nuint)numPtr2);
		}
		// A page whose only nonzero word is 0x0001 yields 0x0001 ^ 0xABCD = 0xABCC.
		return (UInt16)(num ^ 0xABCD);
	}

	// Calculate the additive parameter/config/status checksum.
	// Input parameters:
	//		ptr		Base address and start of the checksum area
	// Returns:
	//		Checksum
	protected static unsafe UInt16 ComputeSumChecksum(void* ptr)
	{
		UInt16 num = 0;

		// Calculate checksum from 0x000 to 0x200
		UInt16* numPtr = (UInt16*)ptr;
		void* numPtr2 = (byte*)ptr + 0x200;
		if ((nuint)ptr < (nuint)numPtr2)
		{
			do
			{
				// The ushort cast makes the sum wrap modulo 65536.
				num = (ushort)(*(numPtr) + num);
				numPtr = (UInt16*)((byte*)numPtr + 2);
			} while ((nuint)numPtr < (nuint)numPtr2);
		}

		// Calculate checksum from 0x2C4 to 0xffe
		numPtr = (UInt16*)((byte*)ptr + 0x2C4);
		numPtr2 = (byte*)ptr + 0xffe;
		if ((nuint)numPtr <= (nuint)numPtr2)
		{
			do
			{
				num = (ushort)(*(numPtr) + num);
				numPtr = (UInt16*)((byte*)numPtr + 2);
			} while ((nuint)numPtr <= (nuint)numPtr2);
		}

		// The final addition also wraps; a page whose only nonzero word is 0x0001 yields 0xDCBB.
		return (UInt16)(num + 0xDCBA);
	}
}
