// Stand-in for lz4net's LZ4Codec: raw LZ4 blocks, encoded and decoded by the served K4os.Compression.LZ4.
using System;
using K4os.Compression.LZ4;

namespace LZ4cc
{
    public static class LZ4Codec
    {
        /// <summary>Compresses length bytes of input from offset into one LZ4 block.</summary>
        public static byte[] Encode32(byte[] input, int inputOffset, int inputLength)
        {
            byte[] output = new byte[K4os.Compression.LZ4.LZ4Codec.MaximumOutputSize(inputLength)];
            int size = K4os.Compression.LZ4.LZ4Codec.Encode(input, inputOffset, inputLength, output, 0, output.Length);
            if (size < 0)
                throw new InvalidOperationException("LZ4 compression failed.");
            Array.Resize(ref output, size);
            return output;
        }

        /// <summary>Decompresses one LZ4 block that must unpack to exactly outputLength bytes.</summary>
        public static byte[] Decode32(byte[] input, int inputOffset, int inputLength, int outputLength)
        {
            byte[] output = new byte[outputLength];
            int size = K4os.Compression.LZ4.LZ4Codec.Decode(input, inputOffset, inputLength, output, 0, outputLength);
            if (size != outputLength)
                throw new ArgumentException("LZ4 block is corrupt or does not unpack to " + outputLength + " bytes.");
            return output;
        }
    }
}
