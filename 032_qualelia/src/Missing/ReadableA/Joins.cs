// Readable names of 032 that are the same class as one declared elsewhere (found from callers that
// hand one to the other).
// OPCModule: iomjp passes an iocamj to OPCModuleControl.RemoveItemsList(OPCModule).
global using OPCModule = iocamj;
// IoModule: the files using it lack "using qualelia.IoConfiguration"; there is one IoModule.
global using IoModule = qualelia.IoConfiguration.IoModule;
// IoHardwareNode: a module of the configuration (Links, ModuleNr, Type, Name, IsReadOnly; the
// configuration's Modules are iterated as IoHardwareNode).
global using IoHardwareNode = qualelia.IoConfiguration.IoModule;
// Inspectra.X in qualelia.Client names the classes of cytaRio.Shared.Inspectra (InspectraCycleProfile, ...).
global using Inspectra = cytaRio.Shared.Inspectra;
