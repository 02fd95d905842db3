using System;
using System.Collections.Generic;

namespace qualelia
{
    /// <summary>
    /// The configuration of a Simadyn D (FOB-SD) link as the server reads it from the rack: its boards
    /// (type name and name, with the board's life counter), or the error code of the configuration
    /// read when there are no boards.
    /// </summary>
    [Serializable]
    public class SDConfigDiag
    {
        [Serializable]
        public class SDConfigBg
        {
            public string BgtName = "";
            public string BgName = "";
            public uint LifeCounter;
        }

        public List<SDConfigBg> Bgs = new List<SDConfigBg>();
        public int ConfigError;
    }
}
