using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.Controls;
using qualelia.IoConfiguration;

// Tree tags of the EtherNet/IP diagnostics (ENIPDiagnoseControl) and the interface of its detail
// panels: the device node, one node per reported connection and its data nodes.

/// <summary>
/// Detail panel of the EtherNet/IP diagnostics: ioup gives it the selected node, iouq adds its
/// requests after the device's request (sharing that request's id) and iour reads its answers from
/// the reply array.
/// </summary>
public interface iomarc
{
    void ioup(iomls node);

    void iouq(List<DiagnoseRequest> requests, int requestId);

    void iour(object[] data);
}

/// <summary>The device node (item: the iocem device); its panel is the device's sniffer status.</summary>
internal class iomarg : iomls
{
    public iomarg(ENIPDiagnoseControl owner, iocem device) : base(owner, device)
    {
    }

    public override Control iopc()
    {
        // One panel serves every device node; ioup binds it to the selected one.
        Control control = this.avj.iomt["ENIPDeviceDiagnoseControl"] as Control;
        if (control == null)
        {
            control = new ENIPDeviceDiagnoseControl();
            this.avj.iomt["ENIPDeviceDiagnoseControl"] = control;
        }
        return control;
    }
}

/// <summary>
/// A connection reported for the device (item and iomaa: the connection). The tree finds a
/// connection's node again by iomaa.Key; the node has no panel of its own.
/// </summary>
internal class iomarh : iomls
{
    public iomarh(ENIPDiagnoseControl owner, ENIPConnectionInfo connection, iocem device) : base(owner, connection)
    {
        this.iomaa = connection;
    }

    public ENIPConnectionInfo iomaa { get; private set; }
}

/// <summary>
/// The data of one direction of a connection (item: the device, like the device node): the
/// connection's key and whether it is the target-to-originator direction; no panel of its own.
/// </summary>
internal class iomari : iomls
{
    public iomari(ENIPDiagnoseControl owner, ulong connectionKey, bool targetToOriginator, iocem device) : base(owner, device)
    {
        this.ConnectionKey = connectionKey;
        this.TargetToOriginator = targetToOriginator;
    }

    public ulong ConnectionKey { get; private set; }

    public bool TargetToOriginator { get; private set; }
}
