// The module's own functions that its managed classes call (through the name NativeMethods): the generator
// instance and its error log, the symbol table, error texts, and the PLC calls into the AGLink library.
extern alias aglink;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using AGL = aglink::Module1;

internal unsafe partial class Module1
{
    /// <summary>The generator whose log receives error messages (null: messages are dropped).</summary>
    static CS7AdbGen* activeGenerator;

    /// <summary>Set to abort the running conversion.</summary>
    internal static volatile bool AbortRequested;

    /// <summary>The generator's managed state.</summary>
    internal sealed class GeneratorState
    {
        public string LogFile, WorkDir, KonFile;
    }

    internal static CS7AdbGen* ConstructAdbGen(CS7AdbGen* generator, sbyte* logFile, sbyte* workDir, sbyte* konFile)
    {
        GeneratorState state = new GeneratorState
        {
            LogFile = logFile == null ? null : new string(logFile),
            WorkDir = workDir == null ? null : new string(workDir),
            KonFile = konFile == null ? null : new string(konFile),
        };
        generator->State = GCHandle.ToIntPtr(GCHandle.Alloc(state));
        generator->Log.Writer = IntPtr.Zero;
        if (!string.IsNullOrEmpty(state.LogFile))
        {
            try
            {
                StreamWriter writer = new StreamWriter(state.LogFile, true, Ansi);
                generator->Log.Writer = GCHandle.ToIntPtr(GCHandle.Alloc(writer));
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
        generator->ProgressOffset = 0;
        generator->ProgressScale = 1f;
        AbortRequested = false;
        activeGenerator = generator;
        return generator;
    }

    internal static GeneratorState GetState(CS7AdbGen* generator)
    {
        return generator == null || generator->State == IntPtr.Zero ? null : (GeneratorState)GCHandle.FromIntPtr(generator->State).Target;
    }

    /// <summary>Tears the generator down: closes its log and releases its state.</summary>
    internal static void TearDownAdbGenerator(CS7AdbGen* generator)
    {
        if (generator->Log.Writer != IntPtr.Zero)
        {
            GCHandle writer = GCHandle.FromIntPtr(generator->Log.Writer);
            ((TextWriter)writer.Target).Dispose();
            writer.Free();
            generator->Log.Writer = IntPtr.Zero;
        }
        if (generator->State != IntPtr.Zero)
            GCHandle.FromIntPtr(generator->State).Free();
        generator->State = IntPtr.Zero;
        if (activeGenerator == generator)
            activeGenerator = null;
    }

    internal static void AGL_CloseGenerator(CS7AdbGen* generator)
    {
        TearDownAdbGenerator(generator);
    }

    /// <summary>Writes a line to a log.</summary>
    internal static void WriteLogLine(ErrorState* log, sbyte* message)
    {
        if (log->Writer != IntPtr.Zero)
            ((TextWriter)GCHandle.FromIntPtr(log->Writer).Target).WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, new string(message));
    }

    /// <summary>Flushes a log.</summary>
    internal static void FlushLog(ErrorState* log)
    {
        if (log->Writer != IntPtr.Zero)
            ((TextWriter)GCHandle.FromIntPtr(log->Writer).Target).Flush();
    }

    static ushort uiLanguage;

    [DllImport("kernel32.dll", EntryPoint = "SetThreadUILanguage")]
    static extern ushort SetThreadUILanguageWin(ushort langId);

    /// <summary>Makes the module's texts follow the given language.</summary>
    internal static ushort SetThreadUILanguage(ushort langId)
    {
        uiLanguage = langId;
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            return SetThreadUILanguageWin(langId);
        try
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(langId);
        }
        catch (CultureNotFoundException)
        {
            // a custom culture (LCID 0x1000) keeps the thread's language
        }
        return langId;
    }

    /// <summary>The text of an AGLink error code.</summary>
    internal static string GetSoftNETErrorString(int errorCode)
    {
        switch (errorCode)
        {
            case AGL.AGL_SUCCESS: return "No error";
            case AGL.AGL_ERR_DEVICE_UNKNOWN: return "Unknown device";
            case AGL.AGL_ERR_DEVICE_NOT_OPEN: return "Device not open";
            case AGL.AGL_ERR_DEVICE_ALREADY_OPEN: return "Device already open";
            case AGL.AGL_ERR_LINE_NOT_DIALLED: return "Line not connected";
            case AGL.AGL_ERR_ADAPTER_NOT_INITIALISED: return "Adapter not initialised";
            case AGL.AGL_ERR_WRONG_STATE: return "Wrong state of the device";
            case AGL.AGL_ERR_CONNECTION_UNKNOWN: return "Unknown PLC connection";
            case AGL.AGL_ERR_HANDLE_UNKNOWN: return "Unknown handle";
            case AGL.AGL_ERR_NO_PARTNER: return "No PLC answers at this address";
            case AGL.AGL_ERR_AREA_NOT_FOUND: return "Area not present in the PLC";
            case AGL.AGL_ERR_PARAMETER: return "Wrong parameter";
            default: return string.Format("Error {0}", errorCode);
        }
    }

    /// <summary>Throws the error of an AGLink call (kind 0) or of the module.</summary>
    internal static void bqg(int kind, int errorCode)
    {
        throw new NativeModule.Exception(string.Format("{0} (0x{1})", GetSoftNETErrorString(errorCode), errorCode.ToString("X8")));
    }

    internal static void ThrowErrorCode(string message, int errorCode)
    {
        if (errorCode == int.MaxValue)
            throw new NativeModule.Exception(message);
        throw new NativeModule.Exception(string.Format("{0}: {1} (0x{2})", message, GetSoftNETErrorString(errorCode), errorCode.ToString("X8")));
    }

    // ---- S7 data types (the type number of a connection entry)
    internal static readonly string[] TypeNames = { "BOOL", "BYTE", "CHAR", "WORD", "INT", "DWORD", "DINT", "REAL", "S5TIME", "TIME", "DATE", "TIME_OF_DAY", "STRING" };
    static readonly IntPtr[] typeNameTexts = new IntPtr[TypeNames.Length + 1];

    /// <summary>The type number of an S7 type name (upper case), -1 for other types.</summary>
    internal static int GetTypeNr(string typeName)
    {
        return Array.IndexOf(TypeNames, (typeName ?? "").Trim().ToUpperInvariant());
    }

    /// <summary>The name of a type number as a module-owned text.</summary>
    internal static sbyte* GetTypeName(int type)
    {
        int index = type >= 0 && type < TypeNames.Length ? type : TypeNames.Length;
        lock (typeNameTexts)
        {
            if (typeNameTexts[index] == IntPtr.Zero)
                typeNameTexts[index] = Marshal.StringToHGlobalAnsi(index < TypeNames.Length ? TypeNames[index] : "");
            return (sbyte*)typeNameTexts[index];
        }
    }

    // ---- the module's string table (status texts of the generator)
    internal static readonly string[] ModuleStrings =
    {
        null,
        "Opening project {0}",
        "Reading symbols of {0}",
        "Reading hardware configuration {0}",
        "Reading data blocks",
        "Writing address book {0}",
        "Connecting to PLC {0}",
        "Reading data blocks of the PLC",
    };

    /// <summary>Loads a text of the module's string table; false for an unknown id.</summary>
    internal static bool LoadModuleString(CStringBuffer* str, uint id, int instance)
    {
        if (id == 0 || id >= ModuleStrings.Length)
            return false;
        Assign((StringData*)str, ModuleStrings[id]);
        return true;
    }

    // ---- symbol table
    internal static CSymTable* CreateSymTable()
    {
        CSymTable* table = (CSymTable*)@new((uint)sizeof(CSymTable));
        table->Entries = GCHandle.ToIntPtr(GCHandle.Alloc(new Dictionary<string, IntPtr>(StringComparer.Ordinal)));
        table->Count = 0;
        return table;
    }

    static Dictionary<string, IntPtr> Entries(CSymTable* table)
    {
        return (Dictionary<string, IntPtr>)GCHandle.FromIntPtr(table->Entries).Target;
    }

    /// <summary>Adds a symbol (a later one of the same name replaces it).</summary>
    internal static void CSymTable_AddItem(CSymTable* table, string name, string address, string comment, int type)
    {
        IntPtr n = Marshal.StringToHGlobalAnsi(name), a = Marshal.StringToHGlobalAnsi(address), c = Marshal.StringToHGlobalAnsi(comment ?? "");
        S_CONN* conn = (S_CONN*)@new(16u);
        InitConnection(conn, (sbyte*)n, (sbyte*)a, (sbyte*)c, type);
        Marshal.FreeHGlobal(n); Marshal.FreeHGlobal(a); Marshal.FreeHGlobal(c);
        Dictionary<string, IntPtr> entries = Entries(table);
        IntPtr old;
        if (entries.TryGetValue(name, out old))
            DestroyConnection((S_CONN*)old, 1u);
        entries[name] = (IntPtr)conn;
        table->Count = entries.Count;
    }

    /// <summary>Copies the symbol of that name into conn (whose strings must be empty or its own); 0 when absent.</summary>
    internal static int CSymTable_FindItem(CSymTable* table, sbyte* name, S_CONN* conn)
    {
        IntPtr entry;
        if (table == null || !Entries(table).TryGetValue(new string(name), out entry))
            return 0;
        CopyConnection(conn, (S_CONN*)entry);
        return 1;
    }

    internal static void FreeSymTable(CSymTable* table)
    {
        GCHandle handle = GCHandle.FromIntPtr(table->Entries);
        foreach (IntPtr entry in ((Dictionary<string, IntPtr>)handle.Target).Values)
            DestroyConnection((S_CONN*)entry, 1u);
        handle.Free();
        delete(table, (uint)sizeof(CSymTable));
    }

    // ---- PLC calls (AGLink)
    internal static int AGL_OpenDevice(int deviceNr) { return AGL.AGL_OpenDevice(deviceNr); }
    internal static int AGL_CloseDevice(int deviceNr) { return AGL.AGL_CloseDevice(deviceNr); }
    internal static int AGL_DialUp(int deviceNr, int sync, int userData) { return AGL.AGL_DialUp(deviceNr, sync, userData); }
    internal static int AGL_HangUp(int deviceNr, int sync, int userData) { return AGL.AGL_HangUp(deviceNr, sync, userData); }
    internal static int AGL_InitAdapter(int deviceNr, int sync, int userData) { return AGL.AGL_InitAdapter(deviceNr, sync, userData); }
    internal static int AGL_ExitAdapter(int deviceNr, int sync, int userData) { return AGL.AGL_ExitAdapter(deviceNr, sync, userData); }
    internal static int AGL_PLCConnect(int deviceNr, int plcNr, ref int connNr, int sync, int userData) { return AGL.AGL_PLCConnect(deviceNr, plcNr, ref connNr, sync, userData); }
    internal static int AGL_PLCDisconnect(int connNr, int sync, int userData) { return AGL.AGL_PLCDisconnect(connNr, sync, userData); }
    internal static int AGL_ReadMLFBNr(int connNr, out string mlfb, int sync, int userData) { return AGL.AGL_ReadMLFBNr(connNr, out mlfb, sync, userData); }
    internal static int AGL_Symbolic_FreeHandle(int handle) { return AGL.AGL_Symbolic_FreeHandle(handle); }

    /// <summary>Reads count bytes of a data block from offset into buffer; the AGLink result code.</summary>
    internal static int AGL_ReadDBBytes(int connNr, int dbNr, int offset, int count, byte* buffer)
    {
        aglink::tagDATA_RW40 entry = new aglink::tagDATA_RW40();
        entry.OpArea = (ushort)AGL.AGL_AREA_DB;
        entry.DBNr = (ushort)dbNr;
        entry.Offset = (ushort)offset;
        entry.OpAnz = (ushort)count;
        entry.Buffer = (int)(long)buffer;
        int result;
        int code = AGL.AGL_ReadMixEx(connNr, &entry, 1, out result, 1, 0);
        return code != AGL.AGL_SUCCESS ? code : entry.Result;
    }
}
