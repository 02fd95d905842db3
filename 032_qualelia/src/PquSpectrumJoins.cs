// Readable names of the PQU spectrum sub-module page (qualelia/Client/PQUSpectrumSubModuleControl.cs) that are
// classes built under another name.
// BaseModuleControl: the module page of the readable module controls, which the lookup page knows as
// LORDERELBaseControl (the same list grids m_ListGridBase/m_ListGridBaseBinary, tabs, property grid and hooks).
global using BaseModuleControl = qualelia.Client.LORDERELBaseControl;
// AnalogSignal: the row type of the analog grid, the analog signal iocbap.
global using AnalogSignal = iocbap;
// SubModuleEditorHelper.EditHandler: the slot of the PQU pages' editor provider, iocauk (EditHandler = ioca).
global using SubModuleEditorHelper = iocauk;
