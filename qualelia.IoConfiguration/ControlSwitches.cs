using System;
using qualelia.IoConfiguration;

// Shared slots, switches and small helpers the I/O manager's controls set and read.

/// <summary>Export confirmation of unprotected profiles while the I/O manager is open (cleared when it closes).</summary>
public static class iocaec
{
    public static cytaRio.Shared.IConfirmExportWithoutProtection ioca;
}

/// <summary>Shared object of the I/O manager (disposed and cleared when the manager closes).</summary>
public static class iocaex
{
    public static object ioca;
}

/// <summary>Shared object of the I/O manager (disposed and cleared when the manager closes).</summary>
public static class iocaey
{
    public static object ioca;
}

/// <summary>Shared object of the I/O manager (disposed and cleared when the manager closes).</summary>
public static class iocafc
{
    public static object ioca;
}

/// <summary>Shared object of the I/O manager (disposed and cleared when the manager closes).</summary>
public static class iocafe
{
    public static object ioca;
}

/// <summary>Shared object of the I/O manager (disposed and cleared when the manager closes).</summary>
public static class iocaff
{
    public static object ioca;
}

/// <summary>Shared object of the I/O manager, cleared when the manager closes.</summary>
public static class iocagh
{
    public static object ioca;
}

/// <summary>The editor that picks the inputs of a PQU function (set by the PQU spectrum page; disposed when the manager closes).</summary>
public static class iocatv
{
    public static object ioca;
}

/// <summary>Shared object of the I/O manager (disposed and cleared when the manager closes).</summary>
public static class iocaub
{
    public static object ioca;
}

/// <summary>The editor provider of the PQU module pages (set before a module loads; disposed when the manager closes).</summary>
public static class iocauk
{
    public static object ioca;

    /// <summary>The provider (ioca) under the name the readable PQU sub-module pages set it by (SubModuleEditorHelper.EditHandler).</summary>
    public static object EditHandler { get { return ioca; } set { ioca = value; } }
}

/// <summary>Grids show addresses in decimal instead of hexadecimal (iocg; the "ShowGridDecimalAddress" setting).</summary>
public static class iocadv
{
    public static bool iocg;
}

/// <summary>How Melsec operands are shown and entered (ioca): set by the Melsec module page for the browser it opens.</summary>
public static class iocajv
{
    public static iocaju ioca = iocaju.Decimal;
}

/// <summary>
/// ioca: the module type whose modules keep their own Enabled state when the board they are on is
/// switched in or out of use (an empty slot holds nothing to acquire).
/// </summary>
public static class iocagi
{
    public const ModuleType ioca = ModuleType.Empty;
}

/// <summary>Byte order swaps (big endian / little endian) of the values the hex viewer shows.</summary>
public static class iocam
{
    public static short ioca(short value)
    {
        return (short)ioca((ushort)value);
    }

    public static ushort ioca(ushort value)
    {
        return (ushort)((value >> 8) | (value << 8));
    }

    public static int ioca(int value)
    {
        return (int)ioca((uint)value);
    }

    public static uint ioca(uint value)
    {
        return (value >> 24) | ((value >> 8) & 0xFF00) | ((value << 8) & 0xFF0000) | (value << 24);
    }

    public static float ioca(float value)
    {
        byte[] b = BitConverter.GetBytes(value);
        Array.Reverse(b);
        return BitConverter.ToSingle(b, 0);
    }
}

/// <summary>The name of an S7 symbol as the symbol tree shows it: without the quotes TIA puts around names.</summary>
public static class iocayu
{
    public static string ioca(string name)
    {
        return string.IsNullOrEmpty(name) ? "" : name.Replace("\"", "");
    }
}

/// <summary>Progress of reading the symbols of an address book: progress of max steps done.</summary>
public delegate void iocayt(int progress, int max);

/// <summary>An S7 address book known to the server: its name (ioca) and whether it comes from a TIA project (iocb).</summary>
public class iocayv
{
    public iocayv(string name, bool tia)
    {
        ioca = name ?? "";
        iocb = tia;
    }

    public string ioca { get; private set; }
    public bool iocb { get; private set; }

    public override string ToString()
    {
        return ioca;
    }
}
