/// <summary>
/// An SM flex module (ModuleType.SMFlex): a shared memory board in a FLEX unit, reached at the unit's IP
/// address (kept as an attribute of the module's element) on the FLEX service port, where its diagnostics are
/// asked for. Its signals sit at byte addresses of the board's 4 kiB memory (FlexAnalogSignal, FlexDigitalSignal).
/// Link 0 reads the memory over the FLEX link, link 1 over SNMP.
/// </summary>
public class SMFlexModule : iocvq
{
    /// <summary>The FLEX service port the unit answers diagnostics on.</summary>
    public const int DiagnosticsPort = 62100;

    internal override void SaveSettings(System.Xml.XmlWriter w) => w.WriteAttributeString("IpAddress", IpAddress ?? "");

    internal override void LoadSettings(System.Xml.XmlElement e) => IpAddress = e.GetAttribute("IpAddress");
}

public partial class iocbao
{
    /// <summary>Size of the signal's value in bytes (iofu) under the name the FLEX module pages use (not another grid column).</summary>
    [System.ComponentModel.Browsable(false)]
    public int DataSize { get { return iofu; } }
}

namespace qualelia.IoConfiguration
{
    /// <summary>An analog signal of an SM flex module at a byte address of the board's memory (saved with the signal).</summary>
    public class FlexAnalogSignal : iocbap, iocbau
    {
        public int Address { get; set; }
    }

    /// <summary>A digital signal of an SM flex module at a byte address and bit of the board's memory (saved with the signal).</summary>
    public class FlexDigitalSignal : iocbao, iocbav
    {
        public FlexDigitalSignal() { Digital = true; }

        public int Address { get; set; }
        public int BitNr { get; set; }
    }
}
