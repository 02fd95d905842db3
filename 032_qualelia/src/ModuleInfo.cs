// A module of a device as the EtherNet/IP diagnose panels see it (ENIPDeviceInfo.AllModules): a module of the
// configuration.
global using ModuleInfo = iocalv;
