/*
 * Loads firmware onto PCLink boards through a bank-switched memory window and port handshakes,
 * lists per-link firmware information for configured interfaces, writes board registers, and wraps
 * native memory in disposable holders. A load runs through the protected LoadFirmware overload. It
 * logs into a StringBuilder that is copied to LastLog on every exit. While the load runs, the
 * board's ChannelFlags entry stays false, and it is set true only after the board reports that it
 * is running. After a successful load, the args overload stores the file name in the "PCLink_FW"
 * setting and writes the drop values into board memory. FirmwareEnumerator derives the link count
 * from the driver's current config and reads each link under a static lock shared by all
 * instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using qualelia.IoConfiguration;
using qualelia.Utility;

#pragma warning disable 618

public class LinkRegisterWriter : IoWriterBase
{
    protected IoDriver ioDriver;

    public LinkRegisterWriter(IoDriver driver)
    {
        ioDriver = driver;
    }

    /// <summary>
    /// Only InterfaceNr of id reaches the driver, so the link number and interface type make no
    /// difference here.
    /// </summary>
    public virtual void WriteRegister(qualelia.IoConfiguration.PhysId id, int register, int value)
    {
        ioDriver.iord(id.InterfaceNr, register, value);
    }

    public virtual unsafe void WriteBoardConfig(qualelia.IoConfiguration.PhysId id, int register, int address, int speed, int mode)
    {
        byte* regs = ioDriver.drval(id.InterfaceNr);
        // Nothing is written when drval returns null or when register matches neither handled
        // code.
        if (regs != null)
        {
            // Otherwise, register 21861 with address below 256 replaces bits 16–17 of the int at
            // offset 8 with the low two bits of mode (196608 is 3 << 16) and keeps all other bits.
            // For example, mode 2 sets bit 17 and clears bit 16.
            if (register == 21878)
            {
                // Byte 13 keeps its upper five bits and is ORed with speed + 3, so speed 2 gives
                // low bits 5. Byte 12 gets its low two bits from mode and keeps the rest, so 0xF0
                // with mode 1 becomes 0xF1.
                if (address < 1024)
                {
                    *(sbyte*)((nint)regs + 13) = (sbyte)(*(byte*)((nint)regs + 13) & 248 | speed + 3);
                    *(sbyte*)((nint)regs + 12) = (sbyte)((*(byte*)((nint)regs + 12) ^ mode) & 3 ^ *(byte*)((nint)regs + 12));
                }
            }
            else if (register == 21861 && address < 256)
            {
                *(int*)((nint)regs + 8) = *(int*)((nint)regs + 8) ^ (mode << 16 ^ *(int*)((nint)regs + 8)) & 196608;
            }
        }
    }
}
namespace qualelia.Driver
{
    /// <summary>
    /// The drop values are written to board memory only after a successful load through the args
    /// overload.
    /// </summary>
    [Serializable]
    public class CPcLinkFWArgs
    {
        public int BoardNr;

        public string Firmware;

        public int DropNr;

        public int DropDepth;

        public CPcLinkFWArgs(int boardNr, string fw, int dropNr, int dropDepth)
        {
            BoardNr = boardNr;
            Firmware = fw;
            DropNr = dropNr;
            DropDepth = dropDepth;
        }
    }
}

#pragma warning disable 618
public class PcLinkFirmwareLoader
{
    protected StringBuilder Log;

    /// <summary>
    /// Holds the text of the latest load attempt, including failed ones. LogText and the args
    /// overload return it.
    /// </summary>
    protected string LastLog;

    public PcLinkFirmwareLoader()
    {
        Log = new StringBuilder();
        LastLog = "";
    }

    /// <summary>
    /// Steps in order: map the board memory, open the file under the PcLink folder, zero the port
    /// registers, check the JTAG id, test bank switching, copy the file through the 16 KB window,
    /// clear the message area, boot the board, wait for the ready byte from the board, and enable
    /// word access.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    protected unsafe bool LoadFirmware(int boardNr, IoDriver driver, string firmware)
    {
        Log = new StringBuilder();
        FileStream file = null;
        try
        {
            Log.Append(string.Format("\r\nLoading firmware on PCLink board {0}\r\n", boardNr.ToString()));
            // The header line is already in Log when this check rejects a board number, but no
            // error line is added.
            if (boardNr > 4)
            {
                return false;
            }
            byte* boardMemory = (byte*)driver.drvar(boardNr);
            if (boardMemory == null)
            {
                driver.ChannelFlags[boardNr] = false;
                LogError("PcLink memory not available, check hardware!!");
                return false;
            }
            string absolutePath = CPath.GetAbsolutePath("PcLink\\" + firmware);
            LogMessage("Attempting to open file " + absolutePath);
            file = File.Open(absolutePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            LogMessage("File was opened successfully");
            // The flag stays false for the whole load and only becomes true once the board reports
            // ready.
            driver.ChannelFlags[boardNr] = false;
            ushort port = (ushort)boardNr;
            driver.WritePort(port, 0, 0);
            driver.WritePort(port, 2, 0);
            driver.WritePort(port, 1, 0);
            // Register 3 must read 224 after registers 0, 2 and 1 are zeroed, or the board is
            // treated as absent.
            if (driver.ReadPort(port, 3) != 224)
            {
                LogError("PcLink not found: JTAG port not found!!");
                return false;
            }
            LogMessage("PCI Card detected by JTAG....");
            // 243 is written with bank 128 selected and 165 with bank 129. Reading 243 back after
            // reselecting 128 shows that the two selections reach different memory behind the same
            // window. Reading 165 would mean the bank bit had no effect.
            byte bank = 128;
            driver.WritePort(port, 1, bank);
            *boardMemory = 243;
            driver.WritePort(port, 1, (byte)(bank | 1));
            *boardMemory = 165;
            driver.WritePort(port, 1, bank);
            if (*boardMemory != 243)
            {
                LogError("Bad Port and/or Memory address , bank switching failed");
                driver.WritePort(port, 1, 0);
                return false;
            }
            driver.WritePort(port, 0, 0);
            byte* target = boardMemory;
            LogMessage("Copying module ....");
            int data;
            // Bytes fill the 16384-byte window in order, and the pointer wraps to its start after
            // bank 129 is selected. For example, a 20000-byte file sends 16384 bytes through bank
            // 128 and 3616 through bank 129.
            while ((data = file.ReadByte()) != -1)
            {
                *target = (byte)data;
                target++;
                if (target == boardMemory + 16384)
                {
                    target = boardMemory;
                    driver.WritePort(port, 1, (byte)(bank | 1));
                    Module1.drvfr(100u);
                }
            }
            LogMessage("Verifying module ....");
            // The file is rewound and bank 128 reselected, so the same bytes go through the window
            // again in the same order.
            file.Seek(0L, SeekOrigin.Begin);
            driver.WritePort(port, 1, bank);
            target = boardMemory;
            while ((data = file.ReadByte()) != -1)
            {
                *target = (byte)data;
                target++;
                if (target == boardMemory + 16384)
                {
                    target = boardMemory;
                    driver.WritePort(port, 1, (byte)(bank | 1));
                    Module1.drvfr(100u);
                }
            }
            file.Close();
            file = null;
            // The area starts at 15872, so its 256 data bytes and the index bytes at 256–259 end
            // at 16132, inside the window. Bytes 256 and 257 serve as the read and write indices
            // of a byte ring, and zeroing them empties the ring before boot.
            byte* ramWindow = boardMemory + 15872;
            ramWindow[257] = 0;
            ramWindow[256] = 0;
            ramWindow[259] = 0;
            ramWindow[258] = 0;
            for (int i = 0; i < 256; i++)
            {
                ramWindow[i] = 0;
            }
            Module1.drvfr(500u);
            driver.WritePort(port, 0, 128);
            Module1.drvfr(1000u);
            driver.WritePort(port, 0, 129);
            byte status = 0;
            // The counter is decremented before each read, so at most 99 reads of register 0
            // happen, 200 apart. If none of them returns 128, the loop exits with timeout at 0 and
            // the load fails.
            int timeout = 100;
            while (status != 128)
            {
                timeout--;
                if (timeout == 0)
                {
                    break;
                }
                status = driver.ReadPort(port, 0);
                Module1.drvfr(200u);
            }
            if (timeout == 0)
            {
                LogError("Boot Code Timed out, Application Program Did Not Run!");
                driver.WritePort(port, 0, 0);
                driver.WritePort(port, 1, 0);
                return false;
            }
            driver.WritePort(port, 2, 0);
            driver.WritePort(port, 1, (byte)(bank | 3));
            Module1.drvfr(100u);
            // A byte is taken when the read index differs from the write index. The read index
            // then advances and wraps at 256 because it is a byte. Only empty polls count down the
            // 200 tries, so a board that keeps posting other values keeps the loop going until 27
            // arrives.
            timeout = 200;
            while (status != 27)
            {
                if (timeout == 0)
                {
                    LogError("Application Program Did Not Run!");
                    driver.WritePort(port, 1, 0);
                    driver.WritePort(port, 0, 0);
                    return false;
                }
                byte readIndex = ramWindow[256];
                if (readIndex != ramWindow[257])
                {
                    status = ramWindow[readIndex];
                    ramWindow[256] = (byte)(readIndex + 1);
                }
                else
                {
                    Module1.drvfr(10u);
                    timeout--;
                }
            }
            LogMessage("Installation S U C C E S S F U L L !!");
            LogMessage("--------------------------------------");
            // Selecting bank 130 and writing 208 to register 0 is the last step before the channel
            // is marked usable.
            driver.WritePort(port, 1, (byte)(bank | 2));
            driver.WritePort(port, 0, 208);
            LogMessage("Word Access Enabled");
            driver.ChannelFlags[boardNr] = true;
            Module1.drvfr(500u);
            return true;
        }
        catch (Exception ex)
        {
            // Any exception, such as a missing file, clears the flag and logs the message, then
            // falls through to return false.
            driver.ChannelFlags[boardNr] = false;
            Log.AppendFormat("**** ERROR : {0}\r\n", ex.Message);
        }
        finally
        {
            // This runs on every return, so LastLog also covers early failures. The file is closed
            // here if an early return or exception left it open.
            LastLog = Log.ToString();
            if (file != null)
            {
                file.Close();
            }
        }
        GC.KeepAlive(this);
        return false;
    }

    /// <summary>
    /// The stored setting lets the board-number overload reload the same file later. DropDepth goes
    /// as a short to offset 40 and DropNr to offset 24. The log is returned whether or not the load
    /// succeeded.
    /// </summary>
    public unsafe string LoadFirmware(qualelia.Driver.CPcLinkFWArgs args, IoDriver driver)
    {
        if (LoadFirmware(args.BoardNr, driver, args.Firmware))
        {
            IoDriver.FindSetting("PCLink_FW" + args.BoardNr).iocc = args.Firmware;
            BoardRegisters* registers = (BoardRegisters*)driver.drvar(args.BoardNr);
            if (registers != null)
            {
                *(short*)((byte*)registers + 40) = (short)args.DropDepth;
                *(short*)((byte*)registers + 24) = (short)args.DropNr;
            }
        }
        return LastLog;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool LoadFirmware(int boardNr, IoDriver driver)
    {
        string firmware = IoDriver.FindSetting("PCLink_FW" + boardNr).iocc;
        return LoadFirmware(boardNr, driver, firmware);
    }

    public string LogText => LastLog;

    /// <summary>
    /// The unsigned cast rejects negatives, so only boards 0–3 pass. Bit 4 of register 0 is cleared
    /// and then set 20 times, 500 apart, before the original value is restored. For example, an
    /// original 0x05 alternates between 0x05 and 0x15.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool PulseReset(int boardNr, IoDriver driver)
    {
        if ((uint)boardNr <= 3u)
        {
            if (driver.drvar(boardNr) == null)
            {
                return false;
            }
            ushort port = (ushort)boardNr;
            uint pulses = 20u;
            byte original = driver.ReadPort(port, 0);
            byte control = original;
            do
            {
                control = (byte)(control & 239);
                driver.WritePort(port, 0, control);
                Module1.drvfr(500u);
                control = (byte)(control | 16);
                driver.WritePort(port, 0, control);
                Module1.drvfr(500u);
                pulses--;
            }
            while (pulses > 0);
            driver.WritePort(port, 0, original);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lines are stamped HH:mm:ss.fff and end in CRLF. They go into the current Log, which each
    /// load replaces.
    /// </summary>
    protected void LogError(string message)
    {
        DateTime now = DateTime.Now;
        Log.AppendFormat("{0} : **** ERROR ***** : {1}\r\n", now.ToString("HH:mm:ss.fff"), message);
    }

    protected void LogMessage(string message)
    {
        DateTime now = DateTime.Now;
        Log.AppendFormat("{0} : {1}\r\n", now.ToString("HH:mm:ss.fff"), message);
    }
}



namespace qualelia.Driver
{
    [Serializable]
    public class CPrmFWInfo
    {
        public int CpuNr;

        public string Bootstrap;

        public string Firmware;

        public string Type;

        public string LoadInfo;

        public bool Valid;

        public CPrmFWInfo()
        {
            CpuNr = 0;
            Bootstrap = "";
            Firmware = "";
            Type = "";
            LoadInfo = "";
            Valid = false;
        }

        /// <summary>
        /// Returns the first three characters. FwVersion returns everything after index 3, so
        /// "ABC_1.2" gives "ABC" and "1.2", and a four-character name gives "".
        /// </summary>
        public string Target
        {
            get
            {
                if (!string.IsNullOrEmpty(Firmware) && Firmware.Length >= 3)
                {
                    return Firmware.Substring(0, 3);
                }
                return "";
            }
        }

        public string FwVersion
        {
            get
            {
                if (!string.IsNullOrEmpty(Firmware) && Firmware.Length >= 4)
                {
                    return Firmware.Substring(4);
                }
                return "";
            }
        }
    }
}


#pragma warning disable 618
public partial class FirmwareEnumerator
{
    protected qualelia.Driver.CFWArgs Args;

    protected IoDriver Handle;

    /// <summary>
    /// Created once in the static constructor and shared by every instance, so per-link reads are
    /// serialized across all enumerators.
    /// </summary>
    protected static object LockObject;

    public FirmwareEnumerator(IoDriver driver, qualelia.Driver.CFWArgs args)
    {
        Args = args;
        Handle = driver;
    }

    /// <summary>
    /// Returns null when there is no driver or no configured link. Links for which lx returns null
    /// are left out, so the list can hold fewer entries than count.
    /// </summary>
    public List<qualelia.Driver.CPrmFWInfo> GetFirmwareInfos(qualelia.IoConfiguration.PhysId id)
    {
        if (Handle == null)
        {
            return null;
        }
        int count = GetLinkCount(id);
        if (count == 0)
        {
            return null;
        }
        using (new CLock(LockObject))
        {
            List<qualelia.Driver.CPrmFWInfo> list = new List<qualelia.Driver.CPrmFWInfo>(count);
            for (int i = 0; i < count; i++)
            {
                PhysId linkId = id;
                linkId.LinkNr = i;
                qualelia.Driver.CPrmFWInfo info = lx(linkId);
                if (info != null)
                {
                    list.Add(info);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Only the configured link count is checked; the board itself is not queried.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool HasFirmware(qualelia.IoConfiguration.PhysId id)
    {
        if (GetLinkCount(id) > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// No action is taken for interface types that GetLinkPointer does not map, because they yield
    /// null.
    /// </summary>
    public unsafe void ResetLink(qualelia.IoConfiguration.PhysId id)
    {
        LinkControlBlock* block = (LinkControlBlock*)GetLinkPointer(id);
        if (block != null)
        {
            drva(block, GetLinkOffset(id), false);
        }
    }

    /// <summary>
    /// Messages are dropped when Args is null, and the same holds for LogInfo.
    /// </summary>
    public void LogError(string message)
    {
        qualelia.Driver.CFWArgs args = Args;
        if (args != null)
        {
            args.LogError(message);
        }
    }

    public void LogInfo(string message, [MarshalAs(UnmanagedType.U1)] bool important)
    {
        qualelia.Driver.CFWArgs args = Args;
        if (args != null)
        {
            args.LogInfo(message, important);
        }
    }

    /// <summary>
    /// InterfaceType 1 indexes drvaf with InterfaceNr * 4 + LinkNr, so interface 2, link 1 gives 9.
    /// Type 2 indexes drvah with InterfaceNr * 2 + LinkNr. Types 7 and 8 use InterfaceNr + LinkNr.
    /// Any other type yields null.
    /// </summary>
    protected unsafe void* GetLinkPointer(qualelia.IoConfiguration.PhysId id)
    {
        switch ((int)id.InterfaceType - 1)
        {
            case 0:
                {
                    int interfaceNr = id.InterfaceNr * 4;
                    return (void*)Handle.drvaf(id.LinkNr + interfaceNr);
                }
            case 1:
                {
                    int interfaceNr = id.InterfaceNr * 2;
                    return (void*)Handle.drvah(id.LinkNr + interfaceNr);
                }
            case 6:
                return (void*)Handle.GetSecondaryPortRegisters(id.InterfaceNr + id.LinkNr);
            case 7:
                return (void*)Handle.GetPrimaryPortRegisters(id.InterfaceNr + id.LinkNr);
        }
        return null;
    }

    /// <summary>
    /// Type 1 takes the low three bits of its iocf entry, giving 0–7. Type 2 gives 2 when bit 1 of
    /// its iock entry is set and 1 otherwise. Types 7 and 8 give 1. A missing config or any other
    /// type gives 0.
    /// </summary>
    protected int GetLinkCount(qualelia.IoConfiguration.PhysId id)
    {
        ChannelConfig config = Handle.GetCurrentConfig();
        if (config == null)
        {
            return 0;
        }
        switch ((int)id.InterfaceType - 1)
        {
            case 0:
                return (byte)(config.iocf[id.InterfaceNr] & 7);
            case 1:
                if ((config.iock[id.InterfaceNr] & 2) == 0)
                {
                    return 1;
                }
                return 2;
            case 6:
                return 1;
            case 7:
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// The offset is InterfaceNr plus a base of 24, 32, 46 or 36 by type, so type 2, interface 1
    /// gives 33. Unmapped types give 0.
    /// </summary>
    protected int GetLinkOffset(qualelia.IoConfiguration.PhysId id)
    {
        switch ((int)id.InterfaceType - 1)
        {
            case 0:
                return id.InterfaceNr + 24;
            case 1:
                return id.InterfaceNr + 32;
            case 6:
                return id.InterfaceNr + 46;
            case 7:
                return id.InterfaceNr + 36;
        }
        return 0;
    }

    static FirmwareEnumerator()
    {
        LockObject = new object();
    }
}


internal class FlagBase
{
    public FlagBase()
    {
    }

    /// <summary>
    /// This static field is shared by all subclasses; nothing shown reads it.
    /// </summary>
    public static bool Enabled = true;
}


internal class NativeBufferHolder : FlagBase, IDisposable
{
    private unsafe sbyte* buffer;

    private unsafe void Free()
    {
        Module1.drvgn(buffer);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Both branches pass buffer to drvgn.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            Module1.drvgn(buffer);
            GC.KeepAlive(this);
            return;
        }
        Free();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}


internal class HGlobalString : FlagBase, IDisposable
{
    private IntPtr handle;

    /// <summary>
    /// The text is copied as null-terminated UTF-16 into unmanaged memory, and the pointer is
    /// placed in *target. It stays valid until Dispose releases it with FreeHGlobal.
    /// </summary>
    public unsafe HGlobalString(ushort** target, string text)
    {
        IntPtr memory = Marshal.StringToHGlobalUni(text);
        handle = memory;
        *target = (ushort*)handle.ToPointer();
    }

    private void Free()
    {
        if (handle != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(handle);
        }
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            Free();
            return;
        }
        Free();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}


internal class DisposableList : IDisposable
{
    internal readonly LinkedList<object> Items = new LinkedList<object>();

    /// <summary>
    /// Items are disposed in insertion order. Entries that are null or not IDisposable are skipped,
    /// and none are removed from the list.
    /// </summary>
    private void DisposeItems()
    {
        LinkedList<object>.Enumerator enumerator = Items.GetEnumerator();
        while (enumerator.MoveNext())
        {
            (enumerator.Current as IDisposable)?.Dispose();
        }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            DisposeItems();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public class Marker
    {
    }
}


/// <summary>
/// An 8-byte opaque value. Assign does nothing for a null target, while Destroy forwards its
/// pointer to drvgr unchecked.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeValue
{
    [SpecialName]
    public static unsafe void Assign(NativeValue* target, NativeValue* source)
    {
        if (target != null)
        {
            Module1.drvgq(target, source);
        }
    }

    [SpecialName]
    public static unsafe void Destroy(NativeValue* value)
    {
        Module1.drvgr(value);
    }
}

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
internal class AssemblyTagAttribute : System.Attribute
{
    /// <summary>
    /// The value argument is ignored. The attribute may appear several times on an assembly.
    /// </summary>
    public AssemblyTagAttribute(string value)
    {

    }
}


[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
internal class AssemblyNoteAttribute : System.Attribute
{
    public AssemblyNoteAttribute(string value)
    {

    }
}

namespace b
{
    /// <summary>
    /// Exposes the three base constructors, with the serialization one kept protected.
    /// </summary>
    [Serializable]
    internal class Exception : System.Exception
    {
        protected Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public Exception(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        public Exception(string message)
            : base(message)
        {
        }
    }
}
