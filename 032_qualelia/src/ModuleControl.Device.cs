using System.Windows.Forms;
using DevExpress.XtraGrid;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

/// <summary>
/// The module page's parts and hooks under the names the device pages (the qualelia clock page) use:
/// the properties panel and its tab, the signals tab and grid, the module shown as the device, and the
/// pages laid out again when the device's mode changes (UpdatePDATab: the signal tabs, UpdateModuleTab:
/// the module's values). This window has no OPC UA description tab and names the properties itself, so
/// AddOpcueDescTab and GetPropertyName are hooks without a page of their own.
/// </summary>
public partial class ModuleControl
{
    protected Control panelProperties => iomcw;
    protected CTabPage tabPageProperties => iomcw;
    protected CTabPage tabPageSignals => iomdb;
    protected GridControl gridSignals => iomdd.iomb.GridControl;

    /// <summary>The module shown, as a device.</summary>
    protected iocalv Device => _module;

    protected void UpdatePDATab() => iomag(true);
    protected void UpdateModuleTab() => iomr();
    protected virtual void AddOpcueDescTab() { }
    protected virtual void GetPropertyName(qualelia.Modules.PropertyNode node, qualelia.Modules.IDataRow data, bool update) { }
}
