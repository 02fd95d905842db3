// Readable names of 032 that are the same class as one declared elsewhere (found from callers that
// hand one to the other).
// OPCModule: iomjp passes an iocamj to OPCModuleControl.RemoveItemsList(OPCModule).
global using OPCModule = iocamj;
// IoModule: the files using it lack "using qualelia.IoConfiguration"; there is one IoModule.
global using IoModule = qualelia.IoConfiguration.IoModule;
// SignalFilter: the Sinumerik diagnostics grid lacks "using qualelia.IoConfiguration" too.
global using SignalFilter = qualelia.IoConfiguration.SignalFilter;
// IoHardwareNode: a module of the configuration (Links, ModuleNr, Type, Name, IsReadOnly; the
// configuration's Modules are iterated as IoHardwareNode).
global using IoHardwareNode = qualelia.IoConfiguration.IoModule;
// The Wago names of WagoModuleControl are the classes of its obfuscated twin iomtg and of the main
// window's Wago nodes (ioMMN/ioMMP): the coupler iocbkb (EcoMode, terminals, ConnectionMode), its
// bus terminals iocbgp (terminal.iocg.ioca is the grid kind) and the terminal signal rows.
global using WagoBaseModule = iocbkb;
global using WagoEthernetModule = iocbkb;
global using WagoCouplerModule = iocbkb;
global using WagoTerminalModule = iocalv;
global using MapModule = iocbgp;
global using WagoBaseSignal = iocbao;
global using WagoAnalogSignal = iocbkk;
global using WagoDigitalSignal = iocbkl;
// Master: the main window (Master.Instance shows owned forms over it and selects modules in its tree).
global using Master = iomjp;
// More readable names of the main window in the pages, each reached through its Instance: the
// diagnose provider (GetServerProxy, GetDiagnoseProvider, getDiagDataProvider, GetConfigurationAndDiagnostic,
// GetDiagProvider: iomjp.iomhb) and a server file shown (ShowServerFile, OpenLog, OpenServerFile).
global using ClientController = iomjp;
global using IoManagerClient = iomjp;
global using IoManPropPaneHelpers = iomjp;
global using ModbusMasterApplication = iomjp;
// ModbusMasterModuleInfo: the Modbus master diagnose control asks the live signals of its ModuleNr; the Modbus module is iocalv (the diagnose grid shows iocalv's requests).
global using ModbusMasterModuleInfo = iocalv;
global using IOManagerForm = iomjp;
global using IoManagerPlugin = iomjp;
// The S7 Xplorer interface page's manager: server log, diagnose provider, address books (ShowAdbManager).
global using AnalyzerManager = iomjp;
// The COM port page (Controls/ComPortLinkControl.cs): the Modbus COM port it edits is the serial
// interface's port iocala (iomuy adds it), its Device the serial interface iocakz; the page is a
// panel (iomid: OnModuleSelected = iomax) with diagnostics (iomih: UpdateDiagnosticInfo = ionl,
// DiagAnswer = iomac); CSetupApp._Instance is the main window.
global using CModbusComLink = iocala;
global using Serial = iocakz;
global using IModuleControl = iomid;
global using IDiagnoseHandler = iomih;
global using CSetupApp = iomjp;
