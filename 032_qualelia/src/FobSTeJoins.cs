// The readable names the FOB-SDe/TDCe link page (Plugins/FobSTeInterfaceLinkControl.cs) calls the I/O manager's
// classes by.
// The main window (OpenPowerPack.ape.iomhb: the diagnose provider).
global using OpenPowerPack = iomjp;
// The tree of the link's configuration (the FOB-SD page iomjg fills it the same way).
global using FobSTeLinkTreeHelper = jallaNex.iomjh;
// The page's view of the link's page registers: the hex viewer, its write event.
global using cytaRioDatFileViewer = HexViewer;
global using NeedsDataHandler = iomae;
// The diagnose request kinds.
global using qualeliaDiagnosticRequestTypes = qualelia.DiagnoseRequestType;
