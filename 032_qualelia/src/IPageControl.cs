// The PROFINET bus page (src/PNBusControl.cs) shows diagnose answers under this name: it gets the provider
// (UpdateDiagnostics) and then the answers to its requests, as every diagnose page of the main window (iomih).
global using IPageControl = iomih;
