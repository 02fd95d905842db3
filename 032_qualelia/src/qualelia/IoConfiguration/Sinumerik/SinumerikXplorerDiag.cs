/*
 * Extends the serializable CCycleConnDiag diagnostics with three integer counts: errors, data size
 * and commands.
 */
using System;

namespace qualelia.IoConfiguration.Sinumerik
{
    [Serializable]
    public class SinumerikXplorerDiag : CCycleConnDiag
    {
        public int NrErrors { get; set; }
        public int DataSize { get; set; }
        public int NrCommands { get; set; }
    }
}
