// Names the CaptureCAM module page (qualelia/Client/IoManager/qualeliaCaptureCAMModuleControl.cs) and its
// base LogicDiagIOCControl give classes of the configuration: a channel of a module is a signal of the
// configuration (IoSignalBase; no 032 file uses the board memory window qualelia.IoConfiguration.IoChannel),
// and the configuration whose channel pickers ask for a module's channels is the I/O configuration iocagx.
global using IoChannel = qualelia.IoConfiguration.IoSignalBase;
global using IoConfigurationClass = iocagx;
