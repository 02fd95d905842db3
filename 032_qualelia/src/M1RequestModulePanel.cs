// Names the readable M1 request module panel (AudioDeviceConfigurationModule.cs, Name M1RequestModuleControl) and its
// Symbol cell editor (GridSymbolEditor.cs) give classes the tree holds: its bordered panel is the add panel, its
// module a Bachmann M1 controller module iocajo (its connection settings Connection = ioce).
global using BorderedPanel = qualelia.Controls.AddPanel;
global using M1RequestModule = iocajo;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

/// <summary>
/// The generic module control (ModuleControl) under the names the readable M1 request module panel uses: its
/// widgets, the module shown (_ioModel) and its hooks: AddTabPages after the pages were laid out (writable: the
/// module may be edited), RefreshConnectionData after the read-only state changed, RefreshData when a module is
/// shown, SaveChanges when it is left, Diagnose when a diagnose provider is set, Diagnose_Init with its answers.
/// </summary>
internal class IoBaseConfigurationModule : ModuleControl
{
    protected iocalv _ioModel => iomcz;
    protected z _analogGrid => iomdd;
    protected z _digitalGrid => iomde;
    protected Crownwood.DotNetMagic.Controls.TabPage _modTab => iomcw;
    protected PictureBox _pictureBox => iomcy;
    protected Crownwood.DotNetMagic.Controls.TabPage _analogTab => iomdb;
    protected Crownwood.DotNetMagic.Controls.TabPage _digitalTab => iomdc;
    protected PropertyGrid _propGrid => iomcx;

    /// <summary>The direction of the module's signals: output when its signals are written.</summary>
    protected IoDirection _direction => iomcz != null && iomcz.iocj(IoDirection.Output, true).Length + iomcz.iocl(IoDirection.Output, true).Length > 0 && iomcz.iocj(IoDirection.Input, true).Length + iomcz.iocl(IoDirection.Input, true).Length == 0 ? IoDirection.Output : IoDirection.Input;

    protected override void OnCreationMode(bool creationmode)
    {
        AddTabPages(iomcz != null && !iomcz.IsReadOnly);
    }

    protected virtual void AddTabPages(bool writable) { }

    protected override void DoReadOnChange()
    {
        RefreshConnectionData();
    }

    protected virtual void RefreshConnectionData() { }

    public override void SetModuleData(object data, object runtimeData)
    {
        RefreshData(data, runtimeData);
    }

    public virtual void RefreshData(object deviceData, object callbackArg) { }

    public override void OnHide()
    {
        SaveChanges();
    }

    /// <summary>Stores the edits of the page's own controls in the module.</summary>
    public virtual void SaveChanges() { }

    public override void SetDiagnoseProvider(IDiagnoseProvider provider)
    {
        base.SetDiagnoseProvider(provider);
        Diagnose(provider);
    }

    /// <summary>The module's requests are registered with the provider.</summary>
    public virtual void Diagnose(IDiagnoseProvider diagnoseProvider) { }

    public override void DiagnoseResponse(string networkId, int diagId, object[] data)
    {
        Diagnose_Init(networkId, diagId, data);
    }

    public virtual void Diagnose_Init(string arg, int port, object[] dataModels) { }

    /// <summary>An edit open in a signal grid is taken into the signal (before another page is shown).</summary>
    protected void ApplyPendingChanges()
    {
        iomdd.iomb.CloseEditor();
        iomde.iomb.CloseEditor();
    }

    /// <summary>The analog grid reads the module's signals again (after their number changed).</summary>
    protected void UpdateAnalogTab()
    {
        iomdd.iombw();
        iomde.iombw();
    }
}

/// <summary>
/// The "Connection" tab of the M1 request panel: shows and edits the M1 controller's address (UpdateData,
/// SaveChanges) and gives the variables of the controller's address book (ConnectedM1Variables).
/// </summary>
internal interface IM1ConnectionControl
{
    void UpdateUI(bool readOnly);
    List<M1Variable> ConnectedM1Variables { get; }
    void UpdateData(M1RequestModule module);
    void SaveChanges();
}

/// <summary>The M1 request panel's connection tab: the controller's IP address.</summary>
internal class M1ConnectionControl : UserControl, IM1ConnectionControl
{
    private readonly Label label = new Label();
    private readonly TextBox tbAddress = new TextBox();
    private M1RequestModule module;

    public M1ConnectionControl()
    {
        label.Text = ResourceHelper.GetString("IPAddress");
        label.SetBounds(8, 11, 90, 17);
        tbAddress.Name = "tbAddress";
        tbAddress.SetBounds(100, 8, 160, 20);
        Controls.Add(label);
        Controls.Add(tbAddress);
        Dock = DockStyle.Fill;
    }

    public void UpdateUI(bool readOnly)
    {
        tbAddress.ReadOnly = readOnly;
    }

    /// <summary>The variables of the address book of the controller shown (none when the book is missing).</summary>
    public List<M1Variable> ConnectedM1Variables => M1ConnectionManager.Instance.GetConnection(tbAddress.Text.Trim())?.Variables ?? new List<M1Variable>();

    public void UpdateData(M1RequestModule module)
    {
        this.module = module;
        tbAddress.Text = module?.ioce.IPaddress ?? "";
    }

    public void SaveChanges()
    {
        if (module != null && !tbAddress.ReadOnly)
            module.ioce.IPaddress = tbAddress.Text.Trim();
    }
}

/// <summary>An M1 controller the I/O manager has the address book of: its address and its variables.</summary>
internal class M1Connection
{
    public string IPaddress { get; set; }
    public List<M1Variable> Variables { get; } = new List<M1Variable>();
}

/// <summary>
/// The M1 controllers' address books ("address.adr" in the M1 address book folder, a variable a line: the path
/// "module/name", its type and comment, tab-separated): a controller is connected when its book is there.
/// </summary>
internal sealed class M1ConnectionManager
{
    public static readonly M1ConnectionManager Instance = new M1ConnectionManager();

    private DateTime lastChange;

    /// <summary>The controller at the address with the variables of its book, or null when there is no book.</summary>
    public M1Connection GetConnection(string ipaddress)
    {
        string file = Path.Combine(M1AddressBookManager.Instance.AddressBookPath ?? "", ipaddress + ".adr");
        if (string.IsNullOrEmpty(ipaddress) || !File.Exists(file))
            return null;
        var connection = new M1Connection { IPaddress = ipaddress };
        foreach (string line in File.ReadAllLines(file))
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
                continue;
            string[] fields = line.Split('\t');
            int slash = fields[0].IndexOf('/');
            var variable = slash > 0 ? new M1Variable(fields[0].Substring(0, slash), fields[0].Substring(slash + 1)) : new M1Variable("", fields[0]);
            variable.DataType = fields.Length > 1 ? fields[1] : "";
            variable.Allowed = variable.IoManagerAllowed = true;
            connection.Variables.Add(variable);
        }
        return connection;
    }

    /// <summary>
    /// Whether the address books changed since the last call (a book written, added or removed); the first call
    /// (<paramref name="first"/>) only takes note of them.
    /// </summary>
    public bool CheckConfigurationChanged(bool first)
    {
        string path = M1AddressBookManager.Instance.AddressBookPath;
        DateTime change = !string.IsNullOrEmpty(path) && Directory.Exists(path)
            ? new[] { Directory.GetLastWriteTimeUtc(path) }.Concat(Directory.GetFiles(path, "*.adr").Select(File.GetLastWriteTimeUtc)).Max()
            : DateTime.MinValue;
        bool changed = change != lastChange;
        lastChange = change;
        return changed && !first;
    }
}

/// <summary>The members the M1 request panel calls on its module and its window.</summary>
internal static class M1RequestPanelMembers
{
    extension(iocajo module)
    {
        /// <summary>The controller's connection settings (its IPaddress).</summary>
        public CM1TechnoSettings Connection => module.ioce;
    }
}
