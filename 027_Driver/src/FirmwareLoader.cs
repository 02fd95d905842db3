/*
 * Moves firmware and identification data between the program and I/O boards. FirmwareChunk
 * describes one block of data. ExecuteChunk, ExecuteTransfer and ExecuteCheck each send their call
 * to a Direct or a Mapped variant, chosen by useDirectAccess. Plx8311Eeprom writes and checks an
 * EEPROM one byte at a time through two configuration registers of one interface, and waits on a
 * busy bit before every register access. ReadBlocks reads five identification strings while
 * holding the shared static syncRoot. The remaining helpers parse INI text into section-qualified
 * keys, decrypt a Rijndael stream into memory, run a memory test chosen by board type, and pass
 * log messages to driverArgs when it is set.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Driver;

using ICSharpCode.SharpZipLib.Zip;

public partial class FirmwareLoader
{
    /// <summary>
    /// Holds one block of firmware: its target Address, its byte count in Size and its bytes in
    /// Data. SourceEntry and Suffix are filled only when the chunk is built from a zip entry.
    /// </summary>
    protected class FirmwareChunk
    {
        public int Address;

        public int Size;

        public string Suffix;

        public ZipEntry SourceEntry;

        public byte[] Data;

        public FirmwareChunk(int address, int size, byte[] data)
        {
            Address = address;
            Size = size;
            Data = data;
            Suffix = null;
        }

        /// <summary>
        /// Splits the entry name on '_'. The first part becomes Address, the last part becomes
        /// Size, and a third part, if there is one, becomes Suffix. For example "4096_main_512"
        /// gives Address 4096, Suffix "main" and Size 512, while "4096_512" leaves Suffix null.
        /// Data is allocated zeroed at Size bytes; the entry's contents are not read here.
        /// </summary>
        public FirmwareChunk(ZipEntry entry)
        {
            SourceEntry = entry;
            string[] parts;
            int size;
            parts = entry.Name.Split('_');
            Address = int.Parse(parts[0]);
            size = int.Parse(parts[parts.Length - 1]);
            Size = size;
            if (parts.Length > 2)
            {
                Suffix = parts[2];
            }
            else
            {
                Suffix = null;
            }
            Data = new byte[size];
        }
    }

    /// <summary>
    /// Reaches the EEPROM only through configuration registers 132 and 136 of one interface. Each
    /// WriteByte or ReadByte moves a single byte. The owner field is used only for logging.
    /// </summary>
    protected class Plx8311Eeprom
    {
        private FirmwareLoader owner;

        private IoDriver driver;

        private int interfaceNr;

        private PcInterfaceType interfaceType;

        public Plx8311Eeprom(FirmwareLoader loader, IoDriver ioDriver, PhysId id)
        {
            owner = loader;
            driver = ioDriver;
            interfaceType = id.InterfaceType;
            interfaceNr = id.InterfaceNr;
        }

        /// <summary>
        /// Writes length bytes, taken from data[offset] onward, to EEPROM addresses starting at 0.
        /// Before the bytes it sends 6 alone, then 1 and 0 as one command. After the bytes it sends
        /// 6, then 1 and 12. Each of these steps, and each byte write, is followed by a loop that
        /// sends 5 and reads a byte until bit 0 of that byte is clear. With length 0, only the
        /// leading and trailing sequences run.
        /// </summary>
        public void WriteData(byte[] data, int offset, int length)
        {
            int address;
            // Keeps only the bits of register 132 under mask 0xFFFFF004 and sets bit 2, before any
            // byte goes through register 136. VerifyData does the same.
            uint control = driver.ReadConfigRegister(interfaceType, (uint)interfaceNr, 132) & 0xFFFFF004u | 4u;
            driver.WriteConfigRegister(interfaceType, (uint)interfaceNr, 132, control);
            WriteByte(6u);
            EndCommand();
            WriteByte(1u);
            WriteByte(0u);
            EndCommand();
            uint status;
            do
            {
                WriteByte(5u);
                status = ReadByte();
                EndCommand();
            }
            while ((status & 1) != 0);
            address = 0;
            if (0 < length)
            {
                do
                {
                    WriteByte(6u);
                    EndCommand();
                    // Only bit 8 of the address reaches this byte, moved to bit 3. Addresses
                    // 0x00–0xFF give (0x40 >> 5) = 2, and addresses 0x100–0x1FF give (0x140 >> 5)
                    // = 10. The next WriteByte keeps only the low eight bits, so address bits
                    // above bit 8 are not sent.
                    WriteByte((uint)((address & 0x100 | 0x40) >> 5));
                    WriteByte((uint)address);
                    WriteByte(data[address + offset]);
                    EndCommand();
                    uint writeStatus;
                    do
                    {
                        WriteByte(5u);
                        writeStatus = ReadByte();
                        EndCommand();
                    }
                    while ((writeStatus & 1) != 0);
                    address++;
                }
                while (address < length);
            }
            WriteByte(6u);
            EndCommand();
            WriteByte(1u);
            WriteByte(12u);
            EndCommand();
            uint finalStatus;
            do
            {
                WriteByte(5u);
                finalStatus = ReadByte();
                EndCommand();
            }
            while ((finalStatus & 1) != 0);
        }

        /// <summary>
        /// Sends 3 and 0, then reads length bytes within one command, with no EndCommand between
        /// bytes. It compares each byte with expected[address]; unlike WriteData, no offset is
        /// applied. At the first mismatch it logs the address and both values in hex, ends the
        /// command and returns false. With length 0 it returns true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool VerifyData(byte[] expected, int length)
        {
            owner.LogInfo("Verifying PLX8311 EEPROM data", false);
            int address;
            byte value;
            uint control = driver.ReadConfigRegister(interfaceType, (uint)interfaceNr, 132) & 0xFFFFF004u | 4u;
            driver.WriteConfigRegister(interfaceType, (uint)interfaceNr, 132, control);
            WriteByte(3u);
            WriteByte(0u);
            address = 0;
            if (0 < length)
            {
                do
                {
                    value = (byte)ReadByte();
                    if (value != expected[address])
                    {
                        byte expectedValue = expected[address];
                        owner.LogError(string.Format("Verification failed at address 0x{0}. Read=0x{1} <-> Expected=0x{2}", address.ToString("X2"), value.ToString("X2"), expectedValue.ToString("X2")));
                        EndCommand();
                        return false;
                    }
                    address++;
                }
                while (address < length);
            }
            EndCommand();
            owner.LogInfo("PLX8311 EEPROM data OK", false);
            return true;
        }

        /// <summary>
        /// Reads register 136 up to 100 times in a row, with no delay, until bit 0x80000 is clear.
        /// It then returns the value with bit 31 cleared; if all 100 reads show the bit set, it
        /// throws. Every other helper begins from this value, so every register access waits here
        /// first.
        /// </summary>
        private uint ReadControl()
        {
            uint attempts = 0u;
            uint value;
            do
            {
                value = driver.ReadConfigRegister(interfaceType, (uint)interfaceNr, 136);
                if ((value & 0x80000) == 0)
                {
                    return value & 0x7FFFFFFF;
                }
                attempts++;
            }
            while (attempts < 100);
            throw new Exception("EEPROM Busy timeout!");
        }

        /// <summary>
        /// Clears bits 16 to 18 (mask 0xFFF8FFFF). The callers use this to separate one command
        /// from the next.
        /// </summary>
        private void EndCommand()
        {
            uint control = ReadControl() & 0xFFF8FFFFu;
            driver.WriteConfigRegister(interfaceType, (uint)interfaceNr, 136, control);
        }

        /// <summary>
        /// Sets bits 17 and 18 (0x60000) and writes the register. It then waits for the busy bit to
        /// clear and returns bits 8 to 15 of the register.
        /// </summary>
        private uint ReadByte()
        {
            uint control = ReadControl() | 0x60000u;
            driver.WriteConfigRegister(interfaceType, (uint)interfaceNr, 136, control);
            return ReadControl() >> 8 & 0xFF;
        }

        /// <summary>
        /// Replaces the low byte with value &amp; 0xFF and sets bits 16 and 18 (0x50000). All other
        /// bits keep their values from the last read.
        /// </summary>
        private void WriteByte(uint value)
        {
            uint control = ReadControl() & 0xffffff00u | (value & 0xFF) | 0x50000;
            driver.WriteConfigRegister(interfaceType, (uint)interfaceNr, 136, control);
        }
    }

    /// <summary>
    /// When this is null, LogError and LogInfo drop their messages.
    /// </summary>
    protected CFWArgs driverArgs;

    protected bool useDirectAccess;

    /// <summary>
    /// Static, so every FirmwareLoader shares one instance. The static constructor creates it, and
    /// ReadBlocks holds it while reading.
    /// </summary>
    protected static object syncRoot;

    /// <summary>
    /// A null channel returns null before the lock is taken. The first four strings come from
    /// baseOffset, +128, +0x200000 and +0x200080; the fifth always comes from 0x1E0000. With
    /// baseOffset 0x1D0000 the reads are at 0x1D0000, 0x1D0080, 0x3D0000, 0x3D0080 and 0x1E0000.
    /// </summary>
    public string[] ReadBlocks(IoChannel channel, short boardType, [MarshalAs(UnmanagedType.U1)] bool extendedLayout)
    {
        string[] blocks;
        int baseOffset;
        if (channel == null)
        {
            return null;
        }
        // Disposed in the finally block, so disposal happens even when a ReadIdentString call
        // throws.
        CLock lockHolder = new CLock(syncRoot);
        try
        {
            if (boardType != -319 && boardType != -2594 && boardType != -562 && boardType != -2370 && !extendedLayout)
            {
                baseOffset = 0;
            }
            else
            {
                baseOffset = 0x001D0000;
            }
            blocks = new string[5];
            blocks[0] = ReadIdentString(channel, baseOffset);
            blocks[1] = ReadIdentString(channel, baseOffset + 128);
            blocks[2] = ReadIdentString(channel, baseOffset + 2097152);
            blocks[3] = ReadIdentString(channel, baseOffset + 2097280);
            blocks[4] = ReadIdentString(channel, 1966080);
        }
        finally
        {
            ((IDisposable)lockHolder).Dispose();
        }
        return blocks;
    }

    /// <summary>
    /// Returns true only when the lower-cased manufacturer starts with one of three prefixes. A
    /// null info gives false, but a null Manufacturer throws from ToLower.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsSupportedMotherboard(MotherboardInfo info)
    {
        if (info == null)
        {
            return false;
        }
        string manufacturer = info.Manufacturer.ToLower();
        if (!manufacturer.StartsWith("supermicro") && !manufacturer.StartsWith("asustek") && !manufacturer.StartsWith("kontron"))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads ASCII lines until the first empty line or the end of the stream, and upper-cases each
    /// whole line, values included. A line starting with '[' sets the section to the text between
    /// its first and last characters. Any other line counts only if it has '=' after position 0.
    /// The key is the untrimmed text before that '=', prefixed by the section and a backslash; the
    /// value is trimmed. For example, "[Net]" then "Ip=10" gives NET\IP → "10". A repeated key
    /// makes Dictionary.Add throw.
    /// </summary>
    public static Dictionary<string, string> ParseIniFile(Stream stream)
    {
        string line;
        int separator;
        string key, section, value;
        TextReader reader;
        Dictionary<string, string> result = new Dictionary<string, string>();
        reader = new StreamReader(stream, Encoding.ASCII);
        line = reader.ReadLine();
        section = "";
        if (!string.IsNullOrEmpty(line))
        {
            do
            {
                line = line.ToUpper();
                if (line.StartsWith("["))
                {
                    section = line.Substring(1, line.Length - 2);
                }
                else
                {
                    separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        key = line.Remove(separator);
                        if (section.Length > 0)
                        {
                            key = section + "\\" + key;
                        }
                        if (separator < line.Length - 1)
                        {
                            value = line.Substring(separator + 1).Trim();
                        }
                        else
                        {
                            value = "";
                        }
                        result.Add(key, value);
                    }
                }
                line = reader.ReadLine();
            }
            while (!string.IsNullOrEmpty(line));
        }
        return result;
    }

    /// <summary>
    /// Only cPcIpcS, cPci and cPciS are handled; any other board type throws. cPcIpcS starts at 0
    /// for a full test and at 131072 otherwise, and passes fullTest on. cPci and cPciS share one
    /// call, which starts at 0 and passes false.
    /// </summary>
    public static void RunMemoryTest(IoChannel channel, PcInterfaceType boardType, [MarshalAs(UnmanagedType.U1)] bool fullTest)
    {
        if (boardType == PcInterfaceType.cPcIpcS)
        {
            int offset;
            if (!fullTest)
            {
                offset = 131072;
            }
            else
            {
                offset = 0;
            }
            int startOffset = offset;
            TestMemoryRange(channel, 131072, 8, startOffset, 1048576, fullTest);
        }
        else
        {
            switch (boardType)
            {
            case PcInterfaceType.cPci:
                break;
            case PcInterfaceType.cPciS:
                break;
            default:
                throw new Exception("Memory test not implemented on this board type");
            }
            TestMemoryRange(channel, 2097152, 1, 0, 2097152, false);
        }
    }

    protected void LogError(string message)
    {
        CFWArgs args = driverArgs;
        if (args != null)
        {
            args.LogError(message);
        }
    }

    protected void LogInfo(string message, [MarshalAs(UnmanagedType.U1)] bool important)
    {
        CFWArgs args = driverArgs;
        if (args != null)
        {
            args.LogInfo(message, important);
        }
    }

    /// <summary>
    /// Returns 0x1D0000 for board types -319, -2594, -562 and -2370, or when extendedLayout is set,
    /// and 0 otherwise. This is the same base offset that ReadBlocks computes.
    /// </summary>
    protected int GetConfigFlags(short boardType, [MarshalAs(UnmanagedType.U1)] bool extendedLayout)
    {
        if (boardType != -319 && boardType != -2594 && boardType != -562 && boardType != -2370 && !extendedLayout)
        {
            return 0;
        }
        return 0x001D0000;
    }

    /// <summary>
    /// ExecuteCheck, ExecuteTransfer and ExecuteChunk all choose their variant by useDirectAccess
    /// and return its result unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    protected bool ExecuteCheck(IoChannel channel, int address)
    {
        bool result;
        if (useDirectAccess)
        {
            result = ExecuteCheckDirect(channel, address);
        }
        else
        {
            result = ExecuteCheckMapped(channel, address);
        }
        return result;
    }

    protected int ExecuteTransfer(IoChannel channel, int address, byte[] buffer, int offset, int length)
    {
        int result;
        if (useDirectAccess)
        {
            result = ExecuteTransferDirect(channel, address, buffer, offset, length);
        }
        else
        {
            result = ExecuteTransferMapped(channel, address, buffer, offset, length);
        }
        return result;
    }

    /// <summary>
    /// Stops as soon as the remaining bits are zero, then shifts left by the number of positions
    /// not yet processed. For 6 (00000110), reversed goes 0, 1, 3 while shift goes 7, 6, 5, giving
    /// 3 &lt;&lt; 5 = 0x60 (01100000). An input of 1 gives 0x80, and 0 gives 0.
    /// </summary>
    protected byte ReverseBits(byte value)
    {
        int shift;
        byte reversed = (byte)(value & 1);
        shift = 7;
        value = (byte)((uint)value >> 1);
        if (value != 0)
        {
            do
            {
                reversed = (byte)((uint)((reversed << 1) | (value & 1)));
                shift--;
                value = (byte)((uint)value >> 1);
            }
            while (value != 0);
        }
        return (byte)(reversed << shift);
    }

    /// <summary>
    /// Returns "" when the key is missing. A key stored with a null value returns null.
    /// </summary>
    protected string GetValueOrEmpty(Dictionary<string, string> values, string key)
    {
        string value = "";
        if (!values.TryGetValue(key, out value))
        {
            return "";
        }
        return value;
    }

    static FirmwareLoader()
    {
        syncRoot = new object();
    }

    /// <summary>
    /// Decrypts the whole input with Rijndael using a 256-bit key and the algorithm's default mode
    /// and padding. It copies the plaintext in 64 KiB reads into a MemoryStream, then rewinds that
    /// stream to 0 for the caller. The input must support Length, which sets the initial capacity.
    /// </summary>
    protected Stream DecryptStream(Stream input)
    {
        SymmetricAlgorithm algorithm = new RijndaelManaged();
        algorithm.KeySize = 256;
        // placeholder: the real 32-byte firmware key goes here
        byte[] key = new byte[32];
        // placeholder: the real 16-byte initialization vector goes here
        byte[] iv = new byte[16];
        ICryptoTransform decryptor = algorithm.CreateDecryptor(key, iv);
        CryptoStream cryptoStream = new CryptoStream(input, decryptor, CryptoStreamMode.Read);
        byte[] buffer = new byte[65536];
        MemoryStream output = new MemoryStream((int)input.Length);
        BinaryReader reader = new BinaryReader(cryptoStream);
        int count = reader.Read(buffer, 0, buffer.Length);
        if (count > 0)
        {
            do
            {
                output.Write(buffer, 0, count);
                count = reader.Read(buffer, 0, buffer.Length);
            }
            while (count > 0);
        }
        output.Seek(0L, SeekOrigin.Begin);
        return output;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    protected bool ExecuteChunk(IoChannel channel, FirmwareChunk chunk)
    {
        bool result;
        if (useDirectAccess)
        {
            result = ExecuteChunkDirect(channel, chunk);
        }
        else
        {
            result = ExecuteChunkMapped(channel, chunk);
        }
        return result;
    }
}
