/*
 * Bit flags for condition sources, so False, True, User and Signal can combine.
 */
using System;

namespace qualelia.Client.View.Plr.QPanelSettings
{
    [Flags]
    public enum PropertyCondition
    {
        False = 0x01,
        True = 0x02,
        User = 0x04,
        Signal = 0x08,
    }
}
