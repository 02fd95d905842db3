// Native memory layouts the driver reads through pointers at fixed byte offsets; the code addresses
// them only by offset, so they are opaque here.
using System.Runtime.InteropServices;

/// <summary>Port registers of a link (state bytes at 1006/1007, activity word at 660).</summary>
[StructLayout(LayoutKind.Sequential, Size = 1024)]
public struct PortRegisters { }

/// <summary>Channel status block (busy flag in the top bit of the word at 128).</summary>
[StructLayout(LayoutKind.Sequential, Size = 256)]
public struct ChannelStatusBlock { }

public struct BoardRegisterBlock { }
public struct BoardConfigBlock { }
public struct BoardMemoryMap { }
public struct BoardRegisters { }
public struct LinkControlBlock { }
