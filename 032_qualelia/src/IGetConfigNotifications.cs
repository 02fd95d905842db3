// The DPMS bus page (src/DpmsBusControl.cs) shows diagnose answers under this name: it gets the provider
// (SetupDiagnoseRequests) and then the answers to its requests (ProcessDiagnoseResult), as every diagnose page (iomih).
global using IGetConfigNotifications = iomih;
