// The PROFINET bus page (src/PNBusControl.cs) is an editor panel of the main window under this name: handed its
// configuration entry and device interface (SetConfig) when its node is shown, as every page (iomid).
global using IIoControl = iomid;
