using System;

namespace qualelia.IoConfiguration.qualeliaNetE
{
    /// <summary>A part of a list the server keeps: from the entry Offset, at most Size entries (the debug messages the qualeliaNetE page asks for).</summary>
    [Serializable]
    public class MemRegion
    {
        public MemRegion(int offset, int size)
        {
            Offset = offset;
            Size = size;
        }

        public int Offset { get; }

        public int Size { get; }
    }
}
