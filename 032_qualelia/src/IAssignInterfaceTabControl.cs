// The DPMS bus page (src/DpmsBusControl.cs) is an editor panel of the main window under this name: handed its node's
// DPMS module and bus (AssignObject) when the node is shown, as every page (iomid).
global using IAssignInterfaceTabControl = iomid;
