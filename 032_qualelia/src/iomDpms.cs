using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using qualelia;

// The PROFIBUS (DP) bus diagnostics of the DP request module: the bus the inspector looks at, its
// info panels, the addresses of slaves and the bus parameter block.

/// <summary>The DP bus a DpmsInspectorControl inspects: its diagnose device name, its configuration, and a way to renew the requests.</summary>
public interface iomakz
{
    /// <summary>Name of the diagnose device (card) of the bus.</summary>
    string iomq { get; }

    /// <summary>The configuration item of the bus (null when none is shown).</summary>
    object ioni { get; }

    /// <summary>Registers the diagnose requests again (the selection in the inspector changed).</summary>
    void iooc();
}

/// <summary>Info panel of the DP inspector: gets the inspector, the selected node, then the answers.</summary>
internal interface iomakt
{
    void iotk(DpmsInspectorControl owner);

    void iotl(string title, int imageIndex, SlaveAddress slaveInfo, string busId, string text);

    /// <summary>An answer: data[0] the rack data, data[1] the data of the selected slave (either may be null).</summary>
    void iotm(object[] data);
}

/// <summary>Info panel that monitors a slave live: which slave it shows, and stopping the monitoring.</summary>
internal interface iomakv : iomakt
{
    SelectedSlave ehj();

    void iomb();
}

/// <summary>Tag of a slave node of the DP inspector: the slave's address (ioma), the node's image, and whether it is an in/out node that blinks.</summary>
internal class iompa : iomls
{
    public iompa(iomie manager, SlaveAddress slave, int imageIndex, bool inOut) : base(manager, slave)
    {
        this.iomm = imageIndex;
        this.ioml = inOut;
    }

    /// <summary>Whether the node is an in/out node (its image alternates with the in/out image).</summary>
    public bool ioml { get; }

    /// <summary>The node's own image index.</summary>
    public int iomm { get; }

    /// <summary>The slave's panel (DpmsInspectorSlaveControl), one for all slave nodes.</summary>
    public override Control iopc()
    {
        Control control = this.avj.iomt["DpmsInspectorSlaveControl"] as Control;
        if (control == null)
        {
            control = new DpmsInspectorSlaveControl();
            this.avj.iomt["DpmsInspectorSlaveControl"] = control;
        }
        return control;
    }
}

/// <summary>
/// The DP bus parameter block the card answers (sequential, packed): baud rate, cycle time, own
/// master address, bus state, slave counts (offline, phantom, active, online), DP version, timeout,
/// corrupt telegrams and the highest station address.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct iomakj
{
    public uint Baudrate;
    public uint CycleTime;
    public byte Master;
    public byte Status;
    public byte Offline;
    public byte Phantom;
    public byte Active;
    public byte Online;
    public byte DpVersion;
    public byte HighAddress;
    public uint Timeout;
    public uint Corrupt;
}

/// <summary>
/// Base of iomakb holding the methods named like its property ioma (a call finds these, a read the
/// derived property): the requests and the answers of the inspector.
/// </summary>
internal class DpmsBusInspectorPanel : UserControl
{
    protected DpmsInspectorControl Inspector;
    /// <summary>The S7 request state of the module's DP slave (null: the panel has none).</summary>
    protected qualelia.Controls.DPL2BS7ReqDiagControl SlaveStatus;

    /// <summary>Adds the inspector's requests (only while the panel is shown) and the slave panel's.</summary>
    public void ioma(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int waitInterval)
    {
        if (this.Inspector != null && this.Inspector.Active)
            this.Inspector.UpdateRequests(provider, requests, ref waitInterval);
        if (this.SlaveStatus != null)
            this.SlaveStatus.AddDiagnoseRequest(provider, requests, ref waitInterval);
    }

    /// <summary>Hands an answer to the inspector, and the slave status among the answers to the slave panel.</summary>
    public void ioma(string name, int id, object[] data)
    {
        if (this.Inspector != null)
            this.Inspector.UpdateData(data);
        if (this.SlaveStatus != null)
        {
            object status = data == null ? null : System.Array.Find(data, d => d is CS7RequestL2BCompatibleSlaveStatus);
            this.SlaveStatus.OnDriverMessage(name, id, status == null ? null : new object[] { status });
        }
    }
}

/// <summary>
/// Diagnostics page of the DP request module: hosts the DP inspector for the module's bus (ioma,
/// an ioctb) and is the bus the inspector asks for its device name and configuration.
/// </summary>
internal class iomakb : DpmsBusInspectorPanel, iomakz
{
    ioctb module;

    public iomakb()
    {
        this.Inspector = new DpmsInspectorControl(this) { Dock = DockStyle.Fill };
        this.Controls.Add(this.Inspector);
        this.SlaveStatus = new qualelia.Controls.DPL2BS7ReqDiagControl { Dock = DockStyle.Top };
        this.Controls.Add(this.SlaveStatus);
    }

    /// <summary>The DP module shown (null: none).</summary>
    public new ioctb ioma
    {
        get { return this.module; }
        set
        {
            this.module = value;
            this.SlaveStatus.ctb = value;
            this.Inspector.StopMonitoring();
        }
    }

    public string iomq
    {
        get { return this.module == null ? "" : this.module.Name ?? ""; }
    }

    public object ioni
    {
        get { return this.module; }
    }

    /// <summary>The owning module control registers its requests again.</summary>
    public void iooc()
    {
        for (Control c = this.Parent; c != null; c = c.Parent)
        {
            iomjl owner = c as iomjl;
            if (owner != null)
            {
                owner.ioml();
                return;
            }
        }
    }

    protected override void OnVisibleChanged(System.EventArgs e)
    {
        this.Inspector.Active = this.Visible;
        base.OnVisibleChanged(e);
    }
}
