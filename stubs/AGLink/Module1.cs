// Stand-in for the AGLink PLC communication library: the Module1.AGL_* functions its callers use and the
// request block type. It drives no hardware; it keeps the state of its devices (open, line dialled up,
// adapter initialised), its PLC connections and its handles, one bus of stations (S7 CPUs with data
// blocks of bytes) that every device reaches, and the PC's access points, and answers as the library
// does: 0 for success, a negative error code otherwise. Like the library's own module class it lives in the global
// namespace; part 026 has an internal Module1 of its own and reaches this one through an extern alias.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;

/// <summary>One entry of a mixed read/write request, 20 bytes as the callers lay it out.</summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
public struct tagDATA_RW40
{
    [FieldOffset(0)] public ushort OpArea;
    [FieldOffset(2)] public ushort OpType;
    /// <summary>Number of operands.</summary>
    [FieldOffset(4)] public ushort OpAnz;
    [FieldOffset(6)] public ushort DBNr;
    [FieldOffset(8)] public ushort Offset;
    [FieldOffset(10)] public ushort BitNr;
    /// <summary>Error code of this entry after the transfer.</summary>
    [FieldOffset(12)] public int Result;
    /// <summary>Address of the entry's data in the caller's buffer.</summary>
    [FieldOffset(16)] public int Buffer;
}

/// <summary>
/// Device functions take (deviceNr, sync, userData): sync 1 waits for completion, the only mode the callers use;
/// userData is handed back unchanged by the library's asynchronous mode and ignored here.
/// </summary>
public static class Module1
{
    public const int AGL_SUCCESS = 0;
    public const int AGL_ERR_DEVICE_UNKNOWN = -1;
    public const int AGL_ERR_DEVICE_NOT_OPEN = -2;
    public const int AGL_ERR_DEVICE_ALREADY_OPEN = -3;
    public const int AGL_ERR_LINE_NOT_DIALLED = -4;
    public const int AGL_ERR_ADAPTER_NOT_INITIALISED = -5;
    public const int AGL_ERR_WRONG_STATE = -6;
    public const int AGL_ERR_CONNECTION_UNKNOWN = -7;
    public const int AGL_ERR_HANDLE_UNKNOWN = -8;
    /// <summary>No station answers at the address asked for.</summary>
    public const int AGL_ERR_NO_PARTNER = -9;
    /// <summary>The station has no such data block, or the range lies outside it.</summary>
    public const int AGL_ERR_AREA_NOT_FOUND = -10;
    public const int AGL_ERR_PARAMETER = -11;

    /// <summary>Operand area of data blocks in a read request (the only area the stand-in's stations hold).</summary>
    public const int AGL_AREA_DB = 0x84;
    /// <summary>Life list entry of an address where a station answers; absent addresses read 0.</summary>
    public const byte AGL_STATION_ACTIVE = 1;
    /// <summary>Registry key (HKCU) holding a device's parameters; value "Address" is its Ethernet partner.</summary>
    public const string AGL_DEVICE_KEY = "Software\\AGLink\\Device";

    /// <summary>Device numbers 0 to MaxDevices - 1 can be opened.</summary>
    public const int MaxDevices = 256;

    private enum DevicePhase { Open, Dialled, AdapterReady }

    private static readonly object s_lock = new object();
    private static readonly Dictionary<int, DevicePhase> s_devices = new Dictionary<int, DevicePhase>();
    // PLC connections (connection number to device number * 1000 + station address), optimised-read handles
    // (their request entries and connection); symbolic handles are opened by functions no caller uses yet.
    private static readonly Dictionary<int, int> s_connections = new Dictionary<int, int>();
    private static readonly Dictionary<int, List<tagDATA_RW40>> s_readHandles = new Dictionary<int, List<tagDATA_RW40>>();
    private static readonly Dictionary<int, int> s_readHandleConn = new Dictionary<int, int>();
    private static readonly HashSet<int> s_symbolicHandles = new HashSet<int>();
    private static readonly Dictionary<int, string> s_deviceAddress = new Dictionary<int, string>();
    private static int s_nextConnNr = 1, s_nextHandle = 1;

    /// <summary>A station on the bus every device reaches: bus address, whether it has an Ethernet port, order number, data blocks.</summary>
    private sealed class Station
    {
        public int Address;
        public bool Ethernet;
        public string Mlfb;
        public Dictionary<int, byte[]> DataBlocks = new Dictionary<int, byte[]>();

        public Station(int address, bool ethernet, string mlfb, params int[] dbSizes)
        {
            Address = address;
            Ethernet = ethernet;
            Mlfb = mlfb;
            // DB n holds n * 16 + i in byte i
            for (int n = 1; n <= dbSizes.Length; n++)
            {
                byte[] bytes = new byte[dbSizes[n - 1]];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = (byte)(n * 16 + i);
                DataBlocks[n] = bytes;
            }
        }
    }

    private static readonly Station[] s_bus =
    {
        new Station(2, true, "CPU 315-2 PN/DP 2EH14", 64, 16),
        new Station(3, false, "CPU 224 1AG40", 16),
    };

    // the access points of the PC's communication processors and their protocol types (0 TCP/IP, 1 MPI, 2 PROFIBUS)
    private static readonly string[] s_accessPoints = { "TCPIP", "MPI", "PROFIBUS" };
    private static readonly int[] s_accessPointProtTypes = { 0, 1, 2 };

    /// <summary>Lists the access points of the PC's communication processors with their protocol types.</summary>
    public static int AGL_GetPCCPAccessPoints(out string[] names, out int[] protTypes)
    {
        names = (string[])s_accessPoints.Clone();
        protTypes = (int[])s_accessPointProtTypes.Clone();
        return AGL_SUCCESS;
    }

    public static int AGL_OpenDevice(int deviceNr)
    {
        lock (s_lock)
        {
            if (deviceNr < 0 || deviceNr >= MaxDevices)
                return AGL_ERR_DEVICE_UNKNOWN;
            if (s_devices.ContainsKey(deviceNr))
                return AGL_ERR_DEVICE_ALREADY_OPEN;
            s_devices[deviceNr] = DevicePhase.Open;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AGL_DEVICE_KEY + deviceNr))
                s_deviceAddress[deviceNr] = key == null ? null : key.GetValue("Address") as string;
            return AGL_SUCCESS;
        }
    }

    /// <summary>Closes the device whatever its phase; its PLC connections go with it.</summary>
    public static int AGL_CloseDevice(int deviceNr)
    {
        lock (s_lock)
        {
            int result = Check(deviceNr, DevicePhase.Open);
            if (result != AGL_SUCCESS)
                return result;
            s_devices.Remove(deviceNr);
            DropConnections(deviceNr);
            return AGL_SUCCESS;
        }
    }

    public static int AGL_DialUp(int deviceNr, int sync, int userData)
    {
        return Step(deviceNr, DevicePhase.Open, DevicePhase.Dialled);
    }

    public static int AGL_HangUp(int deviceNr, int sync, int userData)
    {
        return Step(deviceNr, DevicePhase.Dialled, DevicePhase.Open);
    }

    public static int AGL_InitAdapter(int deviceNr, int sync, int userData)
    {
        return Step(deviceNr, DevicePhase.Dialled, DevicePhase.AdapterReady);
    }

    /// <summary>Ends the adapter session; its PLC connections are closed.</summary>
    public static int AGL_ExitAdapter(int deviceNr, int sync, int userData)
    {
        lock (s_lock)
        {
            int result = Step(deviceNr, DevicePhase.AdapterReady, DevicePhase.Dialled);
            if (result == AGL_SUCCESS)
                DropConnections(deviceNr);
            return result;
        }
    }

    public static int AGL_PLCDisconnect(int connNr, int sync, int userData)
    {
        lock (s_lock)
            return s_connections.Remove(connNr) ? AGL_SUCCESS : AGL_ERR_CONNECTION_UNKNOWN;
    }

    /// <summary>
    /// Connects to station plcNr of the device's bus; plcNr 0 is the Ethernet partner named by the device's
    /// "Address" parameter: the Ethernet station answers at whatever address that parameter names.
    /// </summary>
    public static int AGL_PLCConnect(int deviceNr, int plcNr, ref int connNr, int sync, int userData)
    {
        lock (s_lock)
        {
            int result = Check(deviceNr, DevicePhase.AdapterReady);
            if (result != AGL_SUCCESS)
                return result;
            string address = s_deviceAddress[deviceNr];
            Station station = Array.Find(s_bus, s => plcNr != 0 ? s.Address == plcNr : s.Ethernet && !string.IsNullOrEmpty(address));
            if (station == null)
                return AGL_ERR_NO_PARTNER;
            connNr = s_nextConnNr++;
            s_connections[connNr] = deviceNr * 1000 + station.Address;
            return AGL_SUCCESS;
        }
    }

    /// <summary>The order number (MLFB) of the connected station.</summary>
    public static int AGL_ReadMLFBNr(int connNr, out string mlfb, int sync, int userData)
    {
        lock (s_lock)
        {
            Station station = StationOf(connNr);
            mlfb = station == null ? null : station.Mlfb;
            return station == null ? AGL_ERR_CONNECTION_UNKNOWN : AGL_SUCCESS;
        }
    }

    /// <summary>Fills lifeList (one byte per bus address) with AGL_STATION_ACTIVE where a station answers.</summary>
    public static int AGL_GetLifeList(int deviceNr, byte[] lifeList, int sync, int userData)
    {
        lock (s_lock)
        {
            int result = Check(deviceNr, DevicePhase.AdapterReady);
            if (result != AGL_SUCCESS)
                return result;
            Array.Clear(lifeList, 0, lifeList.Length);
            foreach (Station station in s_bus)
                if (station.Address < lifeList.Length)
                    lifeList[station.Address] = AGL_STATION_ACTIVE;
            return AGL_SUCCESS;
        }
    }

    /// <summary>
    /// Reads count entries from the connected station into the addresses their Buffer fields hold; each
    /// entry's Result gets its own code, result the first failing one (or success).
    /// </summary>
    public static unsafe int AGL_ReadMixEx(int connNr, tagDATA_RW40* entries, int count, out int result, int sync, int userData)
    {
        lock (s_lock)
        {
            result = AGL_SUCCESS;
            Station station = StationOf(connNr);
            if (station == null)
                return result = AGL_ERR_CONNECTION_UNKNOWN;
            for (int i = 0; i < count; i++)
            {
                tagDATA_RW40* entry = entries + i;
                entry->Result = ReadEntry(station, entry, (long)entries);
                if (entry->Result != AGL_SUCCESS && result == AGL_SUCCESS)
                    result = entry->Result;
            }
            return result;
        }
    }

    /// <summary>Keeps a copy of the request entries under a handle for repeated reads.</summary>
    public static unsafe int AGL_InitOptReadMixEx(int connNr, tagDATA_RW40* entries, int count, ref int handle)
    {
        lock (s_lock)
        {
            if (StationOf(connNr) == null)
                return AGL_ERR_CONNECTION_UNKNOWN;
            if (count < 1)
                return AGL_ERR_PARAMETER;
            List<tagDATA_RW40> copy = new List<tagDATA_RW40>();
            for (int i = 0; i < count; i++)
                copy.Add(entries[i]);
            handle = s_nextHandle++;
            s_readHandles[handle] = copy;
            s_readHandleConn[handle] = connNr;
            return AGL_SUCCESS;
        }
    }

    /// <summary>Reads the entries kept under the handle into entries (same layout as at init).</summary>
    public static unsafe int AGL_ReadOptReadMixEx(int handle, tagDATA_RW40* entries, out int result, int sync, int userData)
    {
        List<tagDATA_RW40> kept;
        int connNr;
        lock (s_lock)
        {
            result = AGL_ERR_HANDLE_UNKNOWN;
            if (!s_readHandles.TryGetValue(handle, out kept))
                return result;
            connNr = s_readHandleConn[handle];
            for (int i = 0; i < kept.Count; i++)
                entries[i] = kept[i];
        }
        return AGL_ReadMixEx(connNr, entries, kept.Count, out result, sync, userData);
    }

    /// <summary>Releases the handle of an optimised mixed read.</summary>
    public static int AGL_EndOptReadMixEx(int handle)
    {
        lock (s_lock)
        {
            s_readHandleConn.Remove(handle);
            return s_readHandles.Remove(handle) ? AGL_SUCCESS : AGL_ERR_HANDLE_UNKNOWN;
        }
    }

    /// <summary>Releases a handle into a symbolic (TIA) project.</summary>
    public static int AGL_Symbolic_FreeHandle(int handle)
    {
        lock (s_lock)
            return s_symbolicHandles.Remove(handle) ? AGL_SUCCESS : AGL_ERR_HANDLE_UNKNOWN;
    }

    /// <summary>Success when the device is open and at least in the given phase, else why not.</summary>
    private static int Check(int deviceNr, DevicePhase needed)
    {
        if (deviceNr < 0 || deviceNr >= MaxDevices)
            return AGL_ERR_DEVICE_UNKNOWN;
        DevicePhase phase;
        if (!s_devices.TryGetValue(deviceNr, out phase))
            return AGL_ERR_DEVICE_NOT_OPEN;
        if (phase < needed)
            return needed == DevicePhase.Dialled ? AGL_ERR_LINE_NOT_DIALLED : AGL_ERR_ADAPTER_NOT_INITIALISED;
        return AGL_SUCCESS;
    }

    /// <summary>Moves the device from exactly one phase to the next (or back).</summary>
    private static int Step(int deviceNr, DevicePhase from, DevicePhase to)
    {
        lock (s_lock)
        {
            int result = Check(deviceNr, from);
            if (result != AGL_SUCCESS)
                return result;
            if (s_devices[deviceNr] != from)
                return AGL_ERR_WRONG_STATE;
            s_devices[deviceNr] = to;
            return AGL_SUCCESS;
        }
    }

    private static Station StationOf(int connNr)
    {
        int target;
        if (!s_connections.TryGetValue(connNr, out target))
            return null;
        return Array.Find(s_bus, s => s.Address == target % 1000);
    }

    private static unsafe int ReadEntry(Station station, tagDATA_RW40* entry, long near)
    {
        byte[] block;
        if (entry->OpArea != AGL_AREA_DB || !station.DataBlocks.TryGetValue(entry->DBNr, out block))
            return AGL_ERR_AREA_NOT_FOUND;
        if (entry->Offset + entry->OpAnz > block.Length)
            return AGL_ERR_AREA_NOT_FOUND;
        // The library is 32 bit: Buffer holds the low half of the address. On a 64-bit runtime the upper
        // half is taken from the entries' own address (the callers allocate both from the process heap).
        long address = (near & ~0xFFFFFFFFL) | (uint)entry->Buffer;
        if (address - near > int.MaxValue) address -= 1L << 32;
        else if (near - address > int.MaxValue) address += 1L << 32;
        Marshal.Copy(block, entry->Offset, new System.IntPtr(address), entry->OpAnz);
        return AGL_SUCCESS;
    }

    private static void DropConnections(int deviceNr)
    {
        List<int> gone = new List<int>();
        foreach (KeyValuePair<int, int> connection in s_connections)
            if (connection.Value / 1000 == deviceNr)
                gone.Add(connection.Key);
        foreach (int connNr in gone)
            s_connections.Remove(connNr);
    }
}
