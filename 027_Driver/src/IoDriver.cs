// The driver object of the boards: maps the links' shared memory, register blocks and I/O ports of the
// boards the kernel-driver wrapper (BrateFenWrapper) reports. Board n is interface n; its memory is split
// into link windows of 256 KiB (GetLinkBaseOffset of BoardAccess: LinkNr << 18).
using System;
using System.Collections.Generic;
using BrateFenWrapper;
using qualelia.Driver;
using qualelia.IoConfiguration;

public unsafe class IoDriver
{
    private const int LinkWindow = 0x40000;
    private const int MemoryChannel = 1;

    /// <summary>Per PCLink board: true while the board is usable (false during a firmware load).</summary>
    public readonly bool[] ChannelFlags = new bool[5];

    public static string LastErrorText { get; set; }

    public static IoDriverSetting FindSetting(string name)
    {
        return IoDriverSetting.Find(name);
    }

    private static void* LinkWindowOf(int boardNr, int linkNr)
    {
        Board board = Board.Get(boardNr);
        return board != null ? board.At(linkNr * LinkWindow) : null;
    }

    private static Board BoardOf(PhysId id)
    {
        return Board.Get(id.InterfaceNr);
    }

    /// <summary>PCI data of the board of the interface; null when there is no such board.</summary>
    public PciInfo GetPciInfo(PhysId id)
    {
        Board board = BoardOf(id);
        if (board == null)
            return null;
        return new PciInfo { DeviceId = (short)board.DeviceId, BusNr = board.BusNr, SlotNr = board.SlotNr, VendorName = board.VendorName };
    }

    /// <summary>The memory channel (1) of the interface's board as a region; null for other channels or no board.</summary>
    public IoChannel GetChannel(PhysId id, int channel)
    {
        Board board = BoardOf(id);
        if (board == null || channel != MemoryChannel)
            return null;
        return new PointerMemoryRegion(this, board.Memory, (uint)board.MemorySize);
    }

    public void iord(int interfaceNr, int register, int value)
    {
        Board board = Board.Get(interfaceNr);
        if (board == null)
            throw new CDriverException(0xE0000002u);
        board.WriteConfig(register, (uint)value);
    }

    /// <summary>Register block of link index interfaceNr*4+LinkNr (four-link boards).</summary>
    public void* drvaf(int linkIndex) { return LinkWindowOf(linkIndex / 4, linkIndex % 4); }

    /// <summary>Memory map of link index interfaceNr*4+LinkNr; it starts with the link's register block.</summary>
    public void* drvag(int linkIndex) { return LinkWindowOf(linkIndex / 4, linkIndex % 4); }

    /// <summary>Link index interfaceNr*2+LinkNr (two-link boards).</summary>
    public void* drvah(int linkIndex) { return LinkWindowOf(linkIndex / 2, linkIndex % 2); }

    /// <summary>Port registers of a secondary-mode board (one link per board).</summary>
    public PortRegisters* GetSecondaryPortRegisters(int boardNr) { return (PortRegisters*)LinkWindowOf(boardNr, 0); }

    /// <summary>Port registers of a primary-mode board (one link per board).</summary>
    public void* GetPrimaryPortRegisters(int boardNr) { return LinkWindowOf(boardNr, 0); }

    public byte* drval(int interfaceNr) { return (byte*)LinkWindowOf(interfaceNr, 0); }

    /// <summary>The 16 KiB window of a PCLink board.</summary>
    public void* drvar(int boardNr) { return LinkWindowOf(boardNr, 0); }

    /// <summary>Buffer of a channel: 2 KiB per channel from the start of the interface's board memory.</summary>
    public void* GetChannelBuffer(PcInterfaceType type, int interfaceNr, int channelIdx)
    {
        Board board = Board.Get(interfaceNr);
        return board != null ? board.At(channelIdx * 0x800) : null;
    }

    public void SetPrimaryMode(int linkNr) { SetMode(linkNr, true); }

    public void SetSecondaryMode(int linkNr) { SetMode(linkNr, false); }

    private static void SetMode(int boardNr, bool primary)
    {
        Board board = Board.Get(boardNr);
        if (board != null)
            board.PrimaryMode = primary;
    }

    /// <summary>Tells the driver that the port registers of the board changed.</summary>
    public void drvdr(int boardNr, bool primary)
    {
        Board board = Board.Get(boardNr);
        if (board != null && board.PrimaryMode == primary)
            board.UpdatePorts();
    }

    public byte ReadPort(ushort port, int register)
    {
        Board board = Board.Get(port);
        return board != null ? board.ReadPort(register) : (byte)0xFF;
    }

    public void WritePort(ushort port, int register, byte value)
    {
        Board board = Board.Get(port);
        if (board != null)
            board.WritePort(register, value);
    }

    /// <summary>Shared memory of link index interfaceNr*2+LinkNr (process image).</summary>
    public void* GetLinkMemory(int linkIndex) { return LinkWindowOf(linkIndex / 2, linkIndex % 2); }

    /// <summary>Link setup of all boards; null when the driver has no board.</summary>
    public ChannelConfig GetCurrentConfig()
    {
        IList<Board> boards = Board.All;
        if (boards.Count == 0)
            return null;
        ChannelConfig config = new ChannelConfig(boards.Count);
        for (int i = 0; i < boards.Count; i++)
        {
            config.iocf[i] = boards[i].LinkCount & 7;
            config.iock[i] = boards[i].LinkCount > 1 ? 2 : 0;
        }
        return config;
    }

    public uint ReadConfigRegister(PcInterfaceType type, uint interfaceNr, int register)
    {
        Board board = Board.Get((int)interfaceNr);
        if (board == null)
            throw new CDriverException(0xE0000002u);
        return board.ReadConfig(register);
    }

    public void WriteConfigRegister(PcInterfaceType type, uint interfaceNr, int register, uint value)
    {
        Board board = Board.Get((int)interfaceNr);
        if (board == null)
            throw new CDriverException(0xE0000002u);
        board.WriteConfig(register, value);
    }
}
