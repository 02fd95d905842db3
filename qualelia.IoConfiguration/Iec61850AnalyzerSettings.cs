/// <summary>
/// The IEC 61850 analyzer interface's options, which its page edits on the configuration: clearing the
/// counters when the configuration is loaded, reading inaccessible arrays and symbols; kept as named
/// settings of the configuration (iocbl).
/// </summary>
public partial class iocagx
{
    public bool ClearCountersOnLoaded
    {
        get { return iocbl("Iec61850ClearCountersOnLoaded").ioce == 1; }
        set { iocbl("Iec61850ClearCountersOnLoaded").ioce = value ? 1 : 0; }
    }

    public bool AllowInaccessibleArrays
    {
        get { return iocbl("Iec61850AllowInaccessibleArrays").ioce == 1; }
        set { iocbl("Iec61850AllowInaccessibleArrays").ioce = value ? 1 : 0; }
    }

    public bool AllowInaccessibleSymbols
    {
        get { return iocbl("Iec61850AllowInaccessibleSymbols").ioce == 1; }
        set { iocbl("Iec61850AllowInaccessibleSymbols").ioce = value ? 1 : 0; }
    }
}
