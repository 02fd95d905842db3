/*
 * Exercises the driver layer against a plugged Board in two tests. The first test packs ident
 * blocks and a parameter page into an encrypted zip and feeds it through a FirmwareLoader subclass
 * chunk by chunk. It then reads the idents back two ways, checks the checksums of the page as
 * stored, and repeats the readback after a memory test. The second test writes two process-image
 * frames and reads timestamps and values back from raw link memory at fixed offsets.
 * Board.UnplugAll runs around each test, and each test plugs the board it needs.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BrateFenWrapper;
using ICSharpCode.SharpZipLib.Zip;
using qualelia.IoConfiguration;
using Xunit;

public class DriverJobsTests : IDisposable
{
    /// <summary>
    /// Address of the parameter page. It becomes the decimal prefix of the page's entry name, so a
    /// 4096-byte page is stored as "3145728_4096".
    /// </summary>
    private const int ParameterPage = 0x300000;
    /// <summary>
    /// Addresses are paired by index with Idents, and each becomes the prefix of a 128-byte entry;
    /// the second ident, for example, is stored as "128_128".
    /// </summary>
    private static readonly int[] IdentAddresses = { 0, 128, 2097152, 2097280, 1966080 };
    private static readonly string[] Idents = { "FOB-4I v2.17", "BOOT 1.05", "FPGA 3.2", "FPGA-BOOT 1.0", "PRODUCT 4711" };

    public DriverJobsTests()
    {
        Board.UnplugAll();
    }

    public void Dispose()
    {
        Board.UnplugAll();
    }

    /// <summary>A firmware file as FirmwareLoader reads it: an encrypted zip of "address_size" chunks.</summary>
    private static string MakeFirmwareFile(byte[] page)
    {
        MemoryStream zipped = new MemoryStream();
        using (ZipOutputStream zip = new ZipOutputStream(zipped))
        {
            // Keeps the MemoryStream open when the zip stream is disposed, because its Length is
            // read afterwards and a closed MemoryStream throws on Length.
            zip.IsStreamOwner = false;
            for (int i = 0; i < Idents.Length; i++)
                AddEntry(zip, IdentAddresses[i] + "_128", Encoding.ASCII.GetBytes(Idents[i].PadRight(128, '\0')));
            AddEntry(zip, ParameterPage + "_" + page.Length, page);
        }
        RijndaelManaged aes = new RijndaelManaged { KeySize = 256 };
        // The temp file is handed back to the caller, which deletes it when done.
        string file = Path.GetTempFileName();
        using (FileStream output = File.Create(file))
        using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(new byte[32], new byte[16]), CryptoStreamMode.Write))
            crypto.Write(zipped.ToArray(), 0, (int)zipped.Length);
        return file;
    }

    private static void AddEntry(ZipOutputStream zip, string name, byte[] data)
    {
        zip.PutNextEntry(new ZipEntry(name));
        zip.Write(data, 0, data.Length);
        zip.CloseEntry();
    }

    /// <summary>
    /// Reaches the loader's protected members. It sets useDirectAccess, unpacks the decrypted zip
    /// and executes each entry as a FirmwareChunk in zip order. It returns false at the first chunk
    /// that ExecuteChunk rejects.
    /// </summary>
    private class Loader : FirmwareLoader
    {
        public bool Load(string file, IoChannel channel, bool direct)
        {
            useDirectAccess = direct;
            using (FileStream input = File.OpenRead(file))
            using (ZipFile zip = new ZipFile(DecryptStream(input)))
            {
                foreach (ZipEntry entry in zip)
                {
                    FirmwareChunk chunk = new FirmwareChunk(entry);
                    using (Stream data = zip.GetInputStream(entry))
                        for (int read = 0; read < chunk.Size;)
                            read += data.Read(chunk.Data, read, chunk.Size - read);
                    if (!ExecuteChunk(channel, chunk))
                        return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Exposes BoardAccess's protected static checksum routines, so the test can run them on the
    /// page as it lies in channel memory.
    /// </summary>
    private unsafe class Checksums : BoardAccess
    {
        public Checksums() : base(null) { }
        public static ushort Xor(byte* page) { return ComputeXorChecksum(page); }
        public static ushort Sum(byte* page) { return ComputeSumChecksum(page); }
    }

    [Fact]
    public unsafe void FirmwareFileIsLoadedItsBlocksReadAndItsParameterPageChecksummed()
    {
        byte[] page = new byte[4096];
        for (int i = 0; i < page.Length; i++)
            page[i] = (byte)(i * 7 + 3);
        ushort xor = 0, sum = 0;
        // The expected checksums cover only the 16-bit words in [0, 0x200) and [0x2C4, 0xFFE]. The
        // words from 0x200 through 0x2C2 are left out, so those bytes cannot affect the result.
        for (int i = 0; i < 0x1000; i += 2)
        {
            if (i < 0x200 || (i >= 0x2C4 && i <= 0xFFE))
            {
                ushort word = BitConverter.ToUInt16(page, i);
                xor ^= word;
                sum += word;
            }
        }
        string file = MakeFirmwareFile(page);
        try
        {
            Board.Plug(new Board(0x1054));
            IoDriver driver = new IoDriver();
            PhysId link = new PhysId(PcInterfaceType.cPci, 0);
            IoChannel memory = driver.GetChannel(link, 1);

            Assert.True(new Loader().Load(file, memory, false));
            Assert.Equal(Idents, new FirmwareLoader().ReadBlocks(memory, 0x1054, false));
            Assert.Equal(Idents, new LegacyChecksumCalculator(driver).GetDeviceNames(link));

            // The page entry was loaded at ParameterPage within the channel's memory, so the
            // routines read it from that offset.
            byte* stored = (byte*)memory.GetAddress() + ParameterPage;
            // The routines' results are expected to equal the plain XOR and the plain sum of the
            // covered words, adjusted by these constants.
            Assert.Equal((ushort)(xor ^ 0xABCD), Checksums.Xor(stored));
            Assert.Equal((ushort)(sum + 0xDCBA), Checksums.Sum(stored));

            // Reading the idents again after RunMemoryTest checks that the memory test leaves the
            // loaded blocks as they were.
            FirmwareLoader.RunMemoryTest(memory, PcInterfaceType.cPci, false);
            Assert.Equal(Idents, new FirmwareLoader().ReadBlocks(memory, 0x1054, false));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public unsafe void ProcessImageWriterLaysOutTimestampAndValuesInTheLinkRing()
    {
        Board.Plug(new Board(0x1054));
        IoDriver driver = new IoDriver();
        ProcessImageWriter writer = new ProcessImageWriter(driver);
        PhysId id = new PhysId(PcInterfaceType.cPci, 0, 1, 2);

        // The first frame carries timestamp 1000. The second passes true and is read back as ints,
        // so 7f and 300f land as the integers 7 and 300.
        writer.WriteFloatValues(id, new[] { 1.5f, -2.25f }, 1000u, false);
        writer.WriteFloatValues(id, new[] { 7f, 300f }, 2000u, true);

        byte* memory = (byte*)driver.GetLinkMemory(1);
        Assert.Equal(8, *(ushort*)(memory + 2 * 2 + 29936));
        // Timestamps sit in 4-byte slots from 28800. The first frame's slot is (2*64+1)*4+28800 =
        // 29316, and the second frame's is the next slot, 29320.
        Assert.Equal(1000, *(int*)(memory + (2 * 64 + 1) * 4 + 28800));
        Assert.Equal(2000, *(int*)(memory + (2 * 64 + 2) * 4 + 28800));
        // The first frame's first value is at (2*2048+1)*4+32896 = 49284. Its second value is 256
        // bytes further on, and the second frame's values are 4 bytes after the first frame's.
        byte* first = memory + (2 * 2048 + 1) * 4 + 32896;
        Assert.Equal(1.5f, *(float*)first);
        Assert.Equal(-2.25f, *(float*)(first + 256));
        Assert.Equal(7, *(int*)(first + 4));
        Assert.Equal(300, *(int*)(first + 4 + 256));
        Assert.Equal(274688, writer.GetSignalOffset(1, 2, false));
    }
}
