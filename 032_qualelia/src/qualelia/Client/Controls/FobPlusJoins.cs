// The readable names the FOB PlusControl link page (Controls/Config/FobPlusControlInterfaceLinkControl.cs)
// calls the I/O manager's classes by.
// The main window (IoForm.Instance, GetDiagProvider in iomjp.FobPanelCalls.cs).
global using IoForm = iomjp;
// The tree item the page shows is the connection point of the PlusControl interface; it is its own
// configuration data (its base group is the target the link is assigned to).
global using TypedIoTreeItem = iocarf;
global using SPConnectorControlIoConfigData = iocarf;
// The page's hex view and its write event.
global using HexEditPanel = HexViewer;
global using WriteMemoryEventHandler = iomae;
// The page's status box of the connection test.
global using QualeliaMessageForm = iomaq;

// The page imports qualelia.Client.Controls; its classes there are the ones joined above.
namespace qualelia.Client.Controls
{
}
