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
/// connection's node again by iomaa.Key; its panel shows the connection's details.
/// </summary>
internal class iomarh : iomls
{
    public iomarh(ENIPDiagnoseControl owner, ENIPConnectionInfo connection, iocem device) : base(owner, connection)
    {
        this.iomaa = connection;
        this.Device = device;
    }

    public ENIPConnectionInfo iomaa { get; private set; }

    public iocem Device { get; private set; }

    /// <summary>The diagnose page the node belongs to.</summary>
    public iomie Owner => this.avj;

    /// <summary>The connection's details (ENIPDiag.cs's connection panel), one panel for every connection node.</summary>
    public override Control iopc()
    {
        Control control = this.avj.iomt["ENIPDiagTcpControl"] as Control;
        if (control == null)
            this.avj.iomt["ENIPDiagTcpControl"] = control = new qualelia.Diagnostics.ENIPDiagTcpControl();
        return control;
    }
}

/// <summary>
/// The data of one direction of a connection (item: the device, like the device node): the
/// connection's key and whether it is the target-to-originator direction; its panel shows the stream.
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

    /// <summary>The diagnose page the node belongs to.</summary>
    public iomie Owner => this.avj;

    /// <summary>The stream's details and last frame (ENIPDiag.cs's stream panel), one panel for every data node.</summary>
    public override Control iopc()
    {
        Control control = this.avj.iomt["ENIPDiagUdpControl"] as Control;
        if (control == null)
            this.avj.iomt["ENIPDiagUdpControl"] = control = new qualelia.Diagnostics.ENIPDiagUdpControl();
        return control;
    }
}
