using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Whether an element of the IEC 61850 server configuration can be copied to or pasted from the clipboard.</summary>
    [Flags]
    public enum Iec61850_CopyElement
    {
        None = 0,
        Copy = 1,
        Paste = 2
    }
}
