/*
 * Serializable diagnostics of one Melsec Xplorer connection, adding errors, data size and
 * commands.
 */
using System;

namespace qualelia.IoConfiguration
{
    [Serializable]
    public class CMelsecXplorerDiag : CCycleConnDiag
    {
        public int NrErrors { get; set; }
        public int DataSize { get; set; }
        public int NrCommands { get; set; }
    }
}
