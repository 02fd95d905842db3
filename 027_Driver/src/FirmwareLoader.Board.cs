using System;
using System.Text;
using qualelia.IoConfiguration;

// Board memory access of the firmware loader: identity strings, the memory test and the transfer and
// check of firmware chunks, either through the region's mapped pointer (direct) or its read/write calls.
public partial class FirmwareLoader
{
    private const int IdentLength = 128;

    /// <summary>ASCII text of a 128-byte identity block, ending at the first 0 or 0xFF (erased flash).</summary>
    protected unsafe string ReadIdentString(IoChannel channel, int offset)
    {
        byte[] block = new byte[IdentLength];
        fixed (byte* buffer = block)
            channel.ReadBytes((uint)offset, buffer, IdentLength);
        int length = 0;
        while (length < IdentLength && block[length] != 0 && block[length] != 0xFF)
            length++;
        return Encoding.ASCII.GetString(block, 0, length).Trim();
    }

    /// <summary>
    /// Tests at most blockCount blocks of blockSize bytes from startOffset up to length: each block is
    /// written with an address pattern (and, for a full test, its inverse), read back and restored.
    /// </summary>
    protected static unsafe void TestMemoryRange(IoChannel channel, int blockSize, int blockCount, int startOffset, int length, bool fullTest)
    {
        uint[] saved = new uint[blockSize / 4];
        uint[] data = new uint[blockSize / 4];
        int tested = 0;
        for (int offset = startOffset; offset < length && tested < blockCount; offset += blockSize, tested++)
        {
            fixed (uint* savedPtr = saved)
            fixed (uint* dataPtr = data)
            {
                channel.ReadBytes((uint)offset, savedPtr, (uint)blockSize);
                try
                {
                    for (int pass = 0; pass < (fullTest ? 2 : 1); pass++)
                    {
                        uint invert = pass == 0 ? 0u : 0xFFFFFFFFu;
                        for (int i = 0; i < data.Length; i++)
                            data[i] = ((uint)(offset + i * 4) ^ 0x55AA55AAu) ^ invert;
                        channel.WriteBytes((uint)offset, dataPtr, (uint)blockSize);
                        Array.Clear(data, 0, data.Length);
                        channel.ReadBytes((uint)offset, dataPtr, (uint)blockSize);
                        for (int i = 0; i < data.Length; i++)
                        {
                            if (data[i] != (((uint)(offset + i * 4) ^ 0x55AA55AAu) ^ invert))
                                throw new Exception(string.Format("Memory test failed at 0x{0}", (offset + i * 4).ToString("X8")));
                        }
                    }
                }
                finally
                {
                    channel.WriteBytes((uint)offset, savedPtr, (uint)blockSize);
                }
            }
        }
    }

    private static bool InRange(IoChannel channel, int address, int length)
    {
        return address >= 0 && length >= 0 && (long)address + length <= channel.iocb;
    }

    /// <summary>Checks that the board memory answers at address: a word written inverted reads back so.</summary>
    protected unsafe bool ExecuteCheckDirect(IoChannel channel, int address)
    {
        byte* memory = (byte*)channel.GetAddress();
        if (memory == null || !InRange(channel, address, 4))
            return false;
        uint* word = (uint*)(memory + address);
        uint original = *word;
        *word = ~original;
        bool ok = *word == ~original;
        *word = original;
        return ok;
    }

    protected unsafe bool ExecuteCheckMapped(IoChannel channel, int address)
    {
        if (!InRange(channel, address, 4))
            return false;
        uint original, value;
        channel.ReadBytes((uint)address, &original, 4);
        value = ~original;
        channel.WriteBytes((uint)address, &value, 4);
        value = 0;
        channel.ReadBytes((uint)address, &value, 4);
        channel.WriteBytes((uint)address, &original, 4);
        return value == ~original;
    }

    /// <summary>Copies length bytes of buffer from offset to the board at address; returns the count written.</summary>
    protected unsafe int ExecuteTransferDirect(IoChannel channel, int address, byte[] buffer, int offset, int length)
    {
        byte* memory = (byte*)channel.GetAddress();
        if (memory == null || !InRange(channel, address, length))
            return 0;
        for (int i = 0; i < length; i++)
            memory[address + i] = buffer[offset + i];
        return length;
    }

    protected unsafe int ExecuteTransferMapped(IoChannel channel, int address, byte[] buffer, int offset, int length)
    {
        if (!InRange(channel, address, length) || length == 0)
            return 0;
        fixed (byte* source = &buffer[offset])
            channel.WriteBytes((uint)address, source, (uint)length);
        return length;
    }

    /// <summary>Writes the chunk's data at its address and reads it back for comparison.</summary>
    protected bool ExecuteChunkDirect(IoChannel channel, FirmwareChunk chunk)
    {
        return ExecuteTransferDirect(channel, chunk.Address, chunk.Data, 0, chunk.Size) == chunk.Size && VerifyChunk(channel, chunk);
    }

    protected bool ExecuteChunkMapped(IoChannel channel, FirmwareChunk chunk)
    {
        return ExecuteTransferMapped(channel, chunk.Address, chunk.Data, 0, chunk.Size) == chunk.Size && VerifyChunk(channel, chunk);
    }

    private unsafe bool VerifyChunk(IoChannel channel, FirmwareChunk chunk)
    {
        byte[] read = new byte[chunk.Size];
        if (chunk.Size > 0)
        {
            fixed (byte* target = read)
                channel.ReadBytes((uint)chunk.Address, target, (uint)chunk.Size);
        }
        for (int i = 0; i < chunk.Size; i++)
        {
            if (read[i] != chunk.Data[i])
            {
                LogError(string.Format("Verification failed at address 0x{0}", (chunk.Address + i).ToString("X8")));
                return false;
            }
        }
        return true;
    }
}
