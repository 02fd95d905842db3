using System;

namespace qualelia.IoConfiguration.qualeliaNetE
{
    /// <summary>Connection flags of a qualeliaNetE connection (the flags editor shows one checkbox per bit
    /// and the whole word as eight hex digits; bits without a checkbox are kept).</summary>
    [Flags]
    public enum INECFG_CFLAGS : uint
    {
        INECFG_CFLAG_ONLINE_SYNC_ONLY = 0x1,
        INECFG_CFLAG_TIME_SLAVE = 0x2,
        INECFG_CFLAG_TIME_MASTER = 0x4,
        INECFG_CFLAG_TIME_ADJUST = 0x8,
        INECFG_CFLAG_OWN_TIMESTAMP = 0x10,
        INECFG_CFLAG_NO_RETRIES = 0x20,
        INECFG_CFLAG_USE_DRIFTCALC = 0x40,
        INECFG_CFLAG_ASYNC_MODE = 0x80,
    }
}
