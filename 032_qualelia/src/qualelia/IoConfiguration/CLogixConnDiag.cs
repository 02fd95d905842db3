/*
 * Serializable diagnostics of one Logix connection: error count and data size.
 */
using System;

namespace qualelia.IoConfiguration
{
    [Serializable]
    public class CLogixConnDiag : CCycleConnDiag
    {
        public int NrErrors { get; set; }
        public int DataSize { get; set; }
    }
}
