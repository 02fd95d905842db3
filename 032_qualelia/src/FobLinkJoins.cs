// The readable FOB link panels and their helpers under the names their other callers use.
// iomja's standard link panel (iomiz) is the readable FobLinkInfoControl.
global using iomjb = qualelia.Client.FobLinkInfoControl;
// The item FobProcControl shows is the fibre-optic link (iocxh) iomja was selected with.
global using ModuleCtrlItem = iocxh;
// The processor reset of the FOB panels is the main window's (ResetPF = iomhc, iomjp.FobPanelCalls.cs).
global using FobProcessorOptions = iomjp;
