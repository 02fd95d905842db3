using System;

namespace qualelia
{
    /// <summary>
    /// An XML configuration as one LZ4 block, sent between client and server instead of the text.
    /// UncompressedSize is the length of the UTF-8 text, which the decoder needs back.
    /// </summary>
    [Serializable]
    public class CompressedXml
    {
        public byte[] Bytes;
        public int UncompressedSize;
    }
}
