// Stand-in for the kernel-driver wrapper of the acquisition boards: a board is a block of native memory
// (the shared memory the driver maps, 4 MiB), its PCI configuration registers and its I/O port registers.
// No hardware is touched; the boards are the ones the caller (or a test) plugs in with Board.Plug.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BrateFenWrapper
{
    public sealed unsafe class Board
    {
        public const int DefaultMemorySize = 0x400000;

        private static readonly List<Board> boards = new List<Board>();
        private readonly Dictionary<int, uint> configRegisters = new Dictionary<int, uint>();
        private readonly byte[] ports = new byte[4];

        public Board(ushort deviceId, int memorySize = DefaultMemorySize)
        {
            DeviceId = deviceId;
            MemorySize = memorySize;
            Memory = (byte*)Marshal.AllocHGlobal(memorySize);
            for (int i = 0; i < memorySize; i++)
                Memory[i] = 0;
            // The JTAG port answers 0xE0 on register 3 while the board is present.
            ports[3] = 0xE0;
        }

        /// <summary>The boards the driver found, in slot order; index = board (interface) number.</summary>
        public static IList<Board> All { get { return boards; } }

        public static Board Plug(Board board)
        {
            lock (boards)
                boards.Add(board);
            return board;
        }

        public static void UnplugAll()
        {
            lock (boards)
                boards.Clear();
        }

        public static Board Get(int index)
        {
            lock (boards)
                return index >= 0 && index < boards.Count ? boards[index] : null;
        }

        public ushort DeviceId { get; private set; }
        public int BusNr { get; set; }
        public int SlotNr { get; set; }
        public string VendorName { get; set; } = "";
        /// <summary>Number of links the board's firmware reports (1..4).</summary>
        public int LinkCount { get; set; } = 1;
        public byte* Memory { get; private set; }
        public int MemorySize { get; private set; }
        /// <summary>Primary (true) or secondary channel mode, as last set.</summary>
        public bool PrimaryMode { get; set; }
        /// <summary>How often the driver was told to take over changed port registers.</summary>
        public int PortUpdates { get; private set; }

        /// <summary>Pointer into the board memory, null past its end.</summary>
        public byte* At(int offset)
        {
            return offset >= 0 && offset < MemorySize ? Memory + offset : null;
        }

        public uint ReadConfig(int register)
        {
            uint value;
            lock (configRegisters)
                return configRegisters.TryGetValue(register, out value) ? value : 0u;
        }

        public void WriteConfig(int register, uint value)
        {
            lock (configRegisters)
                configRegisters[register] = value;
        }

        public byte ReadPort(int register)
        {
            return ports[register & 3];
        }

        public void WritePort(int register, byte value)
        {
            ports[register & 3] = value;
        }

        public void UpdatePorts()
        {
            PortUpdates++;
        }
    }
}
