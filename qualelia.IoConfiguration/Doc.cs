using System;
using qualelia.Client;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The I/O configuration document an explorer window shows: its current configuration, whose slave
    /// infos hold the GCOM interface's link settings (Descriptors: per link its message grouping).
    /// </summary>
    public class Doc
    {
        public Config CurrentConfig { get; set; } = new Config();

        public class Config
        {
            public SlaveInfos IOSlaveInfos { get; set; } = new SlaveInfos();
        }

        public class SlaveInfos
        {
            public iocaaa Descriptors { get; set; }
        }

        /// <summary>A GCOM card: the id its diagnose memory is read with and the link number.</summary>
        [Serializable]
        public class CHardwareGcom
        {
            /// <summary>The size of a GCOM card's diagnose memory.</summary>
            public const int MaxDiagMemory = 0x10000;

            public int Id { get; set; }
            public int LinkNr { get; set; }
        }
    }
}
