// The I/O manager's entry the device licence code form (qualelia/Client/DeviceLicenseCodeForm.cs) reaches
// the diagnose provider by: the open main window (iomjp.Instance, GetDiagProvider in iomjp.FobPanelCalls.cs).
global using LORDERELPlugin = iomjp;
