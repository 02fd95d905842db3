// The EGD interface page (qualelia/Client/EgdInterfaceControl.cs): its page interfaces (it reaches the main window
// as DiagProvider, Program.cs) and its hex view (HexControl, the tree's hex viewer) under the page's names.
using System;

namespace qualelia.Client
{
    /// <summary>A settings page of an object: Set shows it, Save writes the edits back.</summary>
    internal interface IIoManagerPageControl
    {
        void Save();
        void Set(object docPlugin, object conf);
    }

    /// <summary>A page that asks the server for diagnose and receives it.</summary>
    internal interface IDiagPage
    {
        void RequestData(IDiagnoseProvider diag);
        void OnDiagDataReady(string name, int requestId, object[] data);
    }

    // The main window's panel shows the page (iomid: the interface, then its edits written back) and hands it the
    // diagnose provider and the answers (iomih).
    internal partial class EgdInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => Set(context, data);
        void iomid.iomay() => Save();
        void iomih.ionl(IDiagnoseProvider provider) => RequestData(provider);
        void iomih.iomac(string name, int id, object[] results) => OnDiagDataReady(name, id, results);
    }
}

public partial class iomjp
{
    /// <summary>The diagnose provider of the connected server (iomhb); true stops a running acquisition first.</summary>
    public qualelia.IDiagnoseProvider GetDiagnoseObject(bool stopIfRunning) => iomhb(stopIfRunning);
}

// The hex viewer under the EGD page's names (HexControl).
public partial class HexViewer
{
    /// <summary>The first address shown and the number of bytes shown.</summary>
    public int StartAddress => this.FirstVisibleAddress;
    public int DataCnt => this.VisibleByteCount;

    /// <summary>Raised when the range shown moves or changes size: the page reads the new range.</summary>
    public event EventHandler StartAddressTextBoxChanged
    {
        add { this.ViewChanged += value; }
        remove { this.ViewChanged -= value; }
    }

    /// <summary>The size of the memory shown (its last address).</summary>
    public void SetDataSize(int size) => this.SetMaxAddress(size);

    public void ScrollTo(int address) => this.GotoAddress(address);

    public void SetData(byte[] source, int sourceOffset, int count, int targetOffset) => this.UpdateData(source, sourceOffset, count, targetOffset);

    /// <summary>The page is left: the pending edit (the write dialog) is dropped.</summary>
    public void OnPanelDeactivate() => this.iomac();
}

namespace qualelia.Client
{
    /// <summary>
    /// The texts the pages of qualelia.Client read as Resources.X (they import qualelia.Properties): inside this
    /// namespace the name would otherwise find the marker namespace qualelia.Client.Resources of a referenced part.
    /// </summary>
    internal class Resources : qualelia.Properties.Resources
    {
        internal static string AddFirewallExceptionOk => IOManagerResources.GetString("AddFirewallExceptionOk");
        internal static string AddFirewallExceptionFail => IOManagerResources.GetString("AddFirewallExceptionFail");
        internal static string DoNotAskMeAgain => IOManagerResources.GetString("DoNotAskMeAgain");
        internal static string WarningAutoFill => IOManagerResources.GetString("WarningAutoFill");
    }
}
