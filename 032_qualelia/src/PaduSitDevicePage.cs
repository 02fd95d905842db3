// The readable PADU-SIT device page (src/PaduSitDeviceControl.cs) under the names of the window's model: its built twin
// qualelia.Plugins.PaduSitDeviceControl shows what each name is.
global using PaduSitAnalogChannel = iocapt;
global using PaduSitDigitalChannel = iocapw;
global using Channel = iocbao;
global using DigitalChannel = iocaqm;
global using CommunicationInterface = iocwt;

using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

/// <summary>How a device page shows its channels: Extended is the PADU-SIT channel view (iocahb.Sit).</summary>
internal enum ChannelViewMode
{
    Normal,
    Extended,
}

internal static class PaduSitConstants
{
    /// <summary>The number of digital input states the PADU-SIT diagnosis reports.</summary>
    public const int DigitalInputCount = iocape.ioctt;
}

internal static class PaduSitDevicePageCalls
{
    extension(iocals link)
    {
        /// <summary>The link's channel number (its physical address), as the diagnose request of its inputs takes it.</summary>
        public uint ChannelCount => (uint)(int)link.iocj;

        /// <summary>The link's digital channels.</summary>
        public iocbao[] Channels => link.iocah;

        /// <summary>The interface the link is on.</summary>
        public iocarf Interface => link.ioch;
    }

    extension(iocaqm channel)
    {
        /// <summary>The signal of the digital channel.</summary>
        public qualelia.SignalId Signal => channel.iocw;
    }
}

/// <summary>
/// The PADU-SIT device page's own settings reader: reads the configuration of the PADU-SIT device (the module with
/// channel positions) back through the server, as the FLEX device reader iomhr does, and shows it in the window.
/// </summary>
internal class PaduSitConfigReader
{
    private readonly iocga device;

    public PaduSitConfigReader(iocga device)
    {
        this.device = device;
    }

    /// <summary>False when no diagnose provider or no reply; else the window shows the configuration read.</summary>
    public bool Read()
    {
        qualelia.IDiagnoseProvider3 diagnose = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
        if (diagnose == null)
            return false;
        using (new qualelia.Utility.WaitCursor())
        {
            CFlexDeviceReadConfigArgs argsRec = diagnose.DoCommandEx(qualelia.DiagCommandType.ReadFlexDeviceConfig, new CFlexDeviceReadConfigArgs(device)) as CFlexDeviceReadConfigArgs;
            if (argsRec == null)
                return false;
            iocagx cfg = iocagx.ioccd(argsRec.GlobalConfig);
            iomjp.ape.ioms(cfg, true, true);
            iomjp.ape.iomcn(cfg.ioca(argsRec.ModuleNr));
            return true;
        }
    }
}

/// <summary>
/// The diagnostics tab of the PADU-SIT device page: the live values of the module's digital inputs (which the page
/// writes into the channels from its diagnose answers), refreshed while updating; with ShowExtendedValues (RT6214 and
/// RT6227 modules) the values of its analog channels too.
/// </summary>
internal class DiagnosticsControl : UserControl
{
    private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
    private readonly Timer timer = new Timer { Interval = 1000 };
    private iocalv module;

    public DiagnosticsControl(IoDeviceControl owner)
    {
        list.Columns.Add(iomf.ioma("Name"), 200);
        list.Columns.Add(iomf.ioma("Value"), 100);
        Controls.Add(list);
        timer.Tick += (s, e) => ShowValues();
    }

    /// <summary>Whether the analog channels' values are listed as well.</summary>
    public bool ShowExtendedValues { get; set; }

    public void StartUpdating(iocalv module)
    {
        this.module = module;
        ShowValues();
        timer.Start();
    }

    public void StopUpdating()
    {
        timer.Stop();
    }

    private void ShowValues()
    {
        list.BeginUpdate();
        list.Items.Clear();
        if (module != null && module.Links.Length > 0)
        {
            foreach (iocbao channel in module.Links[0].iocah)
                list.Items.Add(new ListViewItem(new[] { channel.Name ?? "", Convert.ToString(channel.CurrentValue) ?? "" }));
            if (ShowExtendedValues)
                foreach (iocbao channel in module.Links[0].iocag)
                    list.Items.Add(new ListViewItem(new[] { channel.Name ?? "", Convert.ToString(channel.CurrentValue) ?? "" }));
        }
        list.EndUpdate();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            timer.Dispose();
        base.Dispose(disposing);
    }
}

/// <summary>The device page's readable hooks, as the PADU-SIT device page overrides them.</summary>
internal partial class IoDeviceControl
{
    /// <summary>PADU-SIT channels (iocahb.Sit) are shown in the extended view.</summary>
    protected ChannelViewMode ViewMode => iomdf == iocahb.Sit ? ChannelViewMode.Extended : ChannelViewMode.Normal;

    protected void SetVisibleRowCount(int height) => iomi(height);

    // The page's widgets under the designer's names: the general tab, its property grid and module picture, the signal tabs.
    protected CTabPage propertyPanel => iomcw;
    protected PropertyGrid tree => iomcx;
    protected PictureBox infoGrid => iomcy;
    protected CTabPage analogPage => iomdb;
    protected CTabPage digitalPage => iomdc;

    // Laying out the pages ends with the page's own tabs.
    protected override void AddDiagnosticTab(bool diag) { CreateTabs(diag); }
    protected virtual void CreateTabs(bool diag) { }

    // The read-only state changed: the page's own controls follow it.
    protected override void UpdateControls() { UpdateEnabledState(); }
    protected virtual void UpdateEnabledState() { }

    /// <summary>Leaving the module: the page takes in what its own controls hold.</summary>
    public override void onDeactivated() { ApplyChanges(); }
}

/// <summary>The signal grid's row settings under the device pages' names.</summary>
public partial class z
{
    /// <summary>Whether the grid paints its rows itself (iomc).</summary>
    public bool DefaultRowStyle
    {
        get { return iomc; }
        set { iomc = value; }
    }

    /// <summary>The handlers asked for the row type of a channel (ioma).</summary>
    public SignalKind ChannelTypeRequested
    {
        get { return ioma; }
        set { ioma = value; }
    }
}
