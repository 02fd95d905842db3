using System;
using System.Collections.Generic;
using System.Text;

namespace qualelia.Plugins
{
    /// <summary>
    /// Gives the text a module yields while it is tested: registers its diagnose requests, turns the
    /// server's answers into the text and says which module settings are its sample signals.
    /// </summary>
    interface ITestProvider
    {
        qualelia.IoConfiguration.IoModule Module { get; }

        void RequestDiagnostics(IDiagnoseProvider server, List<DiagnoseRequest> requests, ref int updateTime);

        string ProcessDiagnostics(object[] values);

        bool ProcessSampleSignals(string name);

        void RemoveTestConfigItem();
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>A module that yields a text; with UseUpdateTime it is read every UpdateTime ms.</summary>
    public abstract class TextModuleBase : IoModule
    {
        public bool UseUpdateTime { get; set; }

        public int UpdateTime { get; set; }
    }

    /// <summary>A module whose channel status the server reports (by the module's number).</summary>
    public abstract class ChannelModule : IoModule
    {
    }

    /// <summary>A fixed text shown in place of a module's status.</summary>
    public class StatusTextSource
    {
        public string Text { get; set; }
    }

    /// <summary>How the bytes of a text read from a module's memory are swapped before decoding.</summary>
    public enum SwapTypes
    {
        None = 0,
        Swap2Bytes = 1,
        Swap2WordsOf2Bytes = 2,
        Swap4Bytes = 3,
    }

    /// <summary>
    /// A text read out of a Campbell 21X logger's memory: MaxLength bytes at TextOffset (ended by
    /// Terminator when UseTerminator), with UseCounter a 2-byte counter at CounterOffset that tells a new text.
    /// </summary>
    public abstract class Campbell21X : TextModuleBase
    {
        public bool UseCounter { get; set; }

        public int CounterOffset { get; set; }

        public int TextOffset { get; set; }

        public int MaxLength { get; set; }

        public bool UseTerminator { get; set; }

        public int Terminator { get; set; }

        public Encoding Encoding { get; set; } = Encoding.ASCII;

        public SwapTypes SwapMode { get; set; }
    }

    /// <summary>A technology module's signal taken from the source signal SourceSignalId.</summary>
    public abstract class ModulesTechnologySignal : IoModule
    {
        public SignalId SourceSignalId { get; set; }
    }

    /// <summary>Turns bytes read from a module into its text.</summary>
    public interface ITextDecoder
    {
        string Decode(byte[] data, int offset, int count);
    }

    /// <summary>A text of at most maxLength bytes.</summary>
    public class TextDecoderFixedSize : ITextDecoder
    {
        protected readonly int maxLength;
        protected readonly Encoding encoding;

        public TextDecoderFixedSize(int maxLength, Encoding encoding)
        {
            this.maxLength = maxLength;
            this.encoding = encoding ?? Encoding.ASCII;
        }

        public virtual string Decode(byte[] data, int offset, int count)
        {
            return encoding.GetString(data, offset, Math.Min(count, maxLength));
        }
    }

    /// <summary>A text of at most maxLength bytes that ends before the first terminator byte.</summary>
    public class TextDecoderTerminate : TextDecoderFixedSize
    {
        private readonly byte terminator;

        public TextDecoderTerminate(int maxLength, Encoding encoding, sbyte terminator)
            : base(maxLength, encoding)
        {
            this.terminator = unchecked((byte)terminator);
        }

        public override string Decode(byte[] data, int offset, int count)
        {
            count = Math.Min(count, maxLength);
            int end = Array.IndexOf(data, terminator, offset, count);
            return encoding.GetString(data, offset, end < 0 ? count : end - offset);
        }
    }
}

namespace qualelia.Utility
{
    /// <summary>Swaps the bytes of a buffer in place.</summary>
    public static class Swap
    {
        /// <summary>Swaps the two bytes of each 16-bit word.</summary>
        public static void Swap2Bytes(byte[] data, int length)
        {
            for (int i = 0; i + 1 < length; i += 2)
                Exchange(data, i, i + 1);
        }

        /// <summary>Swaps the two 16-bit words of each 32-bit word.</summary>
        public static void Swap2WordsInDoubleWord(byte[] data, int length)
        {
            for (int i = 0; i + 3 < length; i += 4)
            {
                Exchange(data, i, i + 2);
                Exchange(data, i + 1, i + 3);
            }
        }

        /// <summary>Reverses the four bytes of each 32-bit word.</summary>
        public static void Swap4Bytes(byte[] data, int length)
        {
            for (int i = 0; i + 3 < length; i += 4)
            {
                Exchange(data, i, i + 3);
                Exchange(data, i + 1, i + 2);
            }
        }

        private static void Exchange(byte[] data, int a, int b)
        {
            byte t = data[a];
            data[a] = data[b];
            data[b] = t;
        }
    }
}
