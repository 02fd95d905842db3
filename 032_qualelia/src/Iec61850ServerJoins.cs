// The IEC 61850 server page (Iec61850ServerConfigControl) names the server model, its tree and its
// export dialog by readable names; they are the classes the other server pages use: the model of
// qualelia.IoConfiguration (iockf…, the server is the configuration's Iec61850Server), the tree
// iomafy (with its views Iec61850ServerTreeMode), the data set drop-down Iec61850TreeDropDownEditor and the
// export dialog Iec61850ServerCIDExportForm.
global using Iec61850ServerTagTree = iomafy;
global using Iec61850Server_Configuration = iockg;
global using Iec61850Server_ConfigItem = iockf;
global using Iec61850Server_DataSet = iockm;
global using Iec61850Server_LogicalDevice = iockh;
global using Iec61850Server_LogicalNode = iockk;
global using Iec61850Server_TagRef = iockp;
global using Iec61850ServerVar = iockv;
global using Iec61850_CopyElement = iockb;
global using Iec61850Server_DataSetEditor = Iec61850TreeDropDownEditor;
global using IEC61850Server_Export = Iec61850ServerCIDExportForm;
global using IoManagerConfig = iocagx;
global using IDiagnoseClient = qualelia.Client.IoManager.IDiagnoseClient;

using System;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

/// <summary>
/// A page that edits a part of the configuration. Pages of several kinds carry it; none is called
/// through it.
/// </summary>
public interface IConfigControl
{
}

/// <summary>Status of the IEC 61850 server: running, its error, cycle time (ms) and its clients.</summary>
[Serializable]
public class Iec61850ServerDiag
{
    public bool IsRunning { get; set; }
    public string ErrorMsg { get; set; }
    public int UpdateTime { get; set; }
    public Iec61850Server_ClientConnection[] Connections { get; set; }
}

/// <summary>A client connected to the IEC 61850 server: its host and since when.</summary>
[Serializable]
public class Iec61850Server_ClientConnection
{
    public string Hostname { get; set; }
    public DateTime ConnectionStart { get; set; }

    /// <summary>Takes the other connection's values; true when a value changed.</summary>
    public bool Assign(Iec61850Server_ClientConnection other)
    {
        if (other == null || (other.Hostname == Hostname && other.ConnectionStart == ConnectionStart))
            return false;
        Hostname = other.Hostname;
        ConnectionStart = other.ConnectionStart;
        return true;
    }
}

/// <summary>The current value of a server attribute (asked for by its object reference).</summary>
[Serializable]
public class Iec61850TagInfo
{
    public object Value { get; set; }
}

/// <summary>A text the property grid shows read only.</summary>
public class Iec61850ReadOnlyStringProperty
{
    public string Value { get; set; }
    public override string ToString() { return Value ?? ""; }
}

/// <summary>
/// Drops down the signals of the I/O configuration under an attribute's Signal property and gives
/// the chosen signal's id ("" for None).
/// </summary>
public class Iec61850Server_AttributeEditor : iocbbl, IDisposable
{
    private readonly TreeControl tree = new TreeControl { Size = new System.Drawing.Size(350, 350) };
    private System.Windows.Forms.Design.IWindowsFormsEditorService editorService;

    public Iec61850Server_AttributeEditor()
    {
        tree.DoubleClick += (s, e) => editorService?.CloseDropDown();
    }

    public CIoConfig IoConfig { get; set; }

    public void iooi(ulong a, string b, int c, bool d)
    {
    }

    public void iooh(bool a, bool b, bool c)
    {
    }

    public object ioog(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        editorService = provider?.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;
        if (editorService == null)
            return value;
        tree.Nodes.Clear();
        tree.Nodes.Add(new Node(iomf.ioma("None")) { Key = "" });
        foreach (CModule module in IoConfig?.Modules ?? new CModule[0])
        {
            Node moduleNode = new Node(module.Name);
            foreach (CSignal signal in (module.Analog ?? new CSignal[0]).Concat(module.Digital ?? new CSignal[0]))
                moduleNode.Nodes.Add(new Node(signal.Id + ": " + signal.Name) { Key = signal.Id.ToString() });
            tree.Nodes.Add(moduleNode);
        }
        tree.SelectedNode = tree.GetNodeFromKey(value as string ?? "");
        editorService.DropDownControl(tree);
        string chosen = tree.SelectedNode?.Key as string;
        return chosen ?? value;
    }

    public void Dispose()
    {
        tree.Dispose();
    }
}

public partial class iomjp
{
    /// <summary>What makes the signal view of the configuration: the configuration itself.</summary>
    public iocagx ConfigFactory => IoConfig;

    /// <summary>The server page's Enable box: the configuration's server is switched at once.</summary>
    public void OnIec61850ServerEnabledChanged(bool enabled)
    {
        if (IoConfig != null)
            IoConfig.Iec61850Server.Enabled = enabled;
    }
}

/// <summary>
/// The server page in the main window's panel (PanelHW): it is shown with the configuration
/// (SetSettings) and writes its settings back when the panel changes (GetSettings).
/// </summary>
public partial class Iec61850ServerConfigControl : qualelia.Manager.IContentProvider
{
    void qualelia.Manager.IContentProvider.SetObject(object obj, object selectionEvent) => SetSettings(obj, selectionEvent);
    void qualelia.Manager.IContentProvider.ApplyChangesToObject() => GetSettings();
    void IDiagnoseClient.SetDiagnoseProvider(qualelia.IDiagnoseProvider provider) => SetDiagRequest(provider);
    void IDiagnoseClient.OnDiagnoseResult(string key, int index, object[] values) => OnResponse(key, index, values);
}

public partial class Iec61850ServerCIDExportForm
{
    /// <summary>The server's host name (from its network configuration) and the chosen IPv4 address.</summary>
    public string Hostname => ipAddressSelect1.Configuration?.Hostname ?? "";
    public string IPv4 => IpAddress;
}

public partial class iomafy
{
    public iockg Server { get => Iec61850ServerCfg; set => Iec61850ServerCfg = value; }
    public Iec61850ServerTreeMode Mode { get => ViewType; set => ViewType = value; }
    public void OnBeforeLabelEditEnd(iockf item) => ioma(item);
    public bool IsCompatibleSelected(Type type) => ioma(type);
    public void SelectDataSet(string key) => iomb(key);
}

public partial class Iec61850TreeDropDownEditor
{
    public iockg Server { get => Configuration; set => Configuration = value; }
}
