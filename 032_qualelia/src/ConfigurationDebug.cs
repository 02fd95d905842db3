// The general page's Interfaces tab (GeneralInterfacesControl) reaches the main window as ConfigurationDebug.Instance:
// its global flag (iomd), the diagnose provider (iomhb), the refresh of an interface's nodes (iomck) and of all (iomcl).
global using ConfigurationDebug = iomjp;
