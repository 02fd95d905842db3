// Stand-in for the AGLink PLC communication library: the Module1.AGL_* functions its callers use and the
// request block type. It drives no hardware; it keeps the state of its devices (open, line dialled up,
// adapter initialised), its PLC connections and its handles, and answers as the library does: 0 for
// success, a negative error code otherwise. Like the library's own module class it lives in the global
// namespace; part 026 has an internal Module1 of its own and reaches this one through an extern alias.
using System.Collections.Generic;
using System.Runtime.InteropServices;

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

    /// <summary>Device numbers 0 to MaxDevices - 1 can be opened.</summary>
    public const int MaxDevices = 256;

    private enum DevicePhase { Open, Dialled, AdapterReady }

    private static readonly object s_lock = new object();
    private static readonly Dictionary<int, DevicePhase> s_devices = new Dictionary<int, DevicePhase>();
    // PLC connections (connection number to device number) and the optimised-read and symbolic handles are
    // opened by functions that no caller in the tree uses yet; they are added here together with their callers,
    // and until then every connection number and handle handed in is unknown.
    private static readonly Dictionary<int, int> s_connections = new Dictionary<int, int>();
    private static readonly HashSet<int> s_readHandles = new HashSet<int>();
    private static readonly HashSet<int> s_symbolicHandles = new HashSet<int>();

    public static int AGL_OpenDevice(int deviceNr)
    {
        lock (s_lock)
        {
            if (deviceNr < 0 || deviceNr >= MaxDevices)
                return AGL_ERR_DEVICE_UNKNOWN;
            if (s_devices.ContainsKey(deviceNr))
                return AGL_ERR_DEVICE_ALREADY_OPEN;
            s_devices[deviceNr] = DevicePhase.Open;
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

    /// <summary>Releases the handle of an optimised mixed read.</summary>
    public static int AGL_EndOptReadMixEx(int handle)
    {
        lock (s_lock)
            return s_readHandles.Remove(handle) ? AGL_SUCCESS : AGL_ERR_HANDLE_UNKNOWN;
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

    private static void DropConnections(int deviceNr)
    {
        List<int> gone = new List<int>();
        foreach (KeyValuePair<int, int> connection in s_connections)
            if (connection.Value == deviceNr)
                gone.Add(connection.Key);
        foreach (int connNr in gone)
            s_connections.Remove(connNr);
    }
}
