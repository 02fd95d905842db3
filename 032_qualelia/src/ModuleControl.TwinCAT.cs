using qualelia.IoConfiguration;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

// The module page's parts and hooks under the names the TwinCAT Xplorer module page (TwinCATXplorerModuleControl)
// uses: its symbol table is the analog grid, its IEC 61131 table (the labels: bool variables) the digital grid, the
// module shown and the direction of its signals, the property grid's description height, the pages laid out again,
// and the id its diagnose requests were registered under.
public partial class ModuleControl
{
    protected CTabPage digitalTab => iomdc;
    protected z symbolTable => iomdd;
    protected z iec61131Table => iomde;

    /// <summary>The module shown.</summary>
    protected iocalv currentModule => iomcz;

    /// <summary>The direction of the module's signals the page shows (input, or output for an output module).</summary>
    protected iocahb signalDirection => iomdf;

    protected int diagnosticRequestId => iomdh;

    protected void InitPropGrid(int height) => iomi(height);

    /// <summary>The pages are laid out again (a signal table appears when its count becomes non-zero).</summary>
    protected void refreshTabs() => iomag();

    /// <summary>The module's data changed on the page: the grids show its signals again and the property grid its values.</summary>
    protected void onEditDataChanged() => iomm(true);

    /// <summary>A tab was selected: this window marks no tab with a notification icon, so there is none to take away.</summary>
    protected void resetNotificationIcon() { }
}
